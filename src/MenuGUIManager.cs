/*
 * Runs the main menu, switching panels by hand with SetActive. The mode panel's jungle and desert
 * buttons write the environment flags that LevelControl.UpdatePrefs reads, and the audio buttons
 * update MyAudioSettings. Start applies the stored audio icons and the one-shot MenuWindow key.
 * Escape in Update acts as the quit or back button, depending on which panel is open.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuGUIManager : MonoBehaviour
{
    public static MenuGUIManager instance;
    public GameObject LiveView;
    public GameObject HelpPannel;
    public GameObject MapView;
    public GameObject SettingsPanel;
    public GameObject QuitPanel;
    public GameObject Modepanle;
    public GameObject dsrtPanl;
    public GameObject JnglPanl;
    
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;

    /// <summary>
    /// While non-null, Escape is ignored and the slider follows this load's progress.
    /// </summary>
    AsyncOperation Level;
    public Slider LevelLoader;


    void Start()
    {
        instance = this;
        // Icons follow the stored settings, where 1 shows the "on" icon.
        bool check = (MyAudioSettings.soundEffects == 1);
        soundOff.SetActive(!check);
        soundOn.SetActive(check);
        check = (MyAudioSettings.background == 1);
        musicOff.SetActive(!check);
        musicOn.SetActive(check);
        // The key is deleted after it is read, so only the first menu load after leaving a level
        // can open the mode panel. Any value other than Level only clears the key.
        if (PlayerPrefs.HasKey("MenuWindow"))
        {
            if (PlayerPrefs.GetString("MenuWindow") == "Level")
            {
                MenuStartButton_Click();
            }
            PlayerPrefs.DeleteKey("MenuWindow");
        }
        HelpPannel.SetActive(false);
        SettingsPanel.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Level == null)
        {
            // The help, mode and level panels are not checked, so Escape does nothing while one of
            // them is open.
            if (LiveView.activeInHierarchy)
                MenuQuitButton_Click();
            else if (MapView.activeInHierarchy || SettingsPanel.activeInHierarchy || QuitPanel.activeInHierarchy)
            {
                //// This Is For When User Hit Back Button
                MenuBackButton_Click();
            }
        }
        if (Level != null)
            LevelLoader.value = Level.progress;
    }

    /// <summary>
    /// Hides the home view and shows the mode panel. Start also calls this when returning from a
    /// level with "Level".
    /// </summary>
    public void MenuStartButton_Click()
    {
        LiveView.SetActive(false);
        Modepanle.SetActive(true);
        AdsManager.Instance.ShowInterstitail();
    }
    
    public void modeback()
    {
        LiveView.SetActive(true);
        Modepanle.SetActive(false);
    }
    public void LEVELBACK()
    {
        JnglPanl.SetActive(false);
        dsrtPanl.SetActive(false);
        Modepanle.SetActive(true);
    }
    /// <summary>
    /// Sets the jungle flag and clears the desert flag, so UpdatePrefs advances only the jungle
    /// progress key.
    /// </summary>
    public void myjundle()
    {
        Modepanle.SetActive(false);
        JnglPanl.SetActive(true);
        PlayerPrefs.SetInt("jungleEnv", 1);
        PlayerPrefs.SetInt("desertEnv", 0);
        AdsManager.Instance.ShowInterstitail();
    }
    public void mydesert()
    {
        Modepanle.SetActive(false);
        dsrtPanl.SetActive(true);
        PlayerPrefs.SetInt("desertEnv", 1);
        PlayerPrefs.SetInt("jungleEnv", 0);
        AdsManager.Instance.ShowInterstitail();
    }
    
    /// <summary>
    /// Returns to the home view from whichever of map, settings, help or quit is open, checked in
    /// that order. With none open, only the music check runs.
    /// </summary>
    public void MenuBackButton_Click()
	{
        
        

        PlaySound.BgMusicCheck();
         if (MapView.activeInHierarchy)
		{
			LiveView.SetActive(true);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
		}
		else if (SettingsPanel.activeInHierarchy)
		{
			LiveView.SetActive(true);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
		}
		else if (HelpPannel.activeInHierarchy)
		{
			LiveView.SetActive(true);
			HelpPannel.SetActive(false);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
		}
		else if (QuitPanel.activeInHierarchy)
		{
			LiveView.SetActive(true);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
		}  
	}

    public void MenuQuitButton_Click()
    {
        PlaySound.PauseBgMusic();
        QuitPanel.SetActive(true);
        LiveView.SetActive(false);
        MapView.SetActive(false);
        SettingsPanel.SetActive(false);
        AdsManager.Instance.showHeyzap();
    }

    public void MenuSettingsButton_Click()
    {
        SettingsPanel.SetActive(true);
        QuitPanel.SetActive(false);
        LiveView.SetActive(false);
        MapView.SetActive(false);
        AdsManager.Instance.ShowInterstitail();
    }

    public void MenuSound_click(bool status)
    {
        soundOff.SetActive(!status);
        soundOn.SetActive(status);
        if (status == true)
        {
            
            // The wanted state is written inverted before the toggle call, and the call's return
            // becomes the stored value.
            MyAudioSettings.soundEffects = 0;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
        }
        else
        {
            
            MyAudioSettings.soundEffects = 1;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
        }
        print(status + "" + MyAudioSettings.soundEffects);
    }
    public void MenuMusic_click(bool status)
    {
        musicOff.SetActive(!status);
        musicOn.SetActive(status);
		if (status == true)
		{
			MyAudioSettings.background = 0;
			MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
		}
		else
		{
			MyAudioSettings.background = 1;
			MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
		}
        print(status + "" + MyAudioSettings.background);
        
        PlaySound.BgMusicCheck();
    }

    /// <summary>
    /// Branches the same way as the Escape handling in Update, for an on-screen button.
    /// </summary>
    public void OnQuitBtnClick()
    {
		if (LiveView.activeInHierarchy)
		{
			MenuQuitButton_Click();
			print("Exit Show heyzapp ______________");
		}
		else if (MapView.activeInHierarchy || SettingsPanel.activeInHierarchy || QuitPanel.activeInHierarchy)
		{
			MenuBackButton_Click();
		} 

    }
    public void OnHelpBtnClick()
    {
		// Help opens only from the home view, but the interstitial is requested on every click.
		if (LiveView.activeInHierarchy)
		{
			HelpPannel.SetActive(true);
			QuitPanel.SetActive(false);
			LiveView.SetActive(false);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
		}
        AdsManager.Instance.ShowInterstitail();
    }
    public void OnHelpCloseBtnClick()
    {
        HelpPannel.SetActive(false);
        QuitPanel.SetActive(false);
        LiveView.SetActive(true);
        MapView.SetActive(false);
        SettingsPanel.SetActive(false);
    }
}
