using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the time the mission took on the clear and failed dialogs.
/// </summary>
public class GameScores : MonoBehaviour
{
    public static GameScores instance;
    public Text txtClearTime;
    public Text txtFailedTime;

    void Awake()
    {
        instance = this;
    }

    public void UpdateComplete()
    {
        txtClearTime.text = LevelControl.instance.GetTimeString(Time.timeSinceLevelLoad);
    }

    public void UpdateFailed()
    {
        txtFailedTime.text = LevelControl.instance.GetTimeString(Time.timeSinceLevelLoad);
    }
}
