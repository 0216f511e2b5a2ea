/*
 * Checks the audio controller from boot onward: the Title track and the gameplay tracks follow
 * scene loads, a gameplay track changes after each long frame and never repeats itself, a
 * level-complete sound lowers the music for a while, and pause, resume and volume refresh act on
 * the current track. Every assertion reads the live track or sound through
 * AudioController.Instance.
 */
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class AudioTests : EngineTest
    {
        private static AudioObject Track => AudioController.Instance.CurrentTrack;

        [Fact]
        public void MusicFollowsScenesAndRotatesGameplayTracks()
        {
            Boot();
            AudioSource title = Track.Source;
            // Music plays at 0.8 of the profile's music value, so with the value at 1 the track
            // volume is 0.8.
            Assert.Equal(0.8f, title.volume, 4);

            Load(Scenes.Gameplay);
            AudioKey first = Track.Key;
            Assert.InRange(first, AudioKey.GameplayTrack1, AudioKey.GameplayTrack4);
            Assert.True(Track.Source.isPlaying);
            Assert.False(title.isPlaying);

            // One 90-second frame is long enough for the gameplay track to change.
            Host.Frame(90f);
            AudioKey second = Track.Key;
            Assert.NotEqual(first, second);

            // Reloading Gameplay keeps the track already chosen instead of picking again.
            Load(Scenes.Gameplay);
            Assert.Equal(second, Track.Key);

            Load(Scenes.Title);
            // Even a 200-second frame leaves the Title track playing, with the same source as at
            // boot.
            Host.Frame(200f);
            Assert.Equal(AudioKey.TitleTrack, Track.Key);
            Assert.True(title.isPlaying);
        }

        [Fact]
        public void RotationNeverRepeatsTheCurrentTrackAndReachesAllFour()
        {
            Boot();
            Load(Scenes.Gameplay);
            // Indexed by the key's int value; the expected result says the four gameplay keys are
            // 1 to 4 and all of them were heard within 60 changes.
            bool[] played = new bool[5];
            for (int i = 0; i < 60; i++)
            {
                AudioKey before = Track.Key;
                played[(int)before] = true;
                Host.Frame(90f);
                Assert.NotEqual(before, Track.Key);
            }
            Assert.Equal(new[] { false, true, true, true, true }, played);
        }

        [Fact]
        public void LevelCompleteDucksMusicOnceAndRestoresIt()
        {
            Boot();
            Profile.SoundVolumeValue = 0.5f;

            AudioController.Instance.PlaySound(AudioKey.Click1);
            // Sounds scale the same way: 0.8 × a sound value of 0.5 gives 0.4.
            Assert.Equal(0.4f, AudioController.Instance.CurrentSound.Source.volume, 4);
            Assert.True(AudioController.Instance.CurrentSound.Source.isPlaying);

            AudioController.Instance.PlaySound(AudioKey.LevelComplete);
            Host.Frame(1f);
            AudioController.Instance.PlaySound(AudioKey.Gameover);
            // One second after LevelComplete the music value is lowered to 0.3, so the track plays
            // at 0.8 × 0.3 = 0.24.
            Assert.Equal(0.3f, Profile.MusicVolumeValue, 4);
            Assert.Equal(0.24f, Track.Source.volume, 4);

            // At 2.5 s after LevelComplete the value is back to 1 (track 0.8), and 2.5 s later it
            // is still 1, so the Gameover sound started no second lowering.
            Host.Frame(1.5f);
            Assert.Equal(1f, Profile.MusicVolumeValue, 4);
            Assert.Equal(0.8f, Track.Source.volume, 4);
            Host.Frame(2.5f);
            Assert.Equal(1f, Profile.MusicVolumeValue, 4);
        }

        [Fact]
        public void PauseResumeAndRefreshActOnCurrentTrack()
        {
            Boot();
            AudioController.Instance.PauseTrack();
            Assert.False(Track.Source.isPlaying);
            AudioController.Instance.ResumeTrack();
            Assert.True(Track.Source.isPlaying);

            Profile.MusicVolumeValue = 0.5f;
            AudioController.Instance.Refresh();
            // Refresh reapplies the profile value: 0.8 × 0.5 = 0.4.
            Assert.Equal(0.4f, Track.Source.volume, 4);
        }
    }
}
