/*
 * Pins down the rules the job tests depend on: which GameStatus changes are dropped, how the saved
 * jungle and desert levels advance, which scenes remove Env or keep the joystick's sign, how times
 * are formatted, and how the menu, briefing, grenades and mission triggers behave at their edges.
 * Facts drive the game with the same Run commands and sometimes set fields or PlayerPrefs directly
 * to reach a case quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// A second Pause is a repeat and logs no ad. While locked is set, Resume is dropped and time
    /// stays frozen. Once Restart starts loading, the later Failed and Resume are ignored, leaving
    /// defaultStatus with neither dialog shown.
    /// </summary>
    [Fact]
    public void GameStatusChangeIgnoresARepeatAnyChangeOnceLoadingAndEverythingWhileLocked()
    {
        Level(2);
        LevelControl control = LevelControl.instance;
        Run("click GUIEvents Pause");
        Printed();
        Run("click GUIEvents Pause");
        Assert.DoesNotContain("ad requested", Printed());
        control.locked = true;
        Run("click GUIEvents Resume");
        Assert.Equal(GameStatus.Pause, control.gameStatus);
        Assert.Equal(0, Time.timeScale);
        control.locked = false;
        Run("click GUIEvents Restart", "click LevelControl GameStatusChange Failed", "click GUIEvents Resume");
        Assert.Equal(GameStatus.defaultStatus, control.gameStatus);
        Assert.False(control.failedDialog.activeSelf || control.playDialog.activeSelf);
    }

    /// <summary>
    /// Scene 5 pairs with saved level 4: a saved 4 stays 4 and a saved 3 becomes 4. desrtCurntlvl
    /// is written only after desertEnv is chosen, and it then becomes 1 while currentLevel keeps 4.
    /// </summary>
    [Fact]
    public void ClearAdvancesTheSavedLevelOnlyForASceneAtOrPastItAndForTheChosenEnvironment()
    {
        Level(5);
        MissionCompletionHandler mission = Get<MissionCompletionHandler>();
        PlayerPrefs.SetInt("currentLevel", 4);
        mission.MissionComplete();
        Assert.Equal(4, PlayerPrefs.GetInt("currentLevel"));
        PlayerPrefs.SetInt("currentLevel", 3);
        mission.MissionComplete();
        Assert.Equal(4, PlayerPrefs.GetInt("currentLevel"));
        Assert.False(PlayerPrefs.HasKey("desrtCurntlvl"));
        PlayerPrefs.SetInt("jungleEnv", 0);
        PlayerPrefs.SetInt("desertEnv", 1);
        mission.MissionComplete();
        Assert.Equal((4, 1), (PlayerPrefs.GetInt("currentLevel"), PlayerPrefs.GetInt("desrtCurntlvl")));
    }

    [Fact]
    public void EnvIsRemovedOnlyWhenScene5_6_8Or11Loads()
    {
        for (int index = 2; index <= 11; index++)
        {
            // Restarted on each pass so every scene loads from a fresh run; Env is missing only
            // after scenes 5, 6, 8 and 11.
            Program.Start();
            Level(index);
            Assert.Equal(index, Application.loadedLevel);
            Assert.Equal(index == 5 || index == 6 || index == 8 || index == 11, !GameObject.Find("Env"));
        }
    }

    [Fact]
    public void JoystickKeepsItsSignInScenes5_6_8And11AndWritesNothingWhileLocked()
    {
        // In scene 5 an input of 0.5 stays 0.5. While lockControls is set neither axis is written,
        // so moveX keeps 0.5 and moveY keeps 0.
        Level(5);
        InputControl input = InputControl.instance;
        Run("set CNAbstractController horizontal 0.5");
        Assert.Equal(0.5f, input.moveX);
        InputControl.lockControls = true;
        Run("set CNAbstractController horizontal -1", "set CNAbstractController vertical 1");
        Assert.Equal((0.5f, 0f), (input.moveX, input.moveY));
    }

    [Fact]
    public void GetTimeStringGivesMinutesAndSeconds()
    {
        // A bare LevelControl with no level loaded; 125.7 s is 2 min 5.7 s, shown as 02:05 with
        // the fraction dropped and both parts padded to two digits.
        LevelControl control = new GameObject("LevelControl").AddComponent<LevelControl>();
        Assert.Equal("00:00", control.GetTimeString(0));
        Assert.Equal("02:05", control.GetTimeString(125.7f));
    }

    [Fact]
    public void MenuBackButtonReturnsHomeFromEachPanel()
    {
        Menu();
        MenuGUIManager menu = MenuGUIManager.instance;
        foreach (GameObject panel in new[] { menu.MapView, menu.SettingsPanel, menu.HelpPannel, menu.QuitPanel })
        {
            // Each panel is opened by hand with home hidden, so only MenuBackButton_Click can
            // bring home back.
            menu.LiveView.SetActive(false);
            panel.SetActive(true);
            Run("click GUIEvents MenuBackButton_Click");
            Assert.True(menu.LiveView.activeSelf && !panel.activeSelf);
        }
    }

    [Fact]
    public void LocksFollowTheChosenEnvironmentsSavedCount()
    {
        Menu();
        // desrtCurntlvl 3 opens three of the five desert levels, and none of the jungle locks is
        // shown in desert mode.
        PlayerPrefs.SetInt("desrtCurntlvl", 3);
        Run("click GUIEvents MenuStartButton_Click", "click MenuGUIManager mydesert");
        GUIlevelManager levels = GUIlevelManager.instance;
        Assert.Equal(new[] { false, false, false, true, true }, levels.DesertLocks.Select(l => l.activeSelf));
        Assert.DoesNotContain(levels.Jngllock, l => l.activeSelf);
    }

    [Fact]
    public void TheBriefingIsTypedLetterByLetterUntilSkipped()
    {
        Menu();
        Run("click GUIEvents MenuStartButton_Click", "click MenuGUIManager myjundle", "click GUIlevelManager loadLevel 2", "wait 0.5");
        GUIlevelManager levels = GUIlevelManager.instance;
        string typed = levels.txtStory.text;
        // After 0.5 s only four to nine letters are typed, and they form a prefix of the full
        // text; one second later the scene is still the menu.
        Assert.True(typed.Length > 3 && typed.Length < 10 && levels.text.StartsWith(typed));
        Assert.True(levels.Textbox.activeSelf && levels.Skipbtn.activeSelf);
        Run("wait 1");
        Assert.Equal(1, Application.loadedLevel);
        // Skipping fills in the whole text within 0.06 s, and scene 2 is loaded 0.1 s later.
        Run("click GUIlevelManager OnSkipBriefing", "wait 0.06");
        Assert.Equal(levels.text, levels.txtStory.text);
        Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void GotoMenuWithLevelOpensTheModePanelOnceAndDeletesTheKey()
    {
        Level(2);
        // GotoMenu with true saves MenuWindow as Level; the next menu opens the mode panel and
        // deletes the key.
        Run("click GUIEvents GotoMenu true");
        Assert.Equal("Level", PlayerPrefs.GetString("MenuWindow"));
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(MenuGUIManager.instance.Modepanle.activeSelf && !MenuGUIManager.instance.LiveView.activeSelf);
        Assert.False(PlayerPrefs.HasKey("MenuWindow"));
    }

    [Fact]
    public void NothingIsThrownWithNoGrenadeLeft()
    {
        Level(2);
        // Three create calls with two grenades make only two, and the throw at a count of 0 moves
        // neither of them.
        Run("click GrenadeThrow createGrenade", "click GrenadeThrow createGrenade", "click GrenadeThrow createGrenade",
            "click GrenadeThrow throwGrenade");
        Assert.Equal("0", Get<GrenadeThrow>().grenadeText.text);
        GameObject[] grenades = Engine.objects.Where(g => g.name == "Grenade(Clone)").ToArray();
        Assert.Equal(2, grenades.Length);
        Assert.All(grenades, g => Assert.Equal(new Vector3(), g.GetComponent<Rigidbody>().velocity));
    }

    [Fact]
    public void OnlyTriggerMissionsCompleteWhenThePlayerEntersThem()
    {
        Level(2);
        // Entering scene 2's Mission does not clear the level.
        Run("enter Mission", "wait 0.2");
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
        Program.Start();
        // In scene 3, killing both enemies does not clear the level, but entering its Mission
        // does.
        Level(3);
        Run("destroy Enemy1", "destroy Enemy2", "wait 0.5");
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
        Run("enter Mission");
        Assert.Equal(GameStatus.Clear, LevelControl.instance.gameStatus);
    }
}
