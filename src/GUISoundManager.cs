using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screens' sounds. Each is an object made once from its prefab in Resources/Sounds (an audio
/// source that plays when enabled), kept across scenes, and enabled again to play. Nothing plays
/// while the sound setting is off or when the prefab is missing.
/// </summary>
public static class GUISoundManager
{
    private const string SoundsFolder = "Sounds/";
    private static readonly Dictionary<string, GameObject> Sounds = new Dictionary<string, GameObject>();

    public static void PlayButtonClickEffect()
    {
        Play("ButtonClick");
    }

    public static void PlayOpenWindowEffect()
    {
        Play("OpenWindow");
    }

    public static void PlayFinishLevelEffect()
    {
        Play("FinishLevel");
    }

    public static void PlayscorecardEffect()
    {
        Play("Scorecard");
    }

    public static void PlayStarsScoreEffect()
    {
        Play("StarsScore");
    }

    public static void PlayGameLooseEffect()
    {
        Play("GameLoose");
    }

    private static void Play(string name)
    {
        if (!GameplaySettings.IsSoundOn)
        {
            return;
        }
        GameObject sound;
        if (!Sounds.TryGetValue(name, out sound) || sound == null)
        {
            var prefab = Resources.Load(SoundsFolder + name) as GameObject;
            if (prefab == null)
            {
                return;
            }
            sound = (GameObject)Object.Instantiate(prefab);
            Object.DontDestroyOnLoad(sound);
            Sounds[name] = sound;
        }
        // Enabling the source again plays it from the start.
        sound.SetActive(false);
        sound.SetActive(true);
    }
}
