/*
 * Refreshes the play-mode HUD every half second from the player's weapon and movement state. Start
 * fills in any unassigned references, finding the weapon holder by the "gun" tag and the walker on
 * InputControl's object. It then clears the static climb flags and starts the UpdateGUI loop. Each
 * pass shows the climb and tap-to-pick buttons from static flags, sets the ammo text, reload
 * slider and weapon sprite, and toggles the stand, crouch, zoom and reload buttons. OnEnable and
 * OnDisable use two flags to restart the loop after the object is re-enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIUpdatePlayMode : MonoBehaviour {


    public Button btn_zoom;
    public Button btn_reload;
    public GameObject btn_stand;
    public GameObject btn_crouch;
    public Button btn_climb;
    public Slider sldr_reload;
    public GameObject btn_taptopick;
    public GameObject GunsPanel;
    public Sprite[] Guns;
    public Image currentWeapon;
    public Text txt_ammo;

    
    
    public PlayerWeapons playerWeapons;
    public FPSRigidBodyWalker fpsRigidBodyWalker;
    
    /// <summary>
    /// isRunning tracks whether the loop is active. isStarted stays false until Start runs, so the
    /// first OnEnable does not start a second loop.
    /// </summary>
    private bool isRunning;
    private bool isStarted;

    void Start()
    {
        // This stops the spinner that GUIlevelManager.Load starts while the scene loads.
        Handheld.StopActivityIndicator();



        if (!playerWeapons)
        {
            playerWeapons = GameObject.FindGameObjectWithTag("gun").GetComponent<PlayerWeapons>();
        }

        if (!fpsRigidBodyWalker)
        {
            fpsRigidBodyWalker = InputControl.instance.gameObject.GetComponent<FPSRigidBodyWalker>();
        }

        //Auto climb
        CameraClimber.canClimb = false;
        // Static fields survive scene loads, so both flags are cleared to drop any values left
        // from an earlier level.
        CameraClimber.climbNow = false;

        //Update GUI
        isStarted = true;
        StartCoroutine("UpdateGUI");
    }

    IEnumerator UpdateGUI()
    {
        isRunning = true;

        while(true)
        {
            //Climb button
            btn_climb.gameObject.SetActive(CameraClimber.canClimb);

            btn_taptopick.SetActive(InputControl.isPickable);

            //Update weapon info
            WeaponBehavior wb = playerWeapons.weaponOrder[playerWeapons.currentWeapon].GetComponent<WeaponBehavior>();
            // Slot 0 has no ammo, so the else branch hides the gun panel and fills the slider.
            if (playerWeapons.currentWeapon > 0)//0-knife
            {
                if (playerWeapons.currentWeapon != 1)//1-grenade
                    txt_ammo.text = wb.bulletsLeft + "/" + wb.ammo; 
                else
                    txt_ammo.text = string.Empty;

                GunsPanel.SetActive(true);
                // The float cast avoids integer division; with 15 of 30 bullets the value is 0.5,
                // whereas integer division would give 0.
                sldr_reload.value = (float)wb.bulletsLeft / wb.bulletsToReload;
                // Sprites are offset by one because slot 0 has none, so weapon 2 shows Guns[1].
                currentWeapon.sprite = Guns[playerWeapons.currentWeapon - 1];
            }
            else
            {
                GunsPanel.SetActive(false);
                sldr_reload.value = 1;
                txt_ammo.text = string.Empty;
            }

            // Exactly one of the stand and crouch buttons is active at any time.
            btn_stand.SetActive(fpsRigidBodyWalker.crouched);
            btn_crouch.SetActive(!fpsRigidBodyWalker.crouched);

            btn_zoom.interactable = !(playerWeapons.currentWeapon == 1);//1 Grenade
            btn_reload.interactable = !(playerWeapons.currentWeapon == 1);//1-grenade

            // The HUD can lag actual state by up to half a second.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Unity stops coroutines when the object is disabled, so OnDisable clears the flag and
    /// re-enabling starts the loop again. The first OnEnable comes before Start, which starts it.
    /// </summary>
    void OnEnable()
    {
        if (isStarted && !isRunning)
        {
            StartCoroutine("UpdateGUI");
        }
    }

    void OnDisable()
    {
        isRunning = false;
    }



}
