using UnityEngine;

/// <summary>
/// The GHQ radio, on a child of the level's GHQ object.
/// </summary>
public class GHQCommunication : MonoBehaviour
{
    public static GHQCommunication instance;
    AudioSource radio;

    void Awake()
    {
        instance = this;
        radio = GetComponent<AudioSource>();
    }

    public void PauseGHQ(bool pause)
    {
        if (pause)
            radio.Pause();
        else
            radio.UnPause();
    }
}
