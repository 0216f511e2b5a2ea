/*
 * Holds a list of named UnityEvents that animation events or other callers fire by list index or
 * by name, and shows or hides the object it sits on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    public class AnimationEvents : MonoBehaviour
    {
        [SerializeField]
        private List<CustomEvent> events;

        #region Getters & Setters

        public List<CustomEvent> Events { get => events; set => events = value; }

        #endregion

        /// <summary>
        /// An index outside 0 to Events.Count - 1 throws.
        /// </summary>
        public void EnableEvent(int value)
        {
            Events[value].MainEvent.Invoke();
        }

        /// <summary>
        /// Fires only the first entry whose Name matches exactly; when nothing matches, nothing
        /// happens.
        /// </summary>
        public void EnableEventWithName(string name)
        {
            for(int i = 0; i < Events.Count; i++)
            {
                if (Events[i].Name == (name))
                {
                    Events[i].MainEvent.Invoke();
                    return;
                }
            }
        }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

    }
}
