using UnityEngine.SceneManagement;

namespace Solitaire
{
    /// <summary>
    /// Scene loads and the active scene's name, by name.
    /// </summary>
    public static class ScenesController
    {
        public static void LoadSceneAsync(string name)
        {
            SceneManager.LoadSceneAsync(name);
        }

        public static string GetActiveSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }
    }
}
