/*
 * Plays the puzzle minigame through the engine host. The constructor boots, picks back 1 on a
 * hand-built Title scene and builds the minigame scene; the tests then drive the pieces with
 * simulated mouse input. They check how the pieces scatter and snap home, how a drop is clamped to
 * the screen, that the win waits for the fourth piece, and that the pause window shows and saves
 * the profile's settings. Pointer positions are screen pixels, so a local point is turned into one
 * by adding Centre.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solitaire.Tests
{
    public class MinigameTests : EngineTest
    {
        /// <summary>Where the world's origin lies on the 1366x768 screen.</summary>
        private static readonly Vector3 Centre = new Vector3(683f, 384f);

        private MinigameController minigame;

        private static TitleController Title()
        {
            // A bare Title scene holding only the minigame select window, enough for
            // SelectMinigame, and for checking that ToExtras reopens the window.
            GameObject scene = new GameObject("Title");
            TitleController title = scene.AddComponent<TitleController>();
            title.MinigamesSelectWindowObject = Hidden("Select", scene);
            Host.Frame();
            return title;
        }

        /// <summary>
        /// The start, back 1 picked on the Title, then the minigame scene as its scene file would
        /// hold it: four pieces at (±100, ±100) around a 400x400 playable space.
        /// </summary>
        public MinigameTests()
        {
            Boot();
            // Picking 1 loads the Minigame scene on the next frame; the scene here is built only
            // after that.
            Title().SelectMinigame(1);
            Host.Frame();
            Assert.Equal(Scenes.Minigame, ScenesController.GetActiveSceneName());
            GameObject scene = new GameObject("Minigame");
            // Activated only once every field below is set.
            scene.SetActive(false);
            minigame = scene.AddComponent<MinigameController>();
            minigame.PlayableSpaceSize = new Vector2(400f, 400f);
            minigame.PuzzleParts = new List<PuzzlePart>();
            for (int i = 0; i < 4; i++)
            {
                PuzzlePart piece = new GameObject("Piece", scene).AddComponent<PuzzlePart>();
                piece.gameObject.AddComponent<PolygonCollider2D>();
                // For i = 0..3 this gives (-100, 100), (100, 100), (-100, -100) and (100, -100).
                piece.transform.localPosition = new Vector3(i % 2 == 0 ? -100f : 100f, i < 2 ? 100f : -100f);
                piece.MainImage = piece.gameObject.AddComponent<Image>();
                piece.LightGameObject = Hidden("Light", piece.gameObject);
                minigame.PuzzleParts.Add(piece);
            }
            minigame.PreviewImageObject = Hidden("Preview", scene);
            minigame.PreviewImage = minigame.PreviewImageObject.AddComponent<Image>();
            minigame.FinalImageObject = Hidden("Final", scene);
            minigame.FinalImage = minigame.FinalImageObject.AddComponent<Image>();
            // Back 1 was picked on the Title, and the test expects it on the preview and final
            // images, so pick 1 is the first entry here.
            minigame.BackgroundSprites = new List<Sprite> { new Sprite { name = "Back 1" } };
            minigame.UIBlockerObject = Hidden("Blocker", scene);
            minigame.FanfarObject = Hidden("Fanfare", scene);
            minigame.PauseWindowObject = Hidden("Pause", scene);
            minigame.RulesWindowObject = Hidden("Rules", scene);
            // Three shirt borders and two suit borders; the selected index, counted from 1, lights
            // one of them.
            minigame.ShirtsBorderObjects = new List<GameObject> { Hidden("Shirt", scene), Hidden("Shirt", scene), Hidden("Shirt", scene) };
            minigame.SuitsBorderObjects = new List<GameObject> { Hidden("Suit", scene), Hidden("Suit", scene) };
            minigame.MusicSlider = scene.AddComponent<Slider>();
            minigame.SoundSlider = scene.AddComponent<Slider>();
            minigame.FullscreenToggle = scene.AddComponent<Toggle>();
            minigame.CursorToggle = scene.AddComponent<Toggle>();
            scene.SetActive(true);
        }

        private void Scatter()
        {
            // The first frame raises the UI blocker. Scattering is over once it drops, and the
            // pieces then become available; that last wait is not asserted.
            Host.Frame();
            Assert.True(minigame.UIBlockerObject.activeSelf);
            Assert.True(Host.RunUntil(() => !minigame.UIBlockerObject.activeSelf));
            Host.RunUntil(() => minigame.PuzzleParts.TrueForAll(piece => piece.IsAvailable));
        }

        /// <summary>
        /// Presses on the piece, moves the held pointer to the local point and lets go.
        /// </summary>
        private static void Drag(PuzzlePart piece, Vector3 to)
        {
            // The pointer is placed on the piece's screen point before the press, and the left
            // button is held through one frame so the piece follows the pointer to the target.
            Input.mousePosition = piece.transform.position + Centre;
            piece.gameObject.SendMessage("OnMouseDown");
            Input.mouseButtons[0] = true;
            Input.mousePosition = to + Centre;
            Host.Frame();
            Input.mouseButtons[0] = false;
            piece.gameObject.SendMessage("OnMouseUp");
        }

        [Fact]
        public void PiecesScatterAndDraggingAllHomeWinsBack()
        {
            Assert.Equal("1", minigame.PuzzleParts[0].MainImage.sprite.name);
            Assert.Equal("4", minigame.PuzzleParts[3].MainImage.sprite.name);
            Assert.Equal("Back 1", minigame.PreviewImage.sprite.name);
            Assert.Equal("Back 1", minigame.FinalImage.sprite.name);
            Scatter();
            foreach (PuzzlePart piece in minigame.PuzzleParts)
            {
                // Scattered pieces lie outside the 400x400 playable space, at least 200 from the
                // centre on one axis.
                Assert.True(Mathf.Abs(piece.transform.localPosition.x) >= 200f || Mathf.Abs(piece.transform.localPosition.y) >= 200f);
            }

            foreach (PuzzlePart piece in minigame.PuzzleParts)
            {
                // Dropping 5 units off on each axis is close enough to snap home.
                Drag(piece, (Vector3)piece.BasePosition + new Vector3(5f, -5f));
                Assert.True(piece.IsReady);
                Assert.Equal((Vector3)piece.BasePosition, piece.transform.localPosition);
                // A piece that is home stops taking clicks and is tinted gray.
                Assert.False(piece.GetComponent<PolygonCollider2D>().enabled);
                Assert.Equal(Color.gray, piece.MainImage.color);
            }

            // Placing the fourth piece wins: the level-complete sound plays, the final picture and
            // the fanfare show, and the profile records minigame 1 as achieved.
            Assert.Equal(AudioKey.LevelComplete, AudioController.Instance.CurrentSound.Key);
            Assert.True(minigame.FinalImageObject.activeSelf);
            Assert.True(minigame.FanfarObject.activeSelf);
            Assert.True(Profile.MiniGames.Find(game => game.Id == 1).Achieved);

            // Each call flips the preview.
            minigame.DisplayPreviewImage();
            Assert.True(minigame.PreviewImageObject.activeSelf);
            minigame.DisplayPreviewImage();
            Assert.False(minigame.PreviewImageObject.activeSelf);
            minigame.EnableRulesWindow(true);
            Assert.True(minigame.RulesWindowObject.activeSelf);
        }

        [Fact]
        public void DropSnapsWithinFifteenUnitsAndClampsToScreenAndWinWaitsForLastPiece()
        {
            Scatter();
            PuzzlePart near = minigame.PuzzleParts[0], far = minigame.PuzzleParts[1];

            // 16 units along one axis does not snap, and the piece stays exactly where it was
            // dropped.
            Drag(near, (Vector3)near.BasePosition + new Vector3(16f, 0f));
            Assert.False(near.IsReady);
            Assert.Equal((Vector3)near.BasePosition + new Vector3(16f, 0f), near.transform.localPosition);
            // 15 on each axis (about 21.2 in a straight line) does snap; since 16 on one axis
            // fails, the limit cannot be on straight-line distance.
            Drag(near, (Vector3)near.BasePosition + new Vector3(15f, -15f));
            Assert.True(near.IsReady);

            // A drop past the screen edge is clamped to half the screen: (900, -500) becomes (683,
            // -384).
            Drag(far, new Vector3(900f, -500f));
            Assert.Equal(new Vector3(683f, -384f), far.transform.localPosition);
            Assert.False(far.IsReady);

            // MoveToBasePosition, started after MoveForTime, still brings the piece home and marks
            // it ready.
            far.MoveForTime(new Vector3(300f, 300f), 1f);
            far.MoveToBasePosition();
            minigame.PuzzleParts[2].MoveToBasePosition();
            Assert.True(Host.RunUntil(() => minigame.PuzzlePartsReadyCount == 3));
            Assert.Equal((Vector3)far.BasePosition, far.transform.localPosition);
            Assert.True(far.IsReady);
            Assert.False(far.GetComponent<PolygonCollider2D>().enabled);
            // Sending a ready piece home again must not count it twice; the wait is expected to
            // run out its 100 frames with the count still 3 and no win yet.
            far.MoveToBasePosition();
            Host.RunUntil(() => minigame.PuzzlePartsReadyCount > 3, maxFrames: 100);
            Assert.Equal(3, minigame.PuzzlePartsReadyCount);
            Assert.False(minigame.FinalImageObject.activeSelf);
            minigame.PuzzleParts[3].MoveToBasePosition();
            Assert.True(Host.RunUntil(() => minigame.PuzzlePartsReadyCount == 4));
            Assert.True(minigame.FinalImageObject.activeSelf);
        }

        [Fact]
        public void PauseWindowSyncsAndSavesSettings()
        {
            // Shirt index 2 lights the second of three borders, and the suit border shows the
            // first.
            Profile.SelectedShirtIndex = 2;
            Profile.MusicVolumeValue = 0.5f;
            Profile.IsCursorEnable = true;
            minigame.EnablePauseWindow(true);
            Assert.True(minigame.PauseWindowObject.activeSelf);
            Assert.Equal(new[] { false, true, false }, minigame.ShirtsBorderObjects.ConvertAll(border => border.activeSelf));
            Assert.Equal(new[] { true, false }, minigame.SuitsBorderObjects.ConvertAll(border => border.activeSelf));
            Assert.Equal(0.5f, minigame.MusicSlider.value);
            Assert.True(minigame.FullscreenToggle.isOn);
            Assert.True(minigame.CursorToggle.isOn);

            minigame.SelectShirt(3);
            minigame.SelectSuit(2);
            Assert.Equal(new[] { false, false, true }, minigame.ShirtsBorderObjects.ConvertAll(border => border.activeSelf));
            minigame.MusicSliderValueChanged(0.25f);
            // The track volume is 0.8 × 0.25 = 0.2.
            Assert.Equal(0.2f, AudioController.Instance.CurrentTrack.Source.volume, 4);
            minigame.SoundSliderValueChanged(0.75f);
            // The full-screen change reaches Screen only on the next frame, because SetResolution
            // holds it until then; after that frame the toggle shows off as well.
            minigame.FullscreenValueChange();
            minigame.CursorToggleValueChange(true);
            // Turning the cursor on sets the cursor texture, and the test expects the one named
            // Cursor.
            Assert.Equal("Cursor", Cursor.texture.name);
            Host.Frame();
            Assert.False(Screen.fullScreen);
            Assert.False(minigame.FullscreenToggle.isOn);

            minigame.Restart();
            Host.Frame();
            Assert.Equal(Scenes.Minigame, ScenesController.GetActiveSceneName());
            // ToExtras returns to Title with the select window open, and the Game flag that asked
            // for it is cleared once it has been used.
            minigame.ToExtras();
            Host.Frame();
            Assert.True(Title().MinigamesSelectWindowObject.activeSelf);
            Assert.False(Game.Instance.OpenMinigamesSelect);

            // A fresh boot on the same persistentDataPath shows that every setting was saved.
            Host.Reset();
            Boot();
            Assert.Equal(3, Profile.SelectedShirtIndex);
            Assert.Equal(2, Profile.SelectedSuitIndex);
            Assert.Equal(0.25f, Profile.MusicVolumeValue);
            Assert.Equal(0.75f, Profile.SoundVolumeValue);
            Assert.False(Profile.IsFullScreenEnable);
            Assert.True(Profile.IsCursorEnable);
        }
    }
}
