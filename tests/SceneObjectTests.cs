/*
 * Unity components are driven through the test host, and their visible output is checked.
 * Localization labels are filled on a frame, the lowercase option applies only when set, and an
 * unknown key is shown as written. Animation events are run by position or by name, and the object
 * can be turned off and on. The background sprite tracks the profile's current level at
 * activation, on the following frame and on re-activation.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solitaire.Tests
{
    public class SceneObjectTests : EngineTest
    {
        [Fact]
        public void LabelsShowLocalizedTextLoweredOnlyWithFlag()
        {
            Boot();
            LocalizationModule lowered = new GameObject("Label").AddComponent<LocalizationModule>();
            lowered.Key = "objective_1_description";
            lowered.ToLower = true;
            lowered.LocalizableText = lowered.gameObject.AddComponent<TMP_Text>();
            LocalizationModule plain = new GameObject("Label").AddComponent<LocalizationModule>();
            plain.Key = "objective_2_description";
            plain.LocalizableText = plain.gameObject.AddComponent<TMP_Text>();
            LocalizationModule unknown = new GameObject("Label").AddComponent<LocalizationModule>();
            unknown.Key = "No_Such_Key";
            unknown.LocalizableText = unknown.gameObject.AddComponent<TMP_Text>();
            // The labels are filled during a frame, so nothing is asserted before this call.
            Host.Frame();

            // The localized string is "Build the bridge", so the only difference here is the
            // lowercase flag.
            Assert.Equal("build the bridge", lowered.LocalizableText.text);
            Assert.Equal("Repair the mill", plain.LocalizableText.text);
            Assert.Equal("No_Such_Key", unknown.LocalizableText.text);
        }

        [Fact]
        public void AnimationEventsRunByIndexAndFirstByName()
        {
            GameObject animated = new GameObject("Animated");
            AnimationEvents events = animated.AddComponent<AnimationEvents>();
            events.Events = new List<CustomEvent> { new CustomEvent { Name = "Show" }, new CustomEvent { Name = "Hide" }, new CustomEvent { Name = "Show" } };
            List<int> ran = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                // A fresh copy per pass is needed because the lambdas would otherwise share the
                // one loop variable and all record 3.
                int index = i;
                events.Events[i].MainEvent.AddListener(() => ran.Add(index));
            }

            events.EnableEvent(1);
            // Entries 0 and 2 are both named "Show", but only the first match runs, so the result
            // is 1 then 0 with no 2.
            events.EnableEventWithName("Show");
            Assert.Equal(new List<int> { 1, 0 }, ran);
            // Disable and Enable switch the whole GameObject, not just this component.
            events.Disable();
            Assert.False(animated.activeSelf);
            events.Enable();
            Assert.True(animated.activeSelf);
        }

        [Fact]
        public void BackgroundFollowsCurrentLevelOnStartAndEnable()
        {
            Boot();
            Profile.CurrentLevel = 25;
            GameObject scene = new GameObject("Gameplay");
            // On an inactive object, added components wait for activation, so the image and
            // sprites are assigned before any enable logic reads them.
            scene.SetActive(false);
            BackgroundController background = scene.AddComponent<BackgroundController>();
            background.BackgroundImage = scene.AddComponent<Image>();
            background.Backgrounds = new List<Sprite> { new Sprite { name = "0" }, new Sprite { name = "1" }, new Sprite { name = "2" } };
            scene.SetActive(true);
            // At level 25 the activation picks entry 1.
            Assert.Equal("1", background.BackgroundImage.sprite.name);

            Profile.CurrentLevel = 20;
            // The frame lets the second update pass see level 20, so the sprite moves to entry 0
            // without re-activation.
            Host.Frame();
            Assert.Equal("0", background.BackgroundImage.sprite.name);
            Profile.CurrentLevel = 41;
            // The object is turned off and on again so that the enable path runs once more, and
            // level 41 picks entry 2.
            scene.SetActive(false);
            scene.SetActive(true);
            Assert.Equal("2", background.BackgroundImage.sprite.name);
        }
    }
}
