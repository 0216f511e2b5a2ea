/*
 * Builds a map scene by hand on top of the booted game and checks how it reflects the profile:
 * level markers, stars and the player's mark, the scroll position, which objective markers show,
 * hide or queue, how their available and achieved events run one at a time around dialogs, how
 * confirming spends currencies, and when a tutorial page opens. Tests change the profile before
 * Open, then call the map, the objectives and the dialog controller directly. Saved state is
 * checked by resetting the host and booting again.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Solitaire.Tests
{
    public class MapTests : EngineTest
    {
        private readonly GameObject scene = new GameObject("Map");
        private readonly MapController map;
        private readonly ObjectiveWindow window;
        private readonly TutorialController tutorial;

        /// <summary>
        /// After the start, the map scene as its scene file would hold it: levels 1-3 at y 300 a
        /// level, a scroll view bounded to ±500, the dialog, tutorial, store and objective windows.
        /// </summary>
        public MapTests()
        {
            Boot();
            // The scene is wired while inactive and switched on only by Open, after each test has
            // also adjusted the profile and added its objectives or pages.
            scene.SetActive(false);
            map = scene.AddComponent<MapController>();
            map.Levels = new List<MapLevel>();
            map.Objectives = new List<MapObjective>();
            map.ObjectivesQueue = new List<MapObjective>();
            map.ScrollRectMover = scene.AddComponent<ScrollRectMover>();
            map.ScrollRectMover.ScrollRect = scene.AddComponent<ScrollRect>();
            map.ScrollRectMover.ScrollRect.content = new GameObject("Content", scene).transform;
            // The assertions expect the content to move to minus a target's y, limited to ±500
            // around this base.
            map.ScrollRectMover.ScrollRectBasePosition = new Vector2(0f, 500f);
            scene.AddComponent<DialogsController>().DialogWindowObject = Hidden("Dialog", scene);
            tutorial = scene.AddComponent<TutorialController>();
            scene.AddComponent<StoreController>().StoreWindowObject = Hidden("Store", scene);
            window = Hidden("ObjectiveWindow", scene).AddComponent<ObjectiveWindow>();
            window.DescriptionText = window.gameObject.AddComponent<TMP_Text>();
            for (int id = 1; id <= 3; id++)
            {
                MapLevel level = new GameObject("Level " + id, scene).AddComponent<MapLevel>();
                level.Id = id;
                level.transform.localPosition = new Vector3(0f, 300f * id);
                level.ClosedStateImageObject = Hidden("Closed", level.gameObject);
                level.StarParentObject = Hidden("Stars", level.gameObject);
                // Three star objects, lit by the level's StarsInLevels count: 2 gives true, true,
                // false.
                level.StarsObjects = new List<GameObject> { Hidden("Star", level.gameObject), Hidden("Star", level.gameObject), Hidden("Star", level.gameObject) };
                level.PlayerMarkObject = Hidden("Player", level.gameObject);
                level.SelectedMarkObject = Hidden("Selected", level.gameObject);
                map.Levels.Add(level);
            }
        }

        /// <summary>
        /// An objective marker; the conditions are inspector values that have no public setter.
        /// </summary>
        private MapObjective Objective(int id, int level = 1, int prerequisite = 0, int blocker = 0, string art = "Art")
        {
            MapObjective objective = new GameObject("Objective " + id, scene).AddComponent<MapObjective>();
            objective.gameObject.AddComponent<Animator>();
            objective.Id = id;
            // These two conditions are private fields set by reflection; if either field is
            // renamed, GetField returns null and SetValue throws a NullReferenceException.
            typeof(MapObjective).GetField("levelIdToAvailable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objective, level);
            typeof(MapObjective).GetField("objectiveIdToAvailable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objective, prerequisite);
            objective.ObjectiveIdToUnobtainable = blocker;
            objective.CurrenciesToAchieved = new List<Currency>();
            objective.ObjectiveButtonObject = new GameObject("Button", objective.gameObject);
            objective.ObjectiveButtonObject.AddComponent<Image>();
            objective.ObjectiveButtonObject.AddComponent<Animator>();
            objective.ObjectiveButtonState1Sprite = new Sprite { name = "State 1" };
            objective.ObjectiveButtonState2Sprite = new Sprite { name = "State 2" };
            objective.MainObject = new GameObject("Main", objective.gameObject);
            // A null art leaves the main image without a sprite; in the queue test, such
            // objectives and the one named Transparency Pixel are expected to fire their achieved
            // event instead of playing Appearance.
            objective.MainObject.AddComponent<Image>().sprite = art == null ? null : new Sprite { name = art };
            objective.ObjectiveWindow = window;
            objective.ObjectiveAvailableEvent = new UnityEvent();
            objective.ObjectiveAchievedEvent = new UnityEvent();
            map.Objectives.Add(objective);
            return objective;
        }

        private GameObject Page(int id, int level)
        {
            GameObject page = Hidden("Page " + id, scene);
            // A page is a hidden object the tutorial controller may open; one set for level 5 is
            // expected to stay closed while the profile has not reached that level.
            tutorial.Pages.Add(new TutorialPage { Id = id, LevelIdToAvailable = level, PageObject = page });
            return page;
        }

        private void Open()
        {
            scene.SetActive(true);
            Host.Frame();
        }

        [Fact]
        public void LevelsShowProfileAndOpenLevelLoadsGameplay()
        {
            // Level 2 is the furthest reached, so level 1 counts as done, level 2 carries the
            // player mark and level 3 stays locked.
            Profile.MaximumAvailableLevel = 2;
            Profile.StarsInLevels[0] = 2;
            Profile.StarsInLevels[1] = 1;
            Open();
            MapLevel open = map.Levels[0], current = map.Levels[1], locked = map.Levels[2];

            Assert.Equal(new List<int> { 1 }, open.ResourcesIDInLevel);
            Assert.False(open.ClosedStateImageObject.activeSelf);
            Assert.Equal(new[] { true, true, false }, open.StarsObjects.ConvertAll(star => star.activeSelf));
            Assert.False(open.PlayerMarkObject.activeSelf);
            Assert.True(current.PlayerMarkObject.activeSelf);
            Assert.Equal(new[] { true, false, false }, current.StarsObjects.ConvertAll(star => star.activeSelf));
            // The current level sits at y 600; scrolling to -600 would pass the -500 bound, so the
            // content stops at -500.
            Assert.Equal(new Vector3(0f, -500f), map.ScrollRectMover.ScrollRect.content.localPosition);
            Assert.True(locked.ClosedStateImageObject.activeSelf);
            Assert.False(locked.StarParentObject.activeSelf);

            // Requesting a locked level changes neither the current level nor the scene, even
            // after a frame.
            locked.RequestLoadLevel();
            Host.Frame();
            Assert.Equal(1, Profile.CurrentLevel);
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());

            // Select only toggles the mark; RequestLoadLevel on a reachable level plays a sound at
            // once, then on the next frame loads Gameplay with CurrentLevel set to that level's
            // id.
            open.Select(true);
            Assert.True(open.SelectedMarkObject.activeSelf);
            current.RequestLoadLevel();
            Assert.True(AudioController.Instance.CurrentSound.Source.isPlaying);
            Host.Frame();
            Assert.Equal(2, Profile.CurrentLevel);
            Assert.Equal(Scenes.Gameplay, ScenesController.GetActiveSceneName());
        }

        [Fact]
        public void ObjectiveEventsRunInTurnAndDialogEndFocusesThenReevaluates()
        {
            MapObjective first = Objective(1);
            first.transform.localPosition = new Vector3(0f, 200f);
            // The listener opens a dialog before confirming the available state, and the later
            // steps wait on that dialog.
            first.ObjectiveAvailableEvent.AddListener(() =>
            {
                DialogsController.Instance.EnableDialog(true);
                first.SetAvailableState(true);
            });
            // Objective 2 needs objective 3, which is not yet achieved, so it starts hidden.
            MapObjective second = Objective(2, 1, 3);
            second.ObjectiveAvailableEvent.AddListener(() => second.SetAvailableState(true));
            GameObject page = Page(1, 1);
            Open();

            Assert.True(first.ObjectiveButtonObject.activeSelf);
            Assert.False(first.MainObject.activeSelf);
            // After its available event runs, the objective shows a pulsating button and keeps its
            // main picture hidden, and the profile records the event.
            Assert.Equal("Pulsate", first.ObjectiveButtonObject.GetComponent<Animator>().playedState);
            Assert.True(DialogsController.Instance.GetDialogIsActive());
            Assert.True(Profile.GetObjectiveAvailableEventStateWithId(1).Achieved);
            Assert.False(second.gameObject.activeSelf);
            // The level-1 page stays closed because a dialog is open.
            Assert.False(page.activeSelf);

            // Objective 3 is achieved before the dialog closes, so the test can tell focusing from
            // re-evaluating: the first close only scrolls to the first objective at y 200 (content
            // -200) and leaves objective 2 hidden.
            Profile.GetObjectiveWithId(3).Achieved = true;
            DialogsController.Instance.EnableDialog(false);
            Assert.Equal(new Vector3(0f, -200f), map.ScrollRectMover.ScrollRect.content.localPosition);
            Assert.False(second.gameObject.activeSelf);

            // The second close re-evaluates: objective 2 now shows, its available event runs and
            // is recorded, and the queue is empty; the page still waits for the next
            // InitializeObjectives.
            DialogsController.Instance.EnableDialog(false);
            Assert.True(second.ObjectiveButtonObject.activeInHierarchy);
            Assert.True(Profile.GetObjectiveAvailableEventStateWithId(2).Achieved);
            Assert.Empty(map.ObjectivesQueue);
            Assert.False(page.activeSelf);

            map.InitializeObjectives();
            Assert.True(page.activeSelf);
            // The achieved event is recorded apart from the available event.
            first.SetAchivedState(true);
            Assert.True(Profile.GetObjectiveAchievedEventStateWithId(1).Achieved);
        }

        [Fact]
        public void ConfirmSpendsCurrenciesAndAchievesOnlyWhenAllAreHeld()
        {
            // The available event is already recorded, so on Open the button shows the State 2
            // sprite instead of State 1.
            Profile.SetObjectiveAvailableEventStateWithId(1, true);
            Profile.GetCurrency(4).Quantity = 20;
            MapObjective objective = Objective(1);
            // The cost is 30 of currency type 4, against the 20 held.
            objective.CurrenciesToAchieved.Add(new Currency { Type = 4, Quantity = 30 });
            Open();
            Assert.Equal("State 2", objective.ObjectiveButtonObject.GetComponent<Image>().sprite.name);

            objective.RequestAchieve();
            Assert.True(window.gameObject.activeSelf);
            Assert.Equal("Build the bridge", window.DescriptionText.text);
            // With too little currency, Confirm achieves nothing and takes nothing.
            window.Confirm();
            Assert.False(Profile.GetObjectiveWithId(1).Achieved);
            Assert.Equal(20, Profile.GetCurrency(4).Quantity);

            Profile.GetCurrency(4).Quantity = 50;
            // With 50 held, Confirm closes the window, shows the main picture with the Appearance
            // animation and leaves 50 - 30 = 20.
            window.Confirm();
            Assert.False(window.gameObject.activeSelf);
            Assert.True(objective.MainObject.activeSelf);
            Assert.Equal("Appearance", objective.GetComponent<Animator>().playedState);

            // Host.Reset clears the engine but keeps this test's persistentDataPath, so the second
            // Boot reads back what the first run saved.
            Host.Reset();
            Boot();
            Assert.True(Profile.GetObjectiveWithId(1).Achieved);
            Assert.Equal(20, Profile.GetCurrency(4).Quantity);
        }

        [Fact]
        public void StoreAndSceneLoadsFromMap()
        {
            Open();
            map.EnableStore(true);
            Assert.True(StoreController.Instance.StoreWindowObject.activeSelf);
            map.EnableStore(false);
            Assert.False(StoreController.Instance.StoreWindowObject.activeSelf);

            map.LoadScene(Scenes.Gameplay);
            Host.Frame();
            Assert.Equal(Scenes.Gameplay, ScenesController.GetActiveSceneName());
            // A LoaderController on a fresh object outside the map also loads scenes, one frame
            // later.
            new GameObject("Loader").AddComponent<LoaderController>().LoadScene(Scenes.Title);
            Host.Frame();
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
        }

        [Fact]
        public void ObjectiveConditionsShowHideAndQueue()
        {
            // Objectives 6, 7, 8, 10 and 12 count as achieved; 11 does not, so it blocks nothing
            // and fulfils no prerequisite.
            Profile.GetObjectiveWithId(10).Achieved = true;
            foreach (int achieved in new[] { 6, 7, 8, 12 })
            {
                Profile.GetObjectiveWithId(achieved).Achieved = true;
            }
            // Objective(id, level, prerequisite, blocker, art): 1 needs level 5; 3, 5 and 8 are
            // blocked by the achieved 10; 4 needs the unachieved 11.
            MapObjective levelNotReached = Objective(1, 5);
            MapObjective open = Objective(2, 1, 10, 11);
            MapObjective blocked = Objective(3, 1, 10, 10);
            MapObjective prerequisiteMissing = Objective(4, 1, 11);
            MapObjective blockedOnly = Objective(5, 1, 0, 10);
            MapObjective withArt = Objective(6);
            MapObjective transparent = Objective(7, art: "Transparency Pixel");
            MapObjective achievedBlocked = Objective(8, 1, 0, 10);
            MapObjective prerequisiteOnly = Objective(9, 1, 10);
            MapObjective noArt = Objective(10, 1, 0, 11, null);
            MapObjective achievedNoArt = Objective(12, art: null);
            bool transparentAchieved = false, noArtAchieved = false, achievedNoArtRan = false;
            transparent.ObjectiveAchievedEvent.AddListener(() => transparentAchieved = true);
            noArt.ObjectiveAchievedEvent.AddListener(() => noArtAchieved = true);
            achievedNoArt.ObjectiveAchievedEvent.AddListener(() => achievedNoArtRan = true);
            Open();

            // Every objective that fails a condition is hidden whole, whether it is achieved or
            // not.
            foreach (MapObjective hidden in new[] { levelNotReached, blocked, prerequisiteMissing, blockedOnly, achievedBlocked })
            {
                Assert.False(hidden.gameObject.activeSelf, hidden.name);
            }
            Assert.True(open.ObjectiveButtonObject.activeInHierarchy);
            Assert.True(prerequisiteOnly.ObjectiveButtonObject.activeInHierarchy);
            // An achieved objective with art shows its main picture and no button; an open but
            // unachieved one shows its button with the State 1 sprite.
            Assert.True(withArt.MainObject.activeInHierarchy);
            Assert.False(withArt.ObjectiveButtonObject.activeSelf);
            Assert.Equal("State 1", open.ObjectiveButtonObject.GetComponent<Image>().sprite.name);
            // The queued objectives keep the order in which they were added, and each waits for
            // AvailableNextObjective.
            Assert.Equal(new List<MapObjective> { withArt, transparent, prerequisiteOnly, noArt, achievedNoArt }, map.ObjectivesQueue);

            // Each call takes the next queued objective: 6 plays Appearance, 7 runs its achieved
            // event, 9 runs nothing this test watches, and 10 and 12, having no art, run their
            // achieved events.
            map.AvailableNextObjective();
            Assert.Equal("Appearance", withArt.GetComponent<Animator>().playedState);
            map.AvailableNextObjective();
            Assert.True(transparentAchieved);
            map.AvailableNextObjective();
            map.AvailableNextObjective();
            Assert.True(noArtAchieved);
            map.AvailableNextObjective();
            Assert.True(achievedNoArtRan);
        }

        [Fact]
        public void FirstUnseenReachedTutorialPageOpensOnceWhenNoDialog()
        {
            // Page 2 is recorded as seen and page 3 as recorded but unseen; page 4 has no record
            // at all.
            Profile.TutorialPagesOnMapStates.Add(new AchievedObject(2, true));
            Profile.TutorialPagesOnMapStates.Add(new AchievedObject(3, false));
            // Page 1 needs level 5, which the profile has not reached.
            GameObject notReached = Page(1, 5), seen = Page(2, 1), unseen = Page(3, 1), unrecorded = Page(4, 1);
            Open();

            // Only the first unseen page within reach, 3, opens on this pass and is marked seen; 4
            // waits for a later pass.
            Assert.False(notReached.activeSelf);
            Assert.False(seen.activeSelf);
            Assert.True(unseen.activeSelf);
            Assert.False(unrecorded.activeSelf);
            Assert.True(Profile.GetTutorialPagesOnMapStatesWithId(3).Achieved);

            // While the dialog is open, a new pass opens no page.
            DialogsController.Instance.EnableDialog(true);
            map.InitializeObjectives();
            Assert.False(unrecorded.activeSelf);

            // The dialog window is hidden directly rather than by EnableDialog(false); the next
            // InitializeObjectives opens page 4 and adds its record, while page 1, never reached,
            // still has none.
            DialogsController.Instance.DialogWindowObject.SetActive(false);
            map.InitializeObjectives();
            Assert.True(unrecorded.activeSelf);
            Assert.True(Profile.GetTutorialPagesOnMapStatesWithId(4).Achieved);
            Assert.Null(Profile.GetTutorialPagesOnMapStatesWithId(1));
        }
    }
}
