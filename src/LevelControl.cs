/*
 * Drives a level scene's game state. GameStatusChange is the single entry for moving between
 * playing, paused, map, restart, failed and cleared states. Each accepted change starts or pauses
 * music, shows the matching dialog through ChangeDialogStatus (which also freezes or restores
 * Time.timeScale and picks an ad), and records progress in UpdatePrefs. Update feeds it from the
 * Escape key and the map view, and other scripts reach it through the static instance. Once
 * LevelLoader starts an async scene load, the level field blocks every further change and drives
 * the loading slider until the new scene replaces this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{
    public GameObject levelLoadingObj;

    public GameObject Radar;
    public GameObject Map;
    
    /// <summary>
    /// Time scale to restore when unpausing. Start seeds it, and it is refreshed only when a pause
    /// starts from a running clock.
    /// </summary>
    private float savedTimeScale;


    /// <summary>
    /// Null until LevelLoader starts a load. Once set, GameStatusChange ignores every request.
    /// </summary>
    AsyncOperation level;
    /// <summary>
    /// Awake sets this, so other scripts reach the most recently awakened LevelControl.
    /// </summary>
    public static LevelControl instance;


    public bool locked;
    private bool showAds = true;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        savedTimeScale = Time.timeScale;
        // The inspector status is bumped by one and then requested again. The request then differs
        // from the current value, passes GameStatusChange's same-status check, and is applied. For
        // example, a scene set to Playing ends up Playing with its dialog, joystick and music
        // applied.
        GameStatus previousGameStatus = gameStatus;
        gameStatus += 1;
        GameStatusChange(previousGameStatus);
        showAds = true;
    }
    
    public GameStatus gameStatus;
    public GameObject playDialog;
    public GameObject joystick;
    public GameObject pauseDialog;
    public GameObject clearDialog;
    public GameObject failedDialog;
    

    // Update is called once per frame
    void Update()
    {
        if (gameStatus == GameStatus.Playing || gameStatus == GameStatus.Resume || gameStatus == GameStatus.Pause)
        {
            // Escape toggles the pause dialog only from Playing, Resume or Pause, so the map,
            // cleared and failed states ignore it.
            if (!pauseDialog.activeInHierarchy && (Input.GetKeyDown(KeyCode.Escape)))
            {
                GameStatusChange(GameStatus.Pause);
            }
            else if (pauseDialog.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
            {
                GameStatusChange(GameStatus.Resume);
            }
        }

        // While the map is shown, a click or Escape anywhere closes it.
        if (IndicatorDistance.isShowingMap)
        {
            if ((Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape)))
            {
                IndicatorDistance.isShowingMap = false;
                MapButton_Click(false);
            }
        }
        if (level != null)
        {
            levelLoadingObj.GetComponentInChildren<Slider>().value = level.progress;
        }
    }
    /// <summary>
    /// Formats seconds as mm:ss. For example, 125.7 gives minutes 2 and seconds Floor(5.7) = 5, so
    /// "02:05". Zero or negative input gives "00:00", and 6000 or more shows three minute digits.
    /// </summary>
    public string GetTimeString(float levelTimer)
    {
        string time = "";
        if (levelTimer > 0)
        {
            float minutes = Mathf.Floor(levelTimer / 60);
            float seconds = Mathf.Floor(levelTimer % 60);
            time = time + (minutes < 10 ? "0" : "") + minutes + ":" + (seconds < 10 ? "0" : "") + seconds;
        }
        else
        {
            time = "00:00";
        }
        return time;
    }

    /// <summary>
    /// Opening the map switches to defaultStatus and locks input through InputControl.
    /// defaultStatus hides every dialog and the joystick but leaves Time.timeScale unchanged.
    /// </summary>
    public void MapButton_Click(bool show)
    {
        if (show)
        {
            Map.SetActive(true);
            InputControl.lockControls = true;
            GameStatusChange(GameStatus.defaultStatus);

        }
        else
        {
            Map.SetActive(false);
            InputControl.lockControls = false;
            // A level that failed or cleared behind the map keeps that status and its dialog.
            if (gameStatus == GameStatus.defaultStatus)
                GameStatusChange(GameStatus.Resume);
        }
    }


    /// <summary>
    /// MenuGUIManager.Start reads MenuWindow once, and "Level" reopens the mode panel.
    /// </summary>
    public void MenuButton_Click(bool showLevels)
    {
        // Dialogs are hidden before the load. LevelLoader makes the same request again, and the
        // same-status check drops it.
        GameStatusChange(GameStatus.defaultStatus);
        if (showLevels)
        {
            PlayerPrefs.SetString("MenuWindow", "Level");
        }
        else
        {
            PlayerPrefs.SetString("MenuWindow", "Home");
        }

        // GameObject.Find returns one match, so only the first active object named Env is
        // destroyed.
        GameObject env = GameObject.Find("Env");
        if (env)
            Destroy(env);
        
        LevelLoader(1);
    }

    public void GameStatusChange(GameStatus gs)
    {
        // A request is dropped when it matches the current status, after a scene load has begun,
        // or while locked. No dialog, music or prefs update then runs.
        if (gs == gameStatus || level != null || locked)
            return;
        switch (gs)
        {

            case GameStatus.defaultStatus:
                gameStatus = GameStatus.defaultStatus;
                PlaySound.BgMusicCheck();
                ChangeDialogStatus();
                break;
            case GameStatus.Resume:
                gameStatus = GameStatus.Resume;
                PlaySound.BgMusicCheck();
                ChangeDialogStatus();
                break;
            case GameStatus.Playing:
                gameStatus = GameStatus.Playing;
                PlaySound.BgMusicCheck();
                ChangeDialogStatus();
                break;
            case GameStatus.Pause:
                gameStatus = GameStatus.Pause;
                PlaySound.PauseBgMusic();
                ChangeDialogStatus();
                break;
            case GameStatus.Restart:
                gameStatus = GameStatus.Restart;
                PlaySound.PauseBgMusic();
                // LevelLoader's own request for defaultStatus runs before level is set. So when
                // ChangeDialogStatus runs below, gameStatus already reads defaultStatus, and the
                // restart ends with all dialogs hidden.
                LevelLoader(Application.loadedLevel);
                ChangeDialogStatus();
                break;
            case GameStatus.Failed:
                gameStatus = GameStatus.Failed;
                PlaySound.PauseBgMusic();
                // Failed and Clear update scores at once, but the dialog, the time stop and the ad
                // come 3.1 seconds later through Invoke. Play keeps running during that delay.
                GameScores.instance.UpdateFailed();
                Invoke("ChangeDialogStatus", 3.1f);
                break;
            case GameStatus.Clear:
                gameStatus = GameStatus.Clear;
                PlaySound.PauseBgMusic();

                GameScores.instance.UpdateComplete();
                Invoke("ChangeDialogStatus", 3.1f);
                break;

            default:
                print("Nothing Changed in GameStatus");
                break;
        }
        UpdatePrefs();

    }


    void UpdateScoreOnGUI()
    {

        switch (gameStatus)
        {
            case GameStatus.Clear:

                break;
            case GameStatus.Failed:
                break;
            default:
                print("Nothing Changed in scores");
                break;
        }
    }

    /// <summary>
    /// Raises the unlocked level for whichever environment flags the menu set. For example, with
    /// currentLevel 3, clearing scene index 5 gives 5 - 2 = 3 &gt;= 3 and stores 4, while scene
    /// index 4 gives 2 and leaves it unchanged. Jungle and desert are checked separately.
    /// </summary>
    void UpdatePrefs()
    {

        switch (gameStatus)
        {
            case GameStatus.Clear:

                if (PlayerPrefs.GetInt("jungleEnv") == 1)
                {
                    if (Application.loadedLevel - 2>= PlayerPrefs.GetInt("currentLevel"))
                        PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel") + 1);
                }
                if (PlayerPrefs.GetInt("desertEnv") == 1)
                {
                    if (Application.loadedLevel - 2 >= PlayerPrefs.GetInt("desrtCurntlvl"))
                        PlayerPrefs.SetInt("desrtCurntlvl", PlayerPrefs.GetInt("desrtCurntlvl") + 1);
                }
                break;
            case GameStatus.Failed:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Time.timeScale is global, so a scale below 1 is reset here. Otherwise a pause or slowdown
    /// would carry into the loaded scene.
    /// </summary>
    private void LevelLoader(int levelIndex)
    {
        GameStatusChange(GameStatus.defaultStatus);
        levelLoadingObj.SetActive(true);
        level = Application.LoadLevelAsync(levelIndex);

        if (Time.timeScale < 1)
            Time.timeScale = 1.0f;
    }
    /// <summary>
    /// Inserts a new Camera Parent object at the rig's current pose, between the rig and its former
    /// parent. It then enables the rig's Animator and the motion blur on its first child. The rig's
    /// local transform is now measured from that pose, so the animation plays from where the camera
    /// stood.
    /// </summary>
    void PlayerIsDead()
    {
        GameObject cam = Camera.main.transform.parent.gameObject;

        GameObject cameraParent = new GameObject("Camera Parent");

        Transform rigParent = cam.transform.parent;
        cam.transform.parent = null;

        cameraParent.transform.position = cam.transform.position;
        cameraParent.transform.rotation = cam.transform.rotation;
        cameraParent.transform.parent = rigParent;

        cam.transform.parent = cameraParent.transform;
        cam.GetComponent<Animator>().enabled = true;
        cam.transform.GetChild(0).gameObject.GetComponent<MotionBlur>().enabled = true;
    }

    /// <summary>
    /// Runs at the end of every ChangeDialogStatus, so each ad appears together with its pause,
    /// fail or clear dialog.
    /// </summary>
    void UpdateAdsStatus()
    {
        switch (gameStatus)
        {

            case GameStatus.Playing:
                break;
            case GameStatus.defaultStatus:
                break;
            case GameStatus.Resume:
                break;
            case GameStatus.Clear:
                AdsManager.Instance.ShowInterstitail();
                break;
            case GameStatus.Failed:
                AdsManager.Instance.showUnity();
                break;
            case GameStatus.Pause:
                AdsManager.Instance.showUnity();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows at most one dialog for the current status, with the joystick only alongside the play
    /// dialog. Pause, Clear and Failed stop time, and Playing and Resume restore it. defaultStatus
    /// and Restart hide everything without touching the time scale.
    /// </summary>
    void ChangeDialogStatus()
    {
        switch (gameStatus)
        {
            case GameStatus.defaultStatus: // Start
                clearDialog.SetActive(false);
                playDialog.SetActive(false);
                joystick.SetActive(false);
                pauseDialog.SetActive(false);
                failedDialog.SetActive(false);
                break;
            case GameStatus.Playing: // Playing On Button Click
                playDialog.SetActive(true);
                joystick.SetActive(true);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                PauseTimeScaleToggle(false);
                break;
            case GameStatus.Pause:
                pauseDialog.SetActive(true);
                joystick.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                playDialog.SetActive(false);
                PauseTimeScaleToggle(true);
                break;
            case GameStatus.Resume:
                playDialog.SetActive(true);
                joystick.SetActive(true);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                PauseTimeScaleToggle(false);
                break;
            case GameStatus.Restart:
                pauseDialog.SetActive(false);
                joystick.SetActive(false);
                clearDialog.SetActive(false);
                failedDialog.SetActive(false);
                playDialog.SetActive(false);
                break;
            case GameStatus.Clear:
                clearDialog.SetActive(true);
                joystick.SetActive(false);
                pauseDialog.SetActive(false);
                failedDialog.SetActive(false);
                playDialog.SetActive(false);
                PauseTimeScaleToggle(true);
                break;
            case GameStatus.Failed:
                failedDialog.SetActive(true);
                joystick.SetActive(false);
                pauseDialog.SetActive(false);
                clearDialog.SetActive(false);
                playDialog.SetActive(false);
                PauseTimeScaleToggle(true);
                break;
            default:
                print("Nothing Changed in Dialog");
                break;
        }
        UpdateAdsStatus();
    }
    /// <summary>
    /// Also pauses or resumes GHQCommunication. A pause from a running clock saves the scale and
    /// sets it to 0, and any other call restores savedTimeScale. For example, at scale 1 a pause
    /// saves 1 and sets 0, and the later unpause sets 1 again.
    /// </summary>
    void PauseTimeScaleToggle(bool pause)
    {
        GHQCommunication.instance.PauseGHQ(pause);
        if (Time.timeScale > 0 && pause)
        {
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = savedTimeScale;
        }

    }

}
