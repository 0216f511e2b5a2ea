/*
 * Picks the background sprite for the current level, changing it every half world: the index is
 * (CurrentLevel - 1) divided by half of LevelInWorldCount, in integer math. With 10 levels per
 * world, levels 1-5 give index 0 and levels 6-10 give index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class BackgroundController : MonoBehaviour
    {
        [SerializeField]
        private Image bakcgroundImage;
        [SerializeField]
        private List<Sprite> backgrounds;

        #region Getters & Setters

        public Image BackgroundImage { get => bakcgroundImage; set => bakcgroundImage = value; }
        public List<Sprite> Backgrounds { get => backgrounds; set => backgrounds = value; }

        #endregion

        private void Start()
        {
            BackgroundImage.sprite = Backgrounds[(ProfilesController.Instance.CurrentProfile.CurrentLevel - 1) / (Game.Instance.LevelInWorldCount / 2)];
        }

        /// <summary>
        /// Runs on each re-enable, so the sprite follows level changes made while the object was
        /// hidden.
        /// </summary>
        private void OnEnable()
        {
            BackgroundImage.sprite = Backgrounds[(ProfilesController.Instance.CurrentProfile.CurrentLevel - 1) / (Game.Instance.LevelInWorldCount / 2)];
        }
    }
}
