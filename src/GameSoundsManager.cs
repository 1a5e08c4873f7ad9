using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's sounds. Each is an object made once from its prefab in Resources/Sounds (an audio
/// source that plays when enabled), kept across scenes, and enabled again to play. Nothing plays
/// while the sound setting is off or when the prefab is missing.
/// </summary>
public static class GameSoundsManager
{
    private const string SoundsFolder = "Sounds/";
    private static readonly Dictionary<string, GameObject> Sounds = new Dictionary<string, GameObject>();

    public static void PlayAddPopcornEffect()
    {
        Play("AddPopcorn");
    }

    public static void PlayCandiesDroppedEffect()
    {
        Play("CandiesDropped");
    }

    public static void PlayCollectFruitEffect()
    {
        Play("CollectFruit");
    }

    public static void PlayCrossBlowEffect()
    {
        Play("CrossBlow");
    }

    public static void PlayCrossTwistBlowEffect()
    {
        Play("CrossTwistBlow");
    }

    public static void PlayDoubleCrossBlowEffect()
    {
        Play("DoubleCrossBlow");
    }

    public static void PlayDoubleTwistBlowEffect()
    {
        Play("DoubleTwistBlow");
    }

    public static void PlayHammerChangerEffect()
    {
        Play("HammerChanger");
    }

    public static void PlayHammerDestroyerEffect()
    {
        Play("HammerDestroyer");
    }

    public static void PlayManipulatorEffect()
    {
        Play("Manipulator");
    }

    public static void PlayMixFieldEffect()
    {
        Play("MixField");
    }

    public static void PlayMixerEffect()
    {
        Play("Mixer");
    }

    public static void PlayRaindbowEffect()
    {
        Play("Rainbow");
    }

    public static void PlayRegularMatchEffect()
    {
        Play("RegularMatch");
    }

    public static void PlaySpecailCandyCollectedEffect()
    {
        Play("SpecialCandyCollected");
    }

    public static void PlayTwistBlowEffect()
    {
        Play("TwistBlow");
    }

    public static void PlayWrightUserActionEffect()
    {
        Play("RightUserAction");
    }

    public static void PlayWrongUserActionEffect()
    {
        Play("WrongUserAction");
    }

    public static void PlayTimerOutSound()
    {
        Play("TimerOut");
    }

    public static void StopTimerOutSound()
    {
        GameObject sound;
        if (Sounds.TryGetValue("TimerOut", out sound) && sound != null)
        {
            sound.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the sound of that name.
    /// </summary>
    public static void Play(string name)
    {
        if (!GameplaySettings.IsSoundOn)
        {
            return;
        }
        GameObject sound;
        if (!Sounds.TryGetValue(name, out sound) || sound == null)
        {
            var prefab = Resources.Load(SoundsFolder + name);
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
