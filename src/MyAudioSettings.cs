/*
 * Keeps two sound switches as static ints read from PlayerPrefs when the class initializes,
 * defaulting to 1. Each toggle turns 1 into 0 and any other value into 1, saves it, and returns
 * it.
 */
using UnityEngine;

/// <summary>
/// Saved sound settings, 1 meaning on.
/// </summary>
public class MyAudioSettings
{
    public static int soundEffects = PlayerPrefs.GetInt("soundEffects", 1);
    public static int background = PlayerPrefs.GetInt("background", 1);

    public static int ToggleSaveSoundEffectsSettings()
    {
        soundEffects = soundEffects == 1 ? 0 : 1;
        PlayerPrefs.SetInt("soundEffects", soundEffects);
        return soundEffects;
    }

    public static int ToggleSaveBackgroundSoundSettings()
    {
        background = background == 1 ? 0 : 1;
        PlayerPrefs.SetInt("background", background);
        return background;
    }
}
