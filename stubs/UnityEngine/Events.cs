// Stand-in of the Unity engine's events and scene manager (not Unity itself). A scene is a name:
// loading one destroys, at the next frame, every object not kept, and the host builds what the new
// scene holds.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "Boot" };
        private static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Returns nothing and accepts any name, whereas Unity returns an AsyncOperation and needs
        /// the scene in the build settings. Here the switch happens when the next Host frame
        /// applies it.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
        }

        internal static void Apply()
        {
            if (pending == null)
            {
                return;
            }
            active = new Scene { name = pending };
            pending = null;
            foreach (GameObject gameObject in Host.Objects.ToArray())
            {
                if (!gameObject.transform.root.gameObject.kept)
                {
                    Host.Destroy(gameObject);
                }
            }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "Boot" };
            pending = null;
            sceneLoaded = null;
        }
    }
}
