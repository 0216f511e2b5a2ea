/*
 * Keeps one Profile for the whole game. On Start it reads the XML file under persistentDataPath if
 * that file exists; otherwise it builds a new profile from Game's level and objective settings.
 * SaveProfilesData writes CurrentProfile back to the same file, and Awake registers the static
 * Instance and keeps the object through scene loads.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Keeps the current profile across scenes, and saves it under persistentDataPath.
    /// </summary>
    public class ProfilesController : MonoBehaviour
    {
        private static ProfilesController instance;

        [SerializeField]
        private string profilesFileName = "Profiles.xml";
        [SerializeField]
        private Profile currentProfile;

        #region Getters & Setters

        public static ProfilesController Instance { get => instance; set => instance = value; }
        /// <summary>
        /// The path is rebuilt on each use; with the default name it is the data path followed by
        /// /Profiles.xml.
        /// </summary>
        public string ProfilesFilePath { get => Application.persistentDataPath + "/" + profilesFileName; }
        public Profile CurrentProfile { get => currentProfile; set => currentProfile = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Runs after every Awake, so Game's settings are there for a new profile, and before the
        /// first scene loads.
        /// </summary>
        private void Start()
        {
            if (File.Exists(ProfilesFilePath))
            {
                using (StreamReader reader = new StreamReader(ProfilesFilePath))
                {
                    // A file that is not valid Profile XML makes Deserialize throw, and
                    // CurrentProfile keeps its earlier value.
                    CurrentProfile = (Profile)new XmlSerializer(typeof(Profile)).Deserialize(reader);
                }
            }
            else
            {
                CurrentProfile = new Profile(Game.Instance.MinimalLevel, Game.Instance.MaximumLevel, Game.Instance.ObjectivesCount);
            }
        }

        public void SaveProfilesData()
        {
            // Creates the folder if needed so the writer can open the file; the StreamWriter then
            // replaces any earlier contents.
            Directory.CreateDirectory(Application.persistentDataPath);
            using (StreamWriter writer = new StreamWriter(ProfilesFilePath))
            {
                new XmlSerializer(typeof(Profile)).Serialize(writer, CurrentProfile);
            }
        }
    }
}
