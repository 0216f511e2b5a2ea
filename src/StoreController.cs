/*
 * On Awake it registers itself as the static Instance, replacing any earlier one, and it shows or
 * hides its store window object when EnableStoreWindow is called.
 */
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// The store window.
    /// </summary>
    public class StoreController : MonoBehaviour
    {
        private static StoreController instance;

        [SerializeField]
        private GameObject storeWindowObject;

        #region Getters & Setters

        public static StoreController Instance { get => instance; set => instance = value; }
        public GameObject StoreWindowObject { get => storeWindowObject; set => storeWindowObject = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        public void EnableStoreWindow(bool value)
        {
            StoreWindowObject.SetActive(value);
        }
    }
}
