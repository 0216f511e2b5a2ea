/*
 * Runs the picture-puzzle minigame scene. It loads the piece and picture sprites for
 * Game.Instance.CurrentBackSelect, then gathers every piece at the centre and scatters them
 * outside the play area behind a UI blocker. It counts pieces as each PuzzlePart reports being
 * placed, and when the count reaches the number of pieces it plays the completion sound, shows the
 * final picture and fanfare and marks that minigame complete in the profile. The pause window
 * reads and writes the profile's shirt, suit, volume, fullscreen and cursor settings, saving after
 * each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class MinigameController : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake; PuzzlePart reports placements through it.
        /// </summary>
        private static MinigameController instance;

        //------ Puzzle ------

        [Header("Puzzle")]
        [Space]
        [SerializeField]
        private List<PuzzlePart> puzzleParts;
        /// <summary>
        /// Size of the central play area; scatter positions keep one axis outside half of it.
        /// </summary>
        [Space]
        [SerializeField]
        private Vector2 playableSpaceSize;
        [Space]
        [SerializeField]
        private GameObject previewImageObject;
        [SerializeField]
        private GameObject finalImageObject;
        /// <summary>
        /// Number of pieces placed so far; only reloading the scene resets it.
        /// </summary>
        [Space]
        [HideInInspector]
        private int puzzlePartsReadyCount;

        //------ Windows ------

        [Header("Windows")]
        [Space]
        [SerializeField]
        private GameObject pauseWindowObject;
        [SerializeField]
        private GameObject rulesWindowObject;
        [Space]
        [Header("Pause Window")]
        [SerializeField]
        private List<GameObject> shirtsBorderObjects;
        [SerializeField]
        private List<GameObject> suitsBorderObjects;
        [Space]
        [SerializeField]
        private Slider musicSlider;
        [SerializeField]
        private Slider soundSlider;
        [SerializeField]
        private Toggle fullscreenToggle;
        [SerializeField]
        private Toggle cursorToggle;

        //------ Other ------

        [Header("Other")]
        [Space]
        [SerializeField]
        private GameObject uiBlockerObject;
        [Space]
        [SerializeField]
        private Image previewImage;
        [Space]
        [SerializeField]
        private Image finalImage;
        [Space]
        [SerializeField]
        private List<Sprite> backgroundSprites;
        [Space]
        [SerializeField]
        private GameObject fanfarObject;

        #region Getters & Setters

        public static MinigameController Instance { get => instance; set => instance = value; }
        public List<PuzzlePart> PuzzleParts { get => puzzleParts; set => puzzleParts = value; }
        public Vector2 PlayableSpaceSize { get => playableSpaceSize; set => playableSpaceSize = value; }
        public GameObject PreviewImageObject { get => previewImageObject; set => previewImageObject = value; }
        public GameObject FinalImageObject { get => finalImageObject; set => finalImageObject = value; }
        public int PuzzlePartsReadyCount { get => puzzlePartsReadyCount; set => puzzlePartsReadyCount = value; }
        public GameObject PauseWindowObject { get => pauseWindowObject; set => pauseWindowObject = value; }
        public GameObject RulesWindowObject { get => rulesWindowObject; set => rulesWindowObject = value; }
        public List<GameObject> ShirtsBorderObjects { get => shirtsBorderObjects; set => shirtsBorderObjects = value; }
        public List<GameObject> SuitsBorderObjects { get => suitsBorderObjects; set => suitsBorderObjects = value; }
        public Slider MusicSlider { get => musicSlider; set => musicSlider = value; }
        public Slider SoundSlider { get => soundSlider; set => soundSlider = value; }
        public Toggle FullscreenToggle { get => fullscreenToggle; set => fullscreenToggle = value; }
        public Toggle CursorToggle { get => cursorToggle; set => cursorToggle = value; }
        public GameObject UIBlockerObject { get => uiBlockerObject; set => uiBlockerObject = value; }
        public Image PreviewImage { get => previewImage; set => previewImage = value; }
        public Image FinalImage { get => finalImage; set => finalImage = value; }
        public List<Sprite> BackgroundSprites { get => backgroundSprites; set => backgroundSprites = value; }
        public GameObject FanfarObject { get => fanfarObject; set => fanfarObject = value; }

        #endregion

        /// <summary>
        /// CurrentBackSelect is 1-based: picture n uses folder "Back n" and entry n - 1 of
        /// BackgroundSprites. Piece i gets sprite file i + 1, so the order of PuzzleParts must
        /// match the file numbering.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            for(int i = 0; i < PuzzleParts.Count; i++)
            {
                PuzzleParts[i].MainImage.sprite = Resources.Load<Sprite>("Minigame/" + "Backs/" + "Back " + Game.Instance.CurrentBackSelect.ToString() + "/" + (i + 1));
            }
            PreviewImage.sprite = BackgroundSprites[Game.Instance.CurrentBackSelect - 1];
            FinalImage.sprite = BackgroundSprites[Game.Instance.CurrentBackSelect - 1];
        }

        private void Start()
        {
            // Blocks input while the pieces animate; only the last piece's callback lifts it,
            // which works because every piece moves for the same 1 second.
            UIBlockerObject.SetActive(true);
            for (int i = 0; i < PuzzleParts.Count; i++)
            {
                // A fresh local on each pass, so each lambda moves its own piece and not the last
                // one.
                PuzzlePart tempPuzzlePart = PuzzleParts[i];
                if (i != PuzzleParts.Count - 1)
                {
                    // Each piece first moves to the centre, then its callback scatters it to a
                    // random position.
                    tempPuzzlePart.MoveForTime(new Vector3(0,0,0), 1.0f, false, () => { tempPuzzlePart.MoveForTime(GetRandomPosition(), 1.0f, false); });
                } else
                {
                    tempPuzzlePart.MoveForTime(new Vector3(0, 0, 0), 1.0f, false, () => { tempPuzzlePart.MoveForTime(GetRandomPosition(), 1.0f, false); UIBlockerObject.SetActive(false); });
                }
                
            }
        }
        private void Update()
        {
            // Polled every frame so the toggle follows fullscreen changes made outside the pause
            // window.
            FullscreenToggle.isOn = Screen.fullScreen;
        }

        /// <summary>
        /// Draws x in -625..624 and y in -335..334, then a coin flip picks one axis to push outside
        /// the play area: if that coordinate lies within half the play size, it is redrawn between
        /// that half and the edge with a random sign. E.g. play size 800x500, flip picks x, x = 100
        /// is within 400, so x is redrawn in 400..624 and negated half the time. The other axis may
        /// stay inside.
        /// </summary>
        private Vector3 GetRandomPosition()
        {
            int s = Random.Range(0, 2);
            int x = Random.Range(-625, 625);
            int y = Random.Range(-335, 335);
            if (s == 1)
            {
                if(Mathf.Abs(x) <= Mathf.Abs(PlayableSpaceSize.x / 2))
                {
                    x = Random.Range((int)(PlayableSpaceSize.x / 2), 625) * (Random.Range(0, 2) % 2 == 0 ? -1 : 1);
                }
            } else
            {
                if (Mathf.Abs(y) <= Mathf.Abs(PlayableSpaceSize.y / 2))
                {
                    y = Random.Range((int)(PlayableSpaceSize.y / 2), 335) * (Random.Range(0, 2) % 2 == 0 ? -1 : 1);
                }
            }
            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// PuzzlePart reports each piece once, since a placed piece loses its collider and is
        /// guarded by IsReady; the == test fires completion only at the exact count. PlaySound with
        /// LevelComplete also ducks the music.
        /// </summary>
        public void IncreaseReadyPuzzle()
        {
            PuzzlePartsReadyCount++;
            if (PuzzlePartsReadyCount == PuzzleParts.Count)
            {
                AudioController.Instance.PlaySound(AudioKey.LevelComplete);
                FinalImageObject.SetActive(true);
                FanfarObject.SetActive(true);
                ProfilesController.Instance.CurrentProfile.SetCompleteStatusMiniGameWithIndex(Game.Instance.CurrentBackSelect);
            }
        }

        /// <summary>
        /// Toggles the preview based on whether it is currently active in the hierarchy.
        /// </summary>
        public void DisplayPreviewImage()
        {
            PreviewImageObject.SetActive(!PreviewImageObject.activeInHierarchy);
        }

        //------ Windows ------

        public void EnableRulesWindow(bool value)
        {
            RulesWindowObject.SetActive(value);
        }

        /// <summary>
        /// Opening resets the highlights to the profile's 1-based shirt and suit indices and copies
        /// the volumes and toggles from the profile and the screen; closing only hides the window.
        /// </summary>
        public void EnablePauseWindow(bool value)
        {
            if(value == true)
            {
                for(int i = 0; i < ShirtsBorderObjects.Count; i++)
                {
                    ShirtsBorderObjects[i].SetActive(false);
                }
                for (int i = 0; i < SuitsBorderObjects.Count; i++)
                {
                    SuitsBorderObjects[i].SetActive(false);
                }
                ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedShirtIndex - 1].SetActive(true);
                SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedSuitIndex - 1].SetActive(true);

                MusicSlider.value = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                SoundSlider.value = ProfilesController.Instance.CurrentProfile.SoundVolumeValue;
                FullscreenToggle.isOn = Screen.fullScreen;
                CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.IsCursorEnable;
            }
            PauseWindowObject.SetActive(value);
        }

        /// <summary>
        /// index is 1-based like the profile value; the choice is saved at once.
        /// </summary>
        public void SelectShirt(int index)
        {
            for (int i = 0; i < ShirtsBorderObjects.Count; i++)
            {
                ShirtsBorderObjects[i].SetActive(false);
            }
            ShirtsBorderObjects[index - 1].SetActive(true);
            AudioController.Instance.PlaySound(AudioKey.Click2);
            ProfilesController.Instance.CurrentProfile.SelectedShirtIndex = index;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Same 1-based rule as SelectShirt, applied to the suit highlights and profile value.
        /// </summary>
        public void SelectSuit(int index)
        {
            for (int i = 0; i < SuitsBorderObjects.Count; i++)
            {
                SuitsBorderObjects[i].SetActive(false);
            }
            SuitsBorderObjects[index - 1].SetActive(true);
            AudioController.Instance.PlaySound(AudioKey.Click2);
            ProfilesController.Instance.CurrentProfile.SelectedSuitIndex = index;
            ProfilesController.Instance.SaveProfilesData();
        }


        /// <summary>
        /// Refresh applies the new music level to the playing track right away.
        /// </summary>
        public void MusicSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click3);
            ProfilesController.Instance.CurrentProfile.MusicVolumeValue = value;
            AudioController.Instance.Refresh();
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// The new sound level takes effect on the next PlaySound, which reads it when it sets the
        /// source volume.
        /// </summary>
        public void SoundSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click3);
            ProfilesController.Instance.CurrentProfile.SoundVolumeValue = value;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Flips the fullscreen mode at a fixed 1366x768. The switch is applied later by Unity, so
        /// Screen.fullScreen still holds the old state here, and the state saved is its opposite.
        /// </summary>
        public void FullscreenValueChange()
        {
            Screen.SetResolution(1366, 768, !Screen.fullScreen);
            AudioController.Instance.PlaySound(AudioKey.Click1);
            ProfilesController.Instance.CurrentProfile.IsFullScreenEnable = !Screen.fullScreen;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// The "Cursor" texture from Resources is used with its hotspot at the top-left corner;
        /// null restores the system cursor.
        /// </summary>
        public void CursorToggleValueChange(bool value)
        {
            if (value == true)
            {
                Cursor.SetCursor(Resources.Load<Texture2D>("Cursor"), Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            AudioController.Instance.PlaySound(AudioKey.Click1);
            ProfilesController.Instance.CurrentProfile.IsCursorEnable = value;
            ProfilesController.Instance.SaveProfilesData();
        }

        //------ Buttons ------

        public void Restart()
        {
            // Reloading rebuilds the scene, so the ready count and the piece positions start over.
            ScenesController.LoadSceneAsync(Scenes.Minigame);
        }

        public void ToExtras()
        {
            // Set before the load so the flag is already true when the Title scene starts.
            Game.Instance.OpenMinigamesSelect = true;
            ScenesController.LoadSceneAsync(Scenes.Title);
        }
    }
}
