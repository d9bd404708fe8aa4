using UnityEngine;

/// <summary>
/// Button clicks and background music, on the splash scene's sound object, kept across loads.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public static PlaySound Click;
    public AudioSource click;
    public AudioSource music;

    void Awake()
    {
        Click = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        BgMusicCheck();
    }

    public void PlayButtonSound()
    {
        if (MyAudioSettings.soundEffects == 1)
            click.Play();
    }

    public static void BgMusicCheck()
    {
        if (MyAudioSettings.background != 1)
            Click.music.Pause();
        else if (!Click.music.isPlaying)
            Click.music.Play();
    }

    public static void PauseBgMusic()
    {
        Click.music.Pause();
    }
}
