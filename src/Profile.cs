/*
 * Holds one player's progress and settings as plain data that XmlSerializer reads and writes, so
 * it has a public parameterless constructor and read-write properties for every field. Objectives
 * and their two event-state lists are records keyed by id and found by a linear scan that gives
 * null for an unknown id, so their setters need the record to exist. Currencies and mini games
 * instead gain an entry the first time an unknown key is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// The player's saved progress and settings, written by XmlSerializer.
    /// </summary>
    [System.Serializable]
    public class Profile
    {
        [SerializeField]
        private float musicVolumeValue = 1f;
        [SerializeField]
        private float soundVolumeValue = 1f;
        [Space]
        [SerializeField]
        private int currentLevel;
        [SerializeField]
        private int maximumAvailableLevel;
        [SerializeField]
        private List<int> starsInLevels = new List<int>();
        [Space]
        [SerializeField]
        private List<AchievedObject> objectives = new List<AchievedObject>();
        [SerializeField]
        private List<AchievedObject> objectivesAvailableEventStates = new List<AchievedObject>();
        [SerializeField]
        private List<AchievedObject> objectivesAchievedEventStates = new List<AchievedObject>();
        /// <summary>
        /// This list is empty even in a new profile, because the constructor adds no tutorial page
        /// records; lookups give null until a record is put here.
        /// </summary>
        [SerializeField]
        private List<AchievedObject> tutorialPagesOnMapStates = new List<AchievedObject>();
        [Space]
        [SerializeField]
        private List<Currency> currencies = new List<Currency>();
        [SerializeField]
        private List<AchievedObject> miniGames = new List<AchievedObject>();
        [Space]
        [SerializeField]
        private int selectedShirtIndex = 1;
        [SerializeField]
        private int selectedSuitIndex = 1;
        [SerializeField]
        private bool isCursorEnable;
        [SerializeField]
        private bool isFullScreenEnable = true;

        #region Getters & Setters

        public float MusicVolumeValue { get => musicVolumeValue; set => musicVolumeValue = value; }
        public float SoundVolumeValue { get => soundVolumeValue; set => soundVolumeValue = value; }
        public int CurrentLevel { get => currentLevel; set => currentLevel = value; }
        public int MaximumAvailableLevel { get => maximumAvailableLevel; set => maximumAvailableLevel = value; }
        public List<int> StarsInLevels { get => starsInLevels; set => starsInLevels = value; }
        public List<AchievedObject> Objectives { get => objectives; set => objectives = value; }
        public List<AchievedObject> ObjectivesAvailableEventStates { get => objectivesAvailableEventStates; set => objectivesAvailableEventStates = value; }
        public List<AchievedObject> ObjectivesAchievedEventStates { get => objectivesAchievedEventStates; set => objectivesAchievedEventStates = value; }
        public List<AchievedObject> TutorialPagesOnMapStates { get => tutorialPagesOnMapStates; set => tutorialPagesOnMapStates = value; }
        public List<Currency> Currencies { get => currencies; set => currencies = value; }
        public List<AchievedObject> MiniGames { get => miniGames; set => miniGames = value; }
        public int SelectedShirtIndex { get => selectedShirtIndex; set => selectedShirtIndex = value; }
        public int SelectedSuitIndex { get => selectedSuitIndex; set => selectedSuitIndex = value; }
        public bool IsCursorEnable { get => isCursorEnable; set => isCursorEnable = value; }
        public bool IsFullScreenEnable { get => isFullScreenEnable; set => isFullScreenEnable = value; }

        #endregion

        /// <summary>
        /// XmlSerializer creates the object through this constructor, so the field defaults stand
        /// for any element the file lacks.
        /// </summary>
        public Profile() { }

        /// <summary>
        /// A new profile at the first level: no stars in any level up to maximumLevel, and objectives
        /// 1 to objectivesCount not achieved.
        /// </summary>
        public Profile(int minimalLevel, int maximumLevel, int objectivesCount)
        {
            // The current level and the highest available level both start at minimalLevel.
            CurrentLevel = minimalLevel;
            MaximumAvailableLevel = minimalLevel;
            // Adds one zero per level, at indexes 0 to maximumLevel - 1; a maximumLevel of 0 or
            // less leaves the list empty.
            for (int i = 0; i < maximumLevel; i++)
            {
                StarsInLevels.Add(0);
            }
            // Ids start at 1, so an objectivesCount of 3 gives ids 1, 2 and 3, each not achieved,
            // in all three lists; 0 or less adds none.
            for (int i = 1; i <= objectivesCount; i++)
            {
                Objectives.Add(new AchievedObject(i, false));
                ObjectivesAvailableEventStates.Add(new AchievedObject(i, false));
                ObjectivesAchievedEventStates.Add(new AchievedObject(i, false));
            }
        }

        /// <summary>
        /// null when no objective has the id, as for id 0.
        /// </summary>
        public AchievedObject GetObjectiveWithId(int id)
        {
            return GetWithId(Objectives, id);
        }

        public AchievedObject GetObjectiveAvailableEventStateWithId(int id)
        {
            return GetWithId(ObjectivesAvailableEventStates, id);
        }

        public AchievedObject GetObjectiveAchievedEventStateWithId(int id)
        {
            return GetWithId(ObjectivesAchievedEventStates, id);
        }

        public void SetObjectiveAvailableEventStateWithId(int id, bool value)
        {
            // For an id with no record the getter returns null, and this line then throws
            // NullReferenceException.
            GetObjectiveAvailableEventStateWithId(id).Achieved = value;
        }

        public void SetObjectiveAchievedEventStateWithId(int id, bool value)
        {
            GetObjectiveAchievedEventStateWithId(id).Achieved = value;
        }

        /// <summary>
        /// null when the page has no record yet.
        /// </summary>
        public AchievedObject GetTutorialPagesOnMapStatesWithId(int id)
        {
            return GetWithId(TutorialPagesOnMapStates, id);
        }

        public void SetTutorialPagesOnMapStatesWithId(int id, bool value)
        {
            // As with the objective setters, an id with no record makes this throw
            // NullReferenceException.
            GetTutorialPagesOnMapStatesWithId(id).Achieved = value;
        }

        /// <summary>
        /// A currency the profile has never held is added at 0.
        /// </summary>
        public Currency GetCurrency(int type)
        {
            // The first entry with the type wins, so a later entry with the same type is never
            // returned.
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type)
                {
                    return Currencies[i];
                }
            }
            // The new entry is returned by reference, so a caller that changes its Quantity
            // changes the profile; ObjectiveWindow.Confirm subtracts costs this way.
            Currencies.Add(new Currency { Type = type });
            return Currencies[Currencies.Count - 1];
        }

        public void SetCompleteStatusMiniGameWithIndex(int index)
        {
            // index serves as the id: a new index adds a completed record and a known one is set
            // completed, so repeated calls keep one record per index.
            AchievedObject miniGame = GetWithId(MiniGames, index);
            if (miniGame == null)
            {
                MiniGames.Add(new AchievedObject(index, true));
            }
            else
            {
                miniGame.Achieved = true;
            }
        }

        private static AchievedObject GetWithId(List<AchievedObject> list, int id)
        {
            // A linear scan in list order; an empty list or an unmatched id gives null.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Id == id)
                {
                    return list[i];
                }
            }
            return null;
        }
    }
}
