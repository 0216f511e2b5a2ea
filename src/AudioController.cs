/*
 * Plays background music and sound effects from one controller that survives scene loads, scaling
 * each clip's base volume by the current profile's music or sound setting. Initialize must run
 * once after Awake: it records base volumes, points the current track and sound at the blank entry
 * and subscribes to scene loads. On each load the title scene gets its track, while the gameplay
 * scene starts a chain of random gameplay tracks that reschedules itself by clip length and is
 * cancelled on the title scene. Level-complete and game-over sounds briefly duck the music and
 * restore it through a timed call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace Solitaire
{
    public class AudioController : MonoBehaviour
    {

        /// <summary>
        /// Set by Awake; the play, pause and refresh methods reach the lists through it.
        /// </summary>
        private static AudioController instance;

        [Space]
        [SerializeField]
        private List<AudioObject> tracks;
        [Space]
        [SerializeField]
        private List<AudioObject> sounds;
        [Space]
        [SerializeField]
        private AudioObject blank;
        /// <summary>
        /// The current track and sound start as this entry, so the first Stop and volume updates
        /// act on its source rather than on null.
        /// </summary>
        [Space]
        [SerializeField]
        private AudioObject currentTrack;
        [SerializeField]
        private AudioObject currentSound;
        /// <summary>
        /// Holds the music volume saved during a duck; zero means no duck is in progress.
        /// </summary>
        [Space]
        [SerializeField]
        private float tempVolume;

        #region Getters & Setters

        public static AudioController Instance { get => instance; set => instance = value; }
        public List<AudioObject> Tracks { get => tracks; set => tracks = value; }
        public List<AudioObject> Sounds { get => sounds; set => sounds = value; }
        public AudioObject Blank { get => blank; set => blank = value; }
        public AudioObject CurrentTrack { get => currentTrack; set => currentTrack = value; }
        public AudioObject CurrentSound { get => currentSound; set => currentSound = value; }
        public float TempVolume { get => tempVolume; set => tempVolume = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
            // Keeps this object across scene loads, so music continues and OnSceneLoaded keeps
            // firing.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Call once: each call adds another sceneLoaded subscription, and a later call would
        /// record already-scaled source volumes as base volumes.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                Tracks[i].Initialize();
            }
            for (int i = 0; i < Sounds.Count; i++)
            {
                Sounds[i].Initialize();
            }

            CurrentTrack = Blank;
            CurrentSound = Blank;

            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// Ducks the music to 30% and restores it after 2.5 seconds; e.g. a setting of 0.5 drops to
        /// 0.15 and the saved 0.5 comes back. A nonzero TempVolume means a duck is running, so an
        /// overlapping call does not save the lowered value as the original.
        /// </summary>
        private void LowerVolume()
        {
            if(TempVolume == 0)
            {
                TempVolume = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                ProfilesController.Instance.CurrentProfile.MusicVolumeValue *= 0.3f;
                Refresh();
                // Invoke finds the method by its name string, so renaming NormalizeVolume stops
                // the restore.
                Invoke("NormalizeVolume", 2.5f);
            }
        }

        private void NormalizeVolume()
        {
            ProfilesController.Instance.CurrentProfile.MusicVolumeValue = TempVolume;
            TempVolume = 0f;
            Refresh();
        }

        /// <summary>
        /// Stops the current track, then plays the first track with the key at base volume times
        /// the music setting, e.g. 0.8 x 0.5 = 0.4. An unknown key leaves the current track
        /// playing.
        /// </summary>
        public void PlayTrack(AudioKey key)
        {
            for (int i = 0; i < Instance.Tracks.Count; i++)
            {
                if (Instance.Tracks[i].Key == key)
                {
                    Instance.CurrentTrack.Source.Stop();
                    Instance.CurrentTrack = Instance.Tracks[i];
                    Instance.CurrentTrack.Source.volume = Instance.Tracks[i].Volume * ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                    Instance.CurrentTrack.Source.Play(1);
                    return;
                }
            }
        }

        /// <summary>
        /// The loop does not stop at a match, so every sound entry with the key plays and
        /// CurrentSound ends as the last one. With no controller instance the call does nothing.
        /// </summary>
        public void PlaySound(AudioKey key)
        {
            if (Instance != null)
            {
                for (int i = 0; i < Instance.Sounds.Count; i++)
                {
                    if (Instance.Sounds[i].Key == key)
                    {
                        if(Instance.Sounds[i].Key == AudioKey.LevelComplete || Instance.Sounds[i].Key == AudioKey.Gameover)
                        {
                            // Level-complete and game-over sounds duck the music so they stand
                            // out.
                            Instance.LowerVolume();
                        }
                        Instance.CurrentSound = Instance.Sounds[i];
                        Instance.CurrentSound.Source.volume = Instance.Sounds[i].Volume * ProfilesController.Instance.CurrentProfile.SoundVolumeValue;
                        Instance.CurrentSound.Source.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Any exception, such as from a missing source, is swallowed so pausing never interrupts
        /// the caller.
        /// </summary>
        public void PauseTrack()
        {
            try
            {
                Instance.CurrentTrack.Source.Pause();
            } catch
            {
                
            }
        }

        public void ResumeTrack()
        {
            try
            {
                Instance.CurrentTrack.Source.UnPause();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reapplies both volume settings to what is current; each part has its own try, so a
        /// failing track update still lets the sound update run.
        /// </summary>
        public void Refresh()
        {
            try
            {
                Instance.CurrentTrack.Source.volume = Instance.CurrentTrack.Volume * ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
            }
            catch
            {
            }
            try
            {
                Instance.CurrentSound.Source.volume = Instance.CurrentSound.Volume * ProfilesController.Instance.CurrentProfile.SoundVolumeValue;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Range(1, 5) yields 1..4, the gameplay tracks. Index 0 of Tracks is skipped. When the
        /// pick repeats the current track, it draws again recursively.
        /// </summary>
        private void PlayGameplayTracks()
        {
            int randomTrack = Random.Range(1, 5);
            // The check reads Tracks[randomTrack] while playback goes by key, so Tracks entries 1
            // to 4 are expected to hold GameplayTrack1 to 4 in that order.
            if (CurrentTrack.Key != Tracks[randomTrack].Key)
            {
                switch (randomTrack)
                {
                    case 1:
                        PlayTrack(AudioKey.GameplayTrack1);
                        break;
                    case 2:
                        PlayTrack(AudioKey.GameplayTrack2);
                        break;
                    case 3:
                        PlayTrack(AudioKey.GameplayTrack3);
                        break;
                    case 4:
                        PlayTrack(AudioKey.GameplayTrack4);
                        break;
                    default:

                        break;
                }
                // Schedules the next pick for when this clip ends, by method name; the chain runs
                // until OnSceneLoaded cancels it on the title scene.
                Invoke("PlayGameplayTracks", CurrentTrack.Source.clip.length);
            }
            else
            {
                PlayGameplayTracks();
            }

        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (ScenesController.GetActiveSceneName() == Scenes.Title)
            {
                try
                {
                    // Ends the gameplay rotation before the title track takes over.
                    CancelInvoke("PlayGameplayTracks");
                }
                catch
                {

                }
                if (CurrentTrack.Key != AudioKey.TitleTrack)
                {
                    PlayTrack(AudioKey.TitleTrack);
                    return;
                } 
            }
            if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
            {
                // A gameplay track that is already current means the chain is running, so
                // reloading the gameplay scene keeps the music and starts no second chain.
                if (CurrentTrack.Key != AudioKey.GameplayTrack1 && CurrentTrack.Key != AudioKey.GameplayTrack2 && CurrentTrack.Key != AudioKey.GameplayTrack3 && CurrentTrack.Key != AudioKey.GameplayTrack4)
                {
                    PlayGameplayTracks();
                }
            }

        }

    }

    [System.Serializable]
    public class AudioObject
    {
        [SerializeField]
        private AudioKey key;
        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private float volume;

        #region Getters & Setters

        public AudioKey Key { get => key; set => key = value; }
        public AudioSource Source { get => source; set => source = value; }
        public float Volume { get => volume; set => volume = value; }

        #endregion

        /// <summary>
        /// Records the inspector volume as the base that later settings multiply, so repeated
        /// updates do not compound; it must run before Source.volume is first overwritten.
        /// </summary>
        public void Initialize()
        {
            Volume = Source.volume;
        }
    }
}
