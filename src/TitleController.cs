/*
 * In the title scene, Start opens the minigame select window once if Game asked for it, then
 * clears that request. SelectMinigame stores the chosen back in Game and requests the minigame
 * scene.
 */
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// The title scene's minigame selection.
    /// </summary>
    public class TitleController : MonoBehaviour
    {
        [SerializeField]
        private GameObject minigamesSelectWindowObject;

        #region Getters & Setters

        public GameObject MinigamesSelectWindowObject { get => minigamesSelectWindowObject; set => minigamesSelectWindowObject = value; }

        #endregion

        private void Start()
        {
            if (Game.Instance.OpenMinigamesSelect)
            {
                EnableMinigamesSelectWindow(true);
                // Clearing the flag here means a later return to the title opens with the window
                // closed, unless the flag is set again.
                Game.Instance.OpenMinigamesSelect = false;
            }
        }

        public void EnableMinigamesSelectWindow(bool value)
        {
            MinigamesSelectWindowObject.SetActive(value);
        }

        /// <summary>
        /// index is the 1-based back that the minigame loads.
        /// </summary>
        public void SelectMinigame(int index)
        {
            Game.Instance.CurrentBackSelect = index;
            ScenesController.LoadSceneAsync(Scenes.Minigame);
        }
    }
}
