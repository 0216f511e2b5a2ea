/*
 * Builds by hand the boot object that a scene file would hold. Its controllers are added and
 * filled while it is inactive, then it is switched on and returned.
 */
using System.Collections.Generic;
using Solitaire;
using UnityEngine;

/// <summary>
/// The host's part: the boot scene that Unity would load from its scene file.
/// </summary>
public static class BootScene
{
    public static GameObject Build()
    {
        GameObject boot = new GameObject("Boot");
        // While the object is inactive, the behaviours added below do not wake. Their Awake runs
        // only at the end, with the tracks, sounds and splash settings already in place.
        boot.SetActive(false);
        boot.AddComponent<ProfilesController>();
        AudioController audio = boot.AddComponent<AudioController>();
        audio.Tracks = new List<AudioObject>();
        foreach (AudioKey key in new[] { AudioKey.TitleTrack, AudioKey.GameplayTrack1, AudioKey.GameplayTrack2, AudioKey.GameplayTrack3, AudioKey.GameplayTrack4 })
        {
            audio.Tracks.Add(NewAudio(boot, key, 90f));
        }
        audio.Sounds = new List<AudioObject>();
        foreach (AudioKey key in new[] { AudioKey.Click1, AudioKey.Click2, AudioKey.Click3, AudioKey.LevelComplete, AudioKey.Gameover })
        {
            audio.Sounds.Add(NewAudio(boot, key, 1f));
        }
        // The silent entry that plays before any track: its key must be none of the tracks'.
        audio.Blank = NewAudio(boot, AudioKey.Click1, 0f);
        SplashScreensController splash = boot.AddComponent<SplashScreensController>();
        splash.SplashScreens.Add(new GameObject("Splash", boot));
        // Starts hidden, because the splash controller turns each screen on only while showing it.
        splash.SplashScreens[0].SetActive(false);
        splash.SplashScreenTime = 1f;
        boot.AddComponent<Game>();
        boot.SetActive(true);
        return boot;
    }

    private static AudioObject NewAudio(GameObject boot, AudioKey key, float length)
    {
        // Each sound gets its own child object of boot, named after its key, so it is kept or
        // destroyed along with boot.
        AudioSource source = new GameObject(key.ToString(), boot).AddComponent<AudioSource>();
        source.clip = new AudioClip(key.ToString(), length);
        source.volume = 0.8f;
        return new AudioObject { Key = key, Source = source };
    }
}
