/*
 * On Awake it registers itself as the static Instance, and it turns on page objects by their id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// The map's tutorial pages.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        private static TutorialController instance;

        [SerializeField]
        private List<TutorialPage> pages = new List<TutorialPage>();

        #region Getters & Setters

        public static TutorialController Instance { get => instance; set => instance = value; }
        public List<TutorialPage> Pages { get => pages; set => pages = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        public void EnablePage(int id)
        {
            // Scans every page without stopping, so each page with the id is shown; an unknown id
            // shows nothing, and no page is hidden here.
            for (int i = 0; i < Pages.Count; i++)
            {
                if (Pages[i].Id == id)
                {
                    Pages[i].PageObject.SetActive(true);
                }
            }
        }
    }
}
