// The start: plays the host's part, builds the boot scene and runs frames until the title scene.
using System;
using Solitaire;
using UnityEngine;

BootScene.Build();
Host.RunUntil(() => ScenesController.GetActiveSceneName() == Scenes.Title);
AudioObject track = AudioController.Instance.CurrentTrack;
Console.WriteLine("language: " + Game.Instance.Language);
Console.WriteLine("scene: " + ScenesController.GetActiveSceneName());
Console.WriteLine("track: " + track.Key + (track.Source.isPlaying ? " (playing)" : " (stopped)"));
