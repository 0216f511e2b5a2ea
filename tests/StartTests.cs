/*
 * Full start-ups through Boot are checked, along with what they leave behind: the language,
 * strings and title music, a default profile built from game settings, and profile data saved and
 * then read back after the host is reset. A separate check loads a hand-written string table. It
 * shows that the first of two duplicate keys wins, that an empty key is skipped, and that an
 * unknown key comes back unchanged.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void StartReachesTitleWithStringsAndTitleTrack()
        {
            Boot();

            Assert.Equal("English", Game.Instance.Language);
            Assert.Equal("Build the bridge", Localizator.GetText("objective_1_description"));
            AudioObject track = AudioController.Instance.CurrentTrack;
            Assert.Equal(AudioKey.TitleTrack, track.Key);
            Assert.True(track.Source.isPlaying);
        }

        [Fact]
        public void FirstStartMakesProfileFromGameSettings()
        {
            Boot();

            Assert.Equal(1, Profile.CurrentLevel);
            Assert.Equal(1, Profile.MaximumAvailableLevel);
            Assert.Equal(200, Profile.StarsInLevels.Count);
            Assert.Equal(40, Profile.Objectives.Count);
            // Objective ids run from 1 to 40, so id 40 exists and id 0 returns null.
            Assert.False(Profile.GetObjectiveWithId(40).Achieved);
            Assert.Null(Profile.GetObjectiveWithId(0));
        }

        [Fact]
        public void SavedProfileIsReadBackByNextStart()
        {
            Boot();
            Profile.MaximumAvailableLevel = 5;
            Profile.StarsInLevels[0] = 3;
            Profile.GetObjectiveWithId(2).Achieved = true;
            Profile.SetObjectiveAvailableEventStateWithId(2, true);
            Profile.TutorialPagesOnMapStates.Add(new AchievedObject(1, true));
            Profile.GetCurrency(7).Quantity = 30;
            Profile.SetCompleteStatusMiniGameWithIndex(1);
            Profile.MusicVolumeValue = 0.5f;
            Profile.IsCursorEnable = true;
            // The save must come before the reset, or nothing is left for the second boot to read.
            ProfilesController.Instance.SaveProfilesData();

            // The reset followed by a second Boot acts as a restart of the game.
            Host.Reset();
            Boot();

            Assert.Equal(5, Profile.MaximumAvailableLevel);
            Assert.Equal(3, Profile.StarsInLevels[0]);
            // The saved star list still has all 200 entries, not just the one that was changed.
            Assert.Equal(200, Profile.StarsInLevels.Count);
            Assert.True(Profile.GetObjectiveWithId(2).Achieved);
            Assert.True(Profile.GetObjectiveAvailableEventStateWithId(2).Achieved);
            Assert.True(Profile.GetTutorialPagesOnMapStatesWithId(1).Achieved);
            Assert.Equal(30, Profile.GetCurrency(7).Quantity);
            // Setting mini-game index 1 is expected to show up in list slot 0.
            Assert.True(Profile.MiniGames[0].Achieved);
            Assert.Equal(0.5f, Profile.MusicVolumeValue);
            Assert.True(Profile.IsCursorEnable);
        }

        [Fact]
        public void LocalizatorKeepsFirstOfDuplicateKeyAndGivesUnknownKeyBack()
        {
            // The data path is pointed at a writable folder so that the table can be created under
            // Resources.
            Application.dataPath = Application.persistentDataPath;
            string folder = Application.dataPath + "/Resources/Localization/Test";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "/strings.xml", "<Table>"
                + "<Row><Cell><Data>score</Data></Cell><Cell><Data>50%.</Data></Cell></Row>"
                + "<Row><Cell><Data>score</Data></Cell><Cell><Data>second</Data></Cell></Row>"
                + "<Row><Cell><Data></Data></Cell><Cell><Data>empty</Data></Cell></Row></Table>");
            // The language name selects the folder, so it must match "Test" before Initialize
            // runs.
            new GameObject("Game").AddComponent<Game>().Language = "Test";

            Localizator.Initialize();

            Assert.Equal("50%.", Localizator.GetText("score"));
            Assert.Equal("unknown", Localizator.GetText("unknown"));
            Assert.False(Localizator.Text.ContainsKey(""));
            Assert.Equal("50 percent", Localizator.GetRegexText("score", "%", " percent"));
        }
    }
}
