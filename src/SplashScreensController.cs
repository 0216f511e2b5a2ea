/*
 * Nothing happens until Initialize starts a coroutine. The coroutine turns each screen in
 * SplashScreens on, holds it for SplashScreenTime of summed frame time and turns it off, and after
 * the last one it requests the title scene. An empty list requests the title at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Shows each splash screen in turn for SplashScreenTime seconds, then loads the title scene.
    /// </summary>
    public class SplashScreensController : MonoBehaviour
    {
        private static SplashScreensController instance;

        [SerializeField]
        private List<GameObject> splashScreens = new List<GameObject>();
        [SerializeField]
        private float splashScreenTime = 2f;

        #region Getters & Setters

        public static SplashScreensController Instance { get => instance; set => instance = value; }
        public List<GameObject> SplashScreens { get => splashScreens; set => splashScreens = value; }
        public float SplashScreenTime { get => splashScreenTime; set => splashScreenTime = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            StartCoroutine(ShowSplashScreens());
        }

        private IEnumerator ShowSplashScreens()
        {
            for (int i = 0; i < SplashScreens.Count; i++)
            {
                SplashScreens[i].SetActive(true);
                // Waits by adding Time.deltaTime each frame, so 1 second at 0.02-second frames
                // takes about 50 frames. A time of 0 or less turns the screen off in the same
                // frame it was turned on.
                for (float time = 0f; time < SplashScreenTime; time += Time.deltaTime)
                {
                    yield return null;
                }
                SplashScreens[i].SetActive(false);
            }
            ScenesController.LoadSceneAsync(Scenes.Title);
        }
    }
}
