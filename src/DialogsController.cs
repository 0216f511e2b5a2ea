/*
 * On Awake it registers itself as the static Instance, and it then shows or hides one window
 * object. Only hiding through EnableDialog(false) invokes EndDialogEvent, so listeners hear every
 * close, even when the window was already hidden.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    /// <summary>
    /// The map's dialog window. Closing it invokes EndDialogEvent.
    /// </summary>
    public class DialogsController : MonoBehaviour
    {
        private static DialogsController instance;

        [SerializeField]
        private GameObject dialogWindowObject;
        [SerializeField]
        private UnityEvent endDialogEvent = new UnityEvent();

        #region Getters & Setters

        public static DialogsController Instance { get => instance; set => instance = value; }
        public GameObject DialogWindowObject { get => dialogWindowObject; set => dialogWindowObject = value; }
        public UnityEvent EndDialogEvent { get => endDialogEvent; set => endDialogEvent = value; }

        #endregion

        private void Awake()
        {
            // The latest DialogsController to wake replaces any earlier Instance.
            Instance = this;
        }

        public bool GetDialogIsActive()
        {
            // This reads activeSelf, so a window under an inactive parent still counts as active.
            return DialogWindowObject.activeSelf;
        }

        public void EnableDialog(bool value)
        {
            DialogWindowObject.SetActive(value);
            if (!value)
            {
                EndDialogEvent.Invoke();
            }
        }
    }
}
