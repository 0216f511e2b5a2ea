/*
 * Pairs an integer id with an achieved flag as a serializable record, so Unity can store and show
 * it inside the owning object's data.
 */
using UnityEngine;

namespace Solitaire
{
    [System.Serializable]
    public class AchievedObject
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private bool achieved;

        #region Getters & Setters

        public int Id { get => id; set => id = value; }
        public bool Achieved { get => achieved; set => achieved = value; }

        #endregion

        /// <summary>
        /// Parameterless constructor for serializers that create the object before filling its
        /// fields.
        /// </summary>
        public AchievedObject() { }

        public AchievedObject(int id, bool achieved)
        {
            Id = id;
            Achieved = achieved;
        }
    }
}
