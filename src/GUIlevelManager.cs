/*
 * Drives the level-select and loading screen. Each frame, Update turns on lock overlays from the
 * progress saved in PlayerPrefs for each environment and mirrors async load progress on a slider.
 * loadLevel calls loadSelectedLevel, which starts TypeText. For scene index 2, TypeText types the
 * briefing letter by letter with a skip shortcut; otherwise it hides the text box and skip button.
 * It then starts the async scene load and Load, which shows the Android activity indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class GUIlevelManager : MonoBehaviour
{
    public GameObject Textbox;
    public GameObject Skipbtn;
    public GameObject[] Jngllock;
    public GameObject[] DesertLocks;
    public static GUIlevelManager instance;
    [HideInInspector]
    int unlockedLevels;
    
    AsyncOperation level;

    public Slider levelSlider;

    float TextWaitTime;
    bool skipBriefing;
    bool skipbriefing2;
    public string text;

    public Text txtStory;
    void Start()
    {   
        
		skipBriefing = false;
        skipbriefing2 = false;
        // instance is assigned in Start, so any script reading it before this Start runs sees it
        // unset.
        instance = this;
        TextWaitTime = 0.075f;
        text = "Commander, Listen Carefully \n Yesterday there was an enemy attack and they captured our base.Kill all the enemies and reach to the blue point where we can communicate with you to get back to our base. There are different tasks in different areas.\n Good Luck. ";
       }

    void Update()
    {
		if (PlayerPrefs.GetInt ("jungleEnv") == 1)
		{
			unlockedLevels = PlayerPrefs.GetInt ("currentLevel");
		
			// With currentLevel 3 and 10 locks, overlays 3 through 9 are activated and 0 through 2
			// are left as the scene set them.
			for (int i = unlockedLevels; i < Jngllock.Length; i++) 
			{
				Jngllock[i].SetActive(true);
			}
		}

        if (PlayerPrefs.GetInt("desertEnv") == 1)
        {
            unlockedLevels = PlayerPrefs.GetInt("desrtCurntlvl");

            for (int i = unlockedLevels; i < DesertLocks.Length; i++)
            {
                DesertLocks[i].SetActive(true);
            }
        }

        // level stays null until TypeText begins the scene load.
        if (level  != null)
        {
            levelSlider.value = level.progress;
        }
    }

    public void loadLevel(int lvl)
    {
        loadSelectedLevel(lvl);

        // The progress panel appears at once, but its slider only moves after any briefing
        // finishes.
        levelSlider.transform.parent.gameObject.SetActive(true);

        
    }


	int levelOffset = -1;

	
  

  
  
    public AsyncOperation loadSelectedLevel(int selectedLevelIndex)
    {
        StartCoroutine(TypeText(selectedLevelIndex));
        // This always returns null; the load itself happens in the coroutine.
        return null;
    }



    IEnumerator TypeText(int selectedLevelIndex)
    {
         if(selectedLevelIndex == 2)
        {
            foreach (char letter in text)
            {
                Debug.Log("in Text LOading");
                txtStory.text += letter;

                // The check runs after a letter is appended; skipping fills in the whole briefing
                // and ends the loop.
                if (skipBriefing == true)
                {
                    txtStory.text = text;
                    break;
                }
                yield return new WaitForSeconds(TextWaitTime);
            }
        }
         else
            {
            Debug.Log("inelse");
            Textbox.SetActive(false);
            Skipbtn.SetActive(false);
            }
        

          
            
        
        // Loading starts only after the briefing has finished or been skipped.
        level = Application.LoadLevelAsync(selectedLevelIndex);
        
        StartCoroutine(Load());

    }
    public void OnSkipBriefing()
    {
        skipBriefing = true;
        TextWaitTime = 0f;
    }

    IEnumerator Load()
    {
        
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0f);
    }

}
