using System;
using System.IO;
using Solitaire;
using UnityEngine;
using Xunit;

// The scripts keep static Instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solitaire.Tests
{
    /// <summary>
    /// Each test starts from a cleared engine, with its own persistentDataPath.
    /// </summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            Host.Reset();
            Application.dataPath = AppContext.BaseDirectory.TrimEnd('/');
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "solitaire-tests", Guid.NewGuid().ToString());
        }

        protected static Profile Profile => ProfilesController.Instance.CurrentProfile;

        /// <summary>
        /// The start as the program runs it: the boot scene, then frames until Title.
        /// </summary>
        protected static void Boot()
        {
            BootScene.Build();
            Assert.True(Host.RunUntil(() => ScenesController.GetActiveSceneName() == Scenes.Title));
        }

        protected static GameObject Hidden(string name, GameObject parent)
        {
            GameObject gameObject = new GameObject(name, parent);
            gameObject.SetActive(false);
            return gameObject;
        }

        /// <summary>
        /// Loads the scene and runs the frame that makes it active.
        /// </summary>
        protected static void Load(string scene)
        {
            ScenesController.LoadSceneAsync(scene);
            Host.Frame();
        }
    }
}
