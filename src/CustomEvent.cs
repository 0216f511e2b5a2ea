/*
 * A serializable pair of a name and a UnityEvent; the event starts as an empty instance rather
 * than null.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    /// <summary>
    /// A named UnityEvent for AnimationEvents.
    /// </summary>
    [System.Serializable]
    public class CustomEvent
    {
        [SerializeField]
        private string name;
        [SerializeField]
        private UnityEvent mainEvent = new UnityEvent();

        #region Getters & Setters

        public string Name { get => name; set => name = value; }
        public UnityEvent MainEvent { get => mainEvent; set => mainEvent = value; }

        #endregion
    }
}
