/*
 * Serializable data for one tutorial page: its id, the level id from which it becomes available,
 * and the object that shows it. TutorialController matches Id to turn on PageObject.
 */
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// A tutorial page of the map, available from level LevelIdToAvailable.
    /// </summary>
    [System.Serializable]
    public class TutorialPage
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private int levelIdToAvailable;
        [SerializeField]
        private GameObject pageObject;

        #region Getters & Setters

        public int Id { get => id; set => id = value; }
        public int LevelIdToAvailable { get => levelIdToAvailable; set => levelIdToAvailable = value; }
        public GameObject PageObject { get => pageObject; set => pageObject = value; }

        #endregion
    }
}
