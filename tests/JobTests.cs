/*
 * Drives the game through text commands for clicks, keys, waits and field sets, with one fact per
 * player-facing job, and checks the panels shown, the saved PlayerPrefs, the time scale, the
 * loaded scene and the console output. Each fact starts from the state the GameTest constructor
 * builds and reaches the menu or a level through Menu or Level. It then reads objects through Get,
 * Shown or the singletons' instance fields. Printed is called before a step to drop earlier
 * output, so the Contains checks that follow see only what that step logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Attached to GHQ in J9 so that a ShowInstruction call reaching that object leaves its id
    /// where the test can read it; the method is private, so only a call by name, as Unity messages
    /// make, can reach it.
    /// </summary>
    class InstructionReceiver : MonoBehaviour
    {
        /// <summary>
        /// -1 means no instruction arrived; J9 expects 7, the id it writes into the mission's
        /// inst.instructionID.
        /// </summary>
        public int shown = -1;

        void ShowInstruction(int id)
        {
            shown = id;
        }
    }

    /// <summary>
    /// No Menu call comes first, because the splash is what the constructor's Program.Start leaves
    /// active.
    /// </summary>
    [Fact]
    public void J1_SplashAsksForABannerAndLoadsTheMenuBehindItsSlider()
    {
        Slider slider = Get<SplashManager>().loadingSlider;
        // After 0.04 s the slider has already moved, so loading runs behind it while the splash is
        // still up.
        Run("wait 0.04");
        Assert.True(slider.value > 0);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        // By 0.24 s the menu scene is loaded and the splash is gone with its slider; a destroyed
        // Unity object compares as false, which Assert.False(slider) relies on.
        Assert.Null(Get<SplashManager>());
        Assert.False(slider);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Ads: banner requested", Printed());
    }

    [Fact]
    public void J2_MenuPanelsOpenAndGoBackHome()
    {
        Menu();
        MenuGUIManager menu = MenuGUIManager.instance;
        // Drops the splash's output so the interstitial check sees only what the start button
        // logged.
        Printed();
        Run("click GUIEvents MenuStartButton_Click");
        Assert.True(menu.Modepanle.activeSelf && !menu.LiveView.activeSelf);
        Assert.Contains("interstitial", Printed());
        Run("click MenuGUIManager modeback");
        Assert.True(menu.LiveView.activeSelf && !menu.Modepanle.activeSelf);
        Run("click GUIEvents MenuSettings_click");
        Assert.True(menu.SettingsPanel.activeSelf && !menu.LiveView.activeSelf);
        // Escape from a panel goes home; the second Escape further down is pressed at home and
        // opens the quit panel instead.
        Run("key Escape");
        Assert.True(menu.LiveView.activeSelf && !menu.SettingsPanel.activeSelf);
        Run("click MenuGUIManager OnHelpBtnClick");
        Assert.True(menu.HelpPannel.activeSelf && !menu.LiveView.activeSelf);
        Run("click MenuGUIManager OnHelpCloseBtnClick");
        Assert.True(menu.LiveView.activeSelf && !menu.HelpPannel.activeSelf);
        Printed();
        Run("key Escape");
        Assert.True(menu.QuitPanel.activeSelf && !menu.LiveView.activeSelf);
        // Opening the quit panel stops the click sound's music and logs a Heyzap line.
        Assert.False(PlaySound.Click.music.isPlaying);
        Assert.Contains("Heyzap", Printed());
        Run("click GUIEvents MenuQuitNo_click");
        Assert.True(menu.LiveView.activeSelf && !menu.QuitPanel.activeSelf);
        // The quit panel is reachable both by Escape and by OnQuitBtnClick; Yes is checked through
        // Engine.quit.
        Run("click MenuGUIManager OnQuitBtnClick");
        Assert.True(menu.QuitPanel.activeSelf);
        Run("click GUIEvents MenuQuitYes_click");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void J3_SoundAndMusicSettingsApplyAtOnceAndOpenTheNextMenu()
    {
        Menu();
        MenuGUIManager menu = MenuGUIManager.instance;
        // The trailing false is the toggle's new value; soundEffects is read with a default of 1,
        // so a missing key would fail the check for 0.
        Run("click GUIEvents MenuSettings_click", "click GUIEvents MenuSound_click false");
        Assert.True(menu.soundOff.activeSelf && !menu.soundOn.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("soundEffects", 1));
        Printed();
        Run("click GUIEvents MenuMusic_click false");
        // With music off, clicking logs no "Click: Play".
        Assert.DoesNotContain("Click: Play", Printed());
        Assert.False(PlaySound.Click.music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("background", 1));
        // Going into level 2 and back reloads the menu scene, so the new MenuGUIManager must
        // restore both off states from the saved prefs.
        Level(2);
        Run("click GUIEvents GotoMenu false", "wait 0.2");
        // Re-read because the old instance belonged to the unloaded menu scene.
        menu = MenuGUIManager.instance;
        Assert.True(menu.soundOff.activeSelf && menu.musicOff.activeSelf && !menu.musicOn.activeSelf);
        Run("click GUIEvents MenuMusic_click true");
        Assert.True(PlaySound.Click.music.isPlaying);
        Run("click GUIEvents MenuSound_click true");
        Printed();
        // Sound and music are both on again, so opening settings plays the click once more.
        Run("click GUIEvents MenuSettings_click");
        Assert.Contains("Click: Play", Printed());
    }

    [Fact]
    public void J4_ChosenEnvironmentIsSavedShownAndKeptIntoTheLevel()
    {
        Menu();
        MenuGUIManager menu = MenuGUIManager.instance;
        Run("click GUIEvents MenuStartButton_Click", "click MenuGUIManager myjundle");
        Assert.True(menu.JnglPanl.activeSelf && !menu.Modepanle.activeSelf);
        // Choosing jungle saves jungleEnv 1 and desertEnv 0; choosing desert flips both.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("jungleEnv"), PlayerPrefs.GetInt("desertEnv")));
        Assert.True(Shown("JUNGLE") && !Shown("DESERT"));
        Run("click MenuGUIManager LEVELBACK");
        Assert.True(menu.Modepanle.activeSelf && !menu.JnglPanl.activeSelf);
        Run("click MenuGUIManager mydesert");
        Assert.True(menu.dsrtPanl.activeSelf);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("jungleEnv"), PlayerPrefs.GetInt("desertEnv")));
        // Env is taken before scene 3 loads to show that the same object survives the load and
        // then shows the desert choice.
        GameObject env = GameObject.Find("Env");
        Run("click GUIlevelManager loadLevel 3", "wait 0.2");
        Assert.Equal(3, Application.loadedLevel);
        Assert.True(env && Shown("DESERT") && !Shown("JUNGLE"));
    }

    [Fact]
    public void J5_LevelSelectShowsLocksAndLoadsBehindTheSliderAndIndicator()
    {
        Menu();
        // With currentLevel 2, the first two of the five jungle levels are open, so the locks read
        // two hidden and three shown.
        PlayerPrefs.SetInt("currentLevel", 2);
        Run("click GUIEvents MenuStartButton_Click", "click MenuGUIManager myjundle");
        GUIlevelManager levels = GUIlevelManager.instance;
        Assert.Equal(new[] { false, false, true, true, true }, levels.Jngllock.Select(l => l.activeSelf));
        Printed();
        Run("click GUIlevelManager loadLevel 3");
        // loadLevel shows the slider's parent while the briefing box and skip button stay hidden.
        Assert.True(levels.levelSlider.transform.parent.gameObject.activeSelf);
        Assert.False(levels.Textbox.activeSelf || levels.Skipbtn.activeSelf);
        Run("wait 0.04");
        Assert.True(levels.levelSlider.value > 0);
        Run("wait 0.1");
        Assert.Equal(3, Application.loadedLevel);
        string printed = Printed();
        // Scene 3 is in by 0.14 s, and the loading indicator must be logged as started before it
        // is logged as stopped.
        int started = printed.IndexOf("indicator started");
        Assert.True(started >= 0 && started < printed.IndexOf("indicator stopped"));
    }

    [Fact]
    public void J6_PauseAndResumeByButtonOrEscape()
    {
        Level(2);
        LevelControl control = LevelControl.instance;
        Assert.Equal(GameStatus.Playing, control.gameStatus);
        // The four commands alternate: button pause, Escape resume, Escape pause, button resume.
        foreach (string command in new[] { "click GUIEvents Pause", "key Escape", "key Escape", "click GUIEvents Resume" })
        {
            // pausing is read from the dialog before each command, so one loop body checks both
            // directions: the play dialog and joystick match it, timeScale is 1 while playing and
            // 0 while paused, and music plays only while playing.
            bool pausing = !control.pauseDialog.activeSelf;
            Assert.True(control.playDialog.activeSelf == pausing && control.joystick.activeSelf == pausing);
            Assert.Equal(pausing ? 1 : 0, Time.timeScale);
            Assert.Equal(pausing, PlaySound.Click.music.isPlaying);
            Printed();
            Run(command);
            Assert.Equal(pausing, control.pauseDialog.activeSelf);
            // Unpausing leaves Resume, not Playing.
            Assert.Equal(pausing ? GameStatus.Pause : GameStatus.Resume, control.gameStatus);
            Assert.Contains(pausing ? "Radio: Pause" : "Radio: UnPause", Printed());
        }
        Run("click GUIEvents Pause");
        // This pause logs a Unity ad request.
        Assert.Contains("Ads: Unity ad requested", Printed());
    }

    [Fact]
    public void J7_MapLocksControlsWhileTimeRunsAndClosesByButtonTapOrEscape()
    {
        Level(2);
        LevelControl control = LevelControl.instance;
        // Each of the three ways to close the map is tried on a freshly opened map.
        foreach (string close in new[] { "click GUIEvents ShowMap false", "key Mouse0", "key Escape" })
        {
            Run("click GUIEvents ShowMap true");
            Assert.True(control.Map.activeSelf && InputControl.lockControls);
            Assert.False(control.playDialog.activeSelf || control.joystick.activeSelf || control.pauseDialog.activeSelf);
            // Unlike pause, the map keeps timeScale at 1.
            Assert.Equal(1, Time.timeScale);
            Run(close);
            // Closing clears all three of lockControls, isShowingMap and the map itself, reports
            // Resume and brings back the play dialog and joystick.
            Assert.False(control.Map.activeSelf || InputControl.lockControls || IndicatorDistance.isShowingMap);
            Assert.Equal(GameStatus.Resume, control.gameStatus);
            Assert.True(control.playDialog.activeSelf && control.joystick.activeSelf);
        }
        // A failure arrives while the map is open; the tap closes the map, and after 3.2 s the
        // failed dialog is up instead of the play dialog.
        Run("click GUIEvents ShowMap true", "click LevelControl GameStatusChange Failed", "key Mouse0", "wait 3.2");
        Assert.Equal(GameStatus.Failed, control.gameStatus);
        Assert.True(control.failedDialog.activeSelf && !control.playDialog.activeSelf);
    }

    [Fact]
    public void J8_RestartReloadsTheLevelAndGotoMenuOpensHome()
    {
        Level(2);
        LevelControl first = LevelControl.instance;
        Run("click GUIEvents Pause");
        Printed();
        Run("click GUIEvents Restart");
        // Restart from pause shows the old level's loading object and puts timeScale back to 1.
        Assert.True(first.levelLoadingObj.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("interstitial", Printed());
        Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        // The reload destroys the old LevelControl, and instance now points at a new one in
        // Playing.
        Assert.False(first);
        Assert.Equal(GameStatus.Playing, LevelControl.instance.gameStatus);
        // Env, taken here, must be gone once the menu loads, whereas J4 shows it surviving into a
        // level.
        GameObject env = GameObject.Find("Env");
        Run("click GUIEvents GotoMenu false", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(env);
        // GotoMenu with false lands on home rather than on the mode panel.
        Assert.True(MenuGUIManager.instance.LiveView.activeSelf && !MenuGUIManager.instance.Modepanle.activeSelf);
    }

    [Fact]
    public void J9_KillingEveryEnemyClearsTheMissionAndSavesProgress()
    {
        Level(2);
        LevelControl control = LevelControl.instance;
        // The receiver and the instruction id are set before any enemy dies, so the id the mission
        // passes on can be checked.
        var receiver = GameObject.Find("GHQ").AddComponent<InstructionReceiver>();
        Get<MissionCompletionHandler>().inst.instructionID = 7;
        // With one of two enemies dead at about 2.5 s, the level is still Playing.
        Run("wait 2", "destroy Enemy1", "wait 0.5");
        Assert.Equal(GameStatus.Playing, control.gameStatus);
        Run("destroy Enemy2");
        // Clear may come a few frames after the last death, so the test waits in 0.02 s steps
        // instead of a fixed time.
        while (control.gameStatus != GameStatus.Clear)
            Run("wait 0.02");
        Assert.Equal(7, receiver.shown);
        // About 2.5 s of play shows as 00:02, because GetTimeString drops the fraction of a
        // second.
        Assert.Equal("00:02", GameScores.instance.txtClearTime.text);
        // Clearing scene 2 saves currentLevel as 1 at the moment of Clear.
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Printed();
        // The clear dialog is held back: hidden at 3 s and shown by 3.2 s, when it freezes time
        // and logs an interstitial; the saved level is not advanced a second time.
        Run("wait 3");
        Assert.False(control.clearDialog.activeSelf);
        Run("wait 0.2");
        Assert.True(control.clearDialog.activeSelf && !control.playDialog.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("interstitial", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
    }

    [Fact]
    public void J10_FailedShowsItsDialogLaterWithTheMissionTime()
    {
        Level(2);
        LevelControl control = LevelControl.instance;
        // One second of play gives 00:01 as the failed time.
        Run("wait 1");
        Printed();
        // The failed dialog waits as long as the clear one does, hidden at 3 s and up by 3.2 s,
        // and it freezes time and requests a Unity ad.
        Run("click LevelControl GameStatusChange Failed", "wait 3");
        Assert.Equal("00:01", GameScores.instance.txtFailedTime.text);
        Assert.False(control.failedDialog.activeSelf);
        Run("wait 0.2");
        Assert.True(control.failedDialog.activeSelf && !control.playDialog.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Ads: Unity ad requested", Printed());
    }

    [Fact]
    public void J11_HudFollowsTheWeaponStanceClimbAndPickUp()
    {
        Level(2);
        GUIUpdatePlayMode hud = Get<GUIUpdatePlayMode>();
        // Weapon 0 hides the guns panel and the stand, climb and tap-to-pick buttons, and leaves
        // the ammo text empty; each 0.5 s wait gives the HUD time to update.
        Run("set PlayerWeapons currentWeapon 0", "wait 0.5");
        Assert.False(hud.GunsPanel.activeSelf || hud.btn_stand.activeSelf || hud.btn_climb.gameObject.activeSelf || hud.btn_taptopick.activeSelf);
        Assert.True(hud.btn_crouch.activeSelf);
        Assert.Equal("", hud.txt_ammo.text);
        // Weapon 1 shows the grenade sprite with no ammo text, and zoom and reload are disabled.
        Run("set PlayerWeapons currentWeapon 1", "wait 0.5");
        Assert.True(hud.GunsPanel.activeSelf);
        Assert.Equal("", hud.txt_ammo.text);
        Assert.False(hud.btn_zoom.interactable || hud.btn_reload.interactable);
        Assert.Equal("grenade", hud.currentWeapon.sprite.name);
        Run("click GUIEvents Pause", "click GUIEvents Resume");
        // The pistol at index 3 of weaponOrder is given six bullets, which reads as 6/36 with the
        // reload slider at 0.5.
        hud.playerWeapons.weaponOrder[3].GetComponent<WeaponBehavior>().bulletsLeft = 6;
        // Crouched, climbable and pickable together swap crouch for stand and show both climb and
        // tap-to-pick.
        Run("set PlayerWeapons currentWeapon 3", "set FPSRigidBodyWalker crouched true", "set CameraClimber canClimb true",
            "set InputControl isPickable true", "wait 0.5");
        Assert.Equal("6/36", hud.txt_ammo.text);
        Assert.Equal(0.5f, hud.sldr_reload.value);
        Assert.Equal("pistol", hud.currentWeapon.sprite.name);
        Assert.True(hud.btn_zoom.interactable && hud.btn_reload.interactable);
        Assert.True(hud.btn_stand.activeSelf && !hud.btn_crouch.activeSelf);
        Assert.True(hud.btn_climb.gameObject.activeSelf && hud.btn_taptopick.activeSelf);
        Run("click GUIEvents ClimbNow");
        Assert.True(CameraClimber.climbNow);
        // Restart clears the static climb flags, so the reloaded level does not start climbing.
        Run("click GUIEvents Restart", "wait 0.2");
        Assert.False(CameraClimber.climbNow || CameraClimber.canClimb);
    }

    [Fact]
    public void J12_AGrenadeIsHeldThenThrownAndExplodesThreeSecondsLater()
    {
        Level(2);
        GrenadeThrow thrower = Get<GrenadeThrow>();
        // Level 2 starts with two grenades.
        Assert.Equal("2", thrower.grenadeText.text);
        Run("click GrenadeThrow createGrenade");
        GameObject grenade = GameObject.Find("Grenade(Clone)");
        Rigidbody body = grenade.GetComponent<Rigidbody>();
        Assert.Equal("1", thrower.grenadeText.text);
        Assert.Equal(thrower.throwPos.position, grenade.transform.position);
        // 126 is every position and rotation freeze flag together, which holds the grenade at
        // throwPos until it is thrown.
        Assert.Equal((RigidbodyConstraints)126, body.constraints);
        Run("click GrenadeThrow throwGrenade");
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        // The throw lifts all freezes and gives a forward speed of 6, checked to three decimals.
        Assert.Equal(6, body.velocity.z, 3);
        // The grenade is still there at 2.9 s and gone by 3.1 s, so the fuse runs three seconds
        // from the throw.
        Run("wait 2.9");
        Assert.True(grenade);
        Run("wait 0.2");
        Assert.False(grenade);
    }

    [Fact]
    public void J13_JoystickMovesThePlayerWithXNegated()
    {
        Level(2);
        Run("set CNAbstractController horizontal 0.5", "set CNAbstractController vertical 0.25");
        // In level 2 horizontal is negated and vertical kept, so 0.5 and 0.25 become -0.5 and
        // 0.25.
        Assert.Equal((-0.5f, 0.25f), (InputControl.instance.moveX, InputControl.instance.moveY));
    }

    [Fact]
    public void J14_EnemiesTurnTheirBackToThePlayer()
    {
        Level(2);
        Transform enemy = GameObject.Find("Enemy1").transform, player = GameObject.Find("Player").transform;
        // Two player positions, the second one raised, check the facing after one frame each.
        foreach (Vector3 place in new[] { new Vector3(0, 0, 0), new Vector3(20, 3, 40) })
        {
            player.position = place;
            Run("wait 0.02");
            // The player's height is dropped before taking the direction, so the enemy must turn
            // only about the vertical axis, with its back's y at 0.
            Vector3 back = -enemy.forward, toPlayer = (new Vector3(place.x, 0, place.z) - enemy.position).normalized;
            Assert.Equal(toPlayer.x, back.x, 3);
            Assert.Equal(0, back.y, 3);
            Assert.Equal(toPlayer.z, back.z, 3);
        }
    }

    [Fact]
    public void J15_LinksOpenTheirPages()
    {
        Menu();
        Printed();
        // Each tuple gives the GUIEvents method, a fragment expected in the store URL, and whether
        // an interstitial comes with it; only More_Click and Rate show one.
        foreach (var (method, page, ad) in new[] { ("More_Click", "dev?id=", true), ("Rate", "app.main", true),
            ("tryAlso", "app.second", false), ("tryalsothis", "app.third", false) })
        {
            Run("click GUIEvents " + method);
            string printed = Printed();
            Assert.Contains("OpenURL: https://play.google.com/store/apps/", printed);
            Assert.Contains(page, printed);
            Assert.Equal(ad, printed.Contains("interstitial"));
        }
        Run("click GUIEvents GameUrl https://example.com/page");
        // GameUrl hands its argument to OpenURL unchanged and logs nothing else, which the trimmed
        // exact match checks.
        Assert.Equal("Application.OpenURL: https://example.com/page", Printed().Trim());
    }
}
