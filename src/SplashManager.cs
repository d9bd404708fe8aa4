/*
 * Shows a banner ad and loads the next scene in build order in the background, showing its
 * progress on a slider until the load completes.
 */
using UnityEngine;
using System.Collections;
// use for UnityEngine Ui sliding
using UnityEngine.UI;

public class SplashManager : MonoBehaviour  {

    public Slider loadingSlider;
    
    AsyncOperation loading;
    
    void Start() {
        AdsManager.Instance.showBanner();
        // Kept across the scene change so Update can keep polling the load and then destroy this
        // object.
        DontDestroyOnLoad(gameObject);
        StartCoroutine("LoadNextLevel");
    }
    
    void Update() 
    {
        if (loading != null) 
        {
            loadingSlider.value = loading.progress;
            
            if (loading.isDone) {
                Time.timeScale = 1;
                DestroyImmediate(gameObject);
            }
        }
    }
    
    IEnumerator LoadNextLevel() 
    {
        
        loading = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return new WaitForSeconds(0.01f);
    }
}
