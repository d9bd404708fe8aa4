/*
 * Keeps one object alive across scene loads, shows the jungle or desert environment each frame
 * from saved preferences, and destroys itself when certain scenes load.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	public static DontDestroy instance;
    public GameObject JUNGLE, DESERT;

    void Awake()
    {
		DontDestroyOnLoad(this.gameObject);
		instance = this;
    }

    void Start()
    {
    }
    void Update()
    {
        // The jungle flag is checked first, so it wins if both are 1; if neither is 1, both
        // objects keep their current state.
        if (PlayerPrefs.GetInt("jungleEnv") == 1)
        {
            JUNGLE.SetActive(true);
            DESERT.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("desertEnv") == 1)
        {
            JUNGLE.SetActive(false);
            DESERT.SetActive(true);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == 5 || level == 6 || level == 8 || level == 11)
        {
            DestroyImmediate(this.gameObject);
        }
    }
	
}
