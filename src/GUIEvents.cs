/*
 * Routes UI button callbacks to the game's singletons. Most handlers play the shared click sound
 * and then forward to LevelControl for in-game actions (pause, resume, restart, menu, map) or to
 * MenuGUIManager for the menu scene. Restart, More and Rate show an interstitial before the click
 * sound. The link handlers open store pages through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEvents : MonoBehaviour
{

	void Start ()
	{
	
	}

	public void Pause ()
	{

		PlaySound.Click.PlayButtonSound ();
		LevelControl.instance.GameStatusChange (GameStatus.Pause);
	}

	public void Resume ()
	{
		PlaySound.Click.PlayButtonSound ();
		LevelControl.instance.GameStatusChange (GameStatus.Resume);
	}

	public void Restart ()
	{
		AdsManager.Instance.ShowInterstitail ();
		PlaySound.Click.PlayButtonSound ();
		LevelControl.instance.GameStatusChange (GameStatus.Restart);
	}

	public void GotoMenu (bool showLevels)
	{
		PlaySound.Click.PlayButtonSound ();
		LevelControl.instance.MenuButton_Click (showLevels);

	}

	public void ShowMap (bool show)
	{
		PlaySound.Click.PlayButtonSound ();
		// The static map flag is set before LevelControl handles the click, so it already holds
		// the new value during that call.
		IndicatorDistance.isShowingMap = show;
		LevelControl.instance.MapButton_Click (show);
	}

	public void ClimbNow ()
	{
		// This only raises the static flag and plays no sound; GUIUpdatePlayMode.Start resets it
		// to false.
		CameraClimber.climbNow = true;    
	}


	public void More_Click ()
	{
		AdsManager.Instance.ShowInterstitail ();
		PlaySound.Click.PlayButtonSound ();
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}

	public void Rate ()
	{
		AdsManager.Instance.ShowInterstitail ();
		PlaySound.Click.PlayButtonSound ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app.main");
	}

	public void tryAlso ()
	{
		PlaySound.Click.PlayButtonSound ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app.second");
	}
	public void tryalsothis ()
	{
		PlaySound.Click.PlayButtonSound ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app.third");
	}

	public void GameUrl (string _url)
	{
		// This opens whatever string it receives and plays no click sound.
		Application.OpenURL (_url);
	}



	#region Menu Scene
	public void MenuStartButton_Click ()
	{
		// No click sound is played here.
		MenuGUIManager.instance.MenuStartButton_Click ();
	}

	public void MenuBackButton_Click ()
	{
		PlaySound.Click.PlayButtonSound ();
		MenuGUIManager.instance.MenuBackButton_Click ();
	}

	public void MapPlay_click ()
	{
		// This only plays the click sound.
		PlaySound.Click.PlayButtonSound ();
	}

	public void MenuQuitYes_click ()
	{
		PlaySound.Click.PlayButtonSound ();
		Application.Quit ();
	}

	public void MenuQuitNo_click ()
	{
		PlaySound.Click.PlayButtonSound ();
		// Declining to quit uses the same handler as the back button.
		MenuGUIManager.instance.MenuBackButton_Click ();
	}

	public void MenuSettings_click ()
	{
		PlaySound.Click.PlayButtonSound ();
		MenuGUIManager.instance.MenuSettingsButton_Click ();
	}

	public void MenuSound_click (bool status)
	{
		PlaySound.Click.PlayButtonSound ();
		MenuGUIManager.instance.MenuSound_click (status);
	}

	public void MenuMusic_click (bool status)
	{
		PlaySound.Click.PlayButtonSound ();
		MenuGUIManager.instance.MenuMusic_click (status);
	}

	#endregion

}
