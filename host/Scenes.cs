/*
 * Registers one builder per build index with the engine: 0 is the splash, 1 is the menu, and 2
 * through 11 share one level builder. Each builder creates GameObjects through Obj and fills the
 * game components' public fields with them, as scene references would be. Engine.Load runs a
 * builder inside Engine.Make. Because of that, no behaviour wakes until the whole scene exists,
 * and every reference set here is already in place when Awake runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by build index: the objects that the game's components need, wired as a scene's
/// inspector would. No level content or art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = Splash;
        Engine.scenes[1] = Menu;
        // Ten level indices, 2 to 11, all use the same builder, which tells them apart only by the
        // index it receives.
        for (int i = 2; i <= 11; i++)
            Engine.scenes[i] = Level;
    }

    /// <summary>
    /// The parent is set before SetActive, so the active state counts within the hierarchy. Objects
    /// passed false start hidden, as the closed panels and dialogs do.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the added component rather than its object, so callers can assign its fields
    /// directly.
    /// </summary>
    static T Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static void Splash(int index)
    {
        var splash = Obj<SplashManager>("Splash");
        splash.loadingSlider = Obj<Slider>("LoadingSlider", splash.gameObject);
        var sound = Obj<PlaySound>("Sound");
        sound.click = Obj<AudioSource>("Click", sound.gameObject);
        sound.music = Obj<AudioSource>("Music", sound.gameObject);
    }

    static void Menu(int index)
    {
        var env = Obj<DontDestroy>("Env");
        env.JUNGLE = Obj("JUNGLE", env.gameObject, false);
        env.DESERT = Obj("DESERT", env.gameObject, false);

        var canvas = Obj("Canvas");
        canvas.AddComponent<GUIEvents>();
        var menu = canvas.AddComponent<MenuGUIManager>();
        menu.LiveView = Obj("LiveView", canvas);
        menu.HelpPannel = Obj("HelpPannel", canvas, false);
        menu.MapView = Obj("MapView", canvas, false);
        menu.SettingsPanel = Obj("SettingsPanel", canvas, false);
        menu.QuitPanel = Obj("QuitPanel", canvas, false);
        menu.Modepanle = Obj("Modepanle", canvas, false);
        menu.JnglPanl = Obj("JnglPanl", canvas, false);
        menu.dsrtPanl = Obj("dsrtPanl", canvas, false);
        // The four sound toggles are hidden children of the settings panel, so they stay inactive
        // even once the panel is shown, until set active themselves.
        menu.musicOn = Obj("musicOn", menu.SettingsPanel, false);
        menu.musicOff = Obj("musicOff", menu.SettingsPanel, false);
        menu.soundOn = Obj("soundOn", menu.SettingsPanel, false);
        menu.soundOff = Obj("soundOff", menu.SettingsPanel, false);
        menu.LevelLoader = Obj<Slider>("LevelLoader", canvas);

        var levels = canvas.AddComponent<GUIlevelManager>();
        var loading = Obj("LevelLoading", canvas, false);
        levels.levelSlider = Obj<Slider>("LevelSlider", loading);
        levels.Textbox = Obj("Textbox", loading);
        levels.txtStory = Obj<Text>("txtStory", levels.Textbox);
        levels.Skipbtn = Obj("Skipbtn", loading);
        levels.Jngllock = Locks(menu.JnglPanl);
        levels.DesertLocks = Locks(menu.dsrtPanl);
    }

    static GameObject[] Locks(GameObject panel)
    {
        // Range(1, 5) gives 1 to 5, so each panel gets hidden children named Lock1 to Lock5.
        return Enumerable.Range(1, 5).Select(i => Obj("Lock" + i, panel, false)).ToArray();
    }

    static void Level(int index)
    {
        var canvas = Obj("Canvas");
        canvas.AddComponent<GUIEvents>();
        var control = Obj<LevelControl>("LevelControl");
        // The status is set while building, so it already reads Playing when the level's
        // behaviours wake.
        control.gameStatus = GameStatus.Playing;
        control.playDialog = Obj("PlayDialog", canvas);
        control.pauseDialog = Obj("PauseDialog", canvas, false);
        control.clearDialog = Obj("ClearDialog", canvas, false);
        control.failedDialog = Obj("FailedDialog", canvas, false);
        control.Map = Obj("Map", canvas, false);
        control.Radar = Obj("Radar", canvas);
        control.levelLoadingObj = Obj("Loading", canvas, false);
        // This slider is reached only through the hierarchy under the loading object, not through
        // any field.
        Obj<Slider>("LoadingSlider", control.levelLoadingObj);

        var scores = Obj<GameScores>("Scores");
        scores.txtClearTime = Obj<Text>("ClearTime", control.clearDialog);
        scores.txtFailedTime = Obj<Text>("FailedTime", control.failedDialog);
        var radio = Obj("Radio", Obj("GHQ"));
        radio.AddComponent<AudioSource>();
        radio.AddComponent<GHQCommunication>();

        var player = Obj("Player");
        // The tag lets Program.Enter find the player, whose Collider it passes as the trigger
        // argument.
        player.tag = "Player";
        player.AddComponent<Collider>();
        var input = player.AddComponent<InputControl>();
        var walker = player.AddComponent<FPSRigidBodyWalker>();
        var stick = Obj<CNAbstractController>("Joystick", canvas);
        var joystick = stick.gameObject.AddComponent<JoystickControlsNew>();
        joystick.MovementJoystick = stick;
        joystick.inputControl = input;
        control.joystick = stick.gameObject;

        var weapons = Obj<PlayerWeapons>("gun", player);
        weapons.gameObject.tag = "gun";
        // The order is fixed: index 0 is the knife, 1 the grenade, 2 the rifle, 3 the pistol.
        weapons.weaponOrder = new[] { "knife", "grenade", "rifle", "pistol" }.Select(n => Obj(n, weapons.gameObject)).ToArray();
        foreach (GameObject weapon in weapons.weaponOrder)
        {
            var wb = weapon.AddComponent<WeaponBehavior>();
            // The pistol gets 12 rounds per load and the others 30. Ammo is three loads, so 36 for
            // the pistol and 90 for the rest.
            wb.bulletsLeft = wb.bulletsToReload = weapon.name == "pistol" ? 12 : 30;
            wb.ammo = 3 * wb.bulletsLeft;
        }

        GameObject play = control.playDialog;
        var hud = play.AddComponent<GUIUpdatePlayMode>();
        hud.btn_zoom = Obj<Button>("btn_zoom", play);
        hud.btn_reload = Obj<Button>("btn_reload", play);
        hud.btn_stand = Obj("btn_stand", play);
        hud.btn_crouch = Obj("btn_crouch", play);
        hud.btn_climb = Obj<Button>("btn_climb", play);
        hud.sldr_reload = Obj<Slider>("sldr_reload", play);
        hud.btn_taptopick = Obj("btn_taptopick", play);
        hud.GunsPanel = Obj("GunsPanel", play);
        hud.currentWeapon = Obj<Image>("currentWeapon", hud.GunsPanel);
        // There are only three sprites, without the knife. Their names are what Show prints for
        // the current weapon image.
        hud.Guns = new[] { "grenade", "rifle", "pistol" }.Select(n => new Sprite { name = n }).ToArray();
        hud.txt_ammo = Obj<Text>("txt_ammo", play);
        hud.playerWeapons = weapons;
        hud.fpsRigidBodyWalker = walker;

        var grenade = Obj("Grenade");
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<GrenadeCount>().grenadeCount = 100;
        grenade.AddComponent<ExplosiveObject>();
        // Removing the grenade from the object list makes it a template. Find does not see it,
        // frames do not update it, loads do not kill it, and Make's wake loop skips it.
        // Instantiate's clone re-enters the list.
        Engine.objects.Remove(grenade);
        var thrower = Obj<GrenadeThrow>("GrenadeThrow", player);
        thrower.grenadePref = grenade;
        thrower.grenadeText = Obj<Text>("txt_grenades", play);
        thrower.throwPos = Obj("ThrowPos", thrower.gameObject).transform;
        thrower.throwPos.position = new Vector3(0.3f, 1.5f, 0.5f);

        var mission = Obj<MissionCompletionHandler>("Mission");
        mission.transform.position = new Vector3(0, 0, 30);
        mission.gameObject.AddComponent<Collider>();
        // Maps the build index to a level number from 1 to 4. For example, index 2 gives 1, 5
        // gives 4, 6 gives 1 again, and 11 gives 2.
        mission.levelCounter = 1 + (index - 2) % 4;
        mission.Enemies = new[] { Enemy("Enemy1", 6, 10), Enemy("Enemy2", -8, 5) };
        mission.inst = mission.gameObject.AddComponent<Instruction>();
        // True only for level numbers 2 and 3, that is indices 3, 4, 7, 8 and 11.
        mission.trigger = mission.levelCounter == 2 || mission.levelCounter == 3;
    }

    static GameObject Enemy(string name, float x, float z)
    {
        var enemy = Obj(name);
        enemy.transform.position = new Vector3(x, 0, z);
        // An empty array, so the component has no target to look at.
        enemy.AddComponent<LookAtTarget>().target = new Transform[0];
        return enemy;
    }
}
