/*
 * Runs the main menu. It hides the remove-ads and unlock-all buttons once their prefs equal 1,
 * switches between panels, toggles the music and sound prefs with matching button sprites, and
 * endlessly cycles three sprites on the unlock-all image. Every button routes through btnEvents by
 * a string name. Depending on the name, it plays a click, logs analytics, opens a store page,
 * loads VehicleSelection or quits. "settings" shows panel 1, "exit" shows panel 2, and "cross" or
 * "home" return to panel 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public GameObject remove_ad_btn, unlock_all_btn;
    public GameObject[] panels;
    /// <summary>
    /// The on/off and pressed arrays are indexed by the music or sound pref, which this menu only
    /// sets to 0 or 1. unlock_all needs at least three sprites.
    /// </summary>
    public Sprite[] music_on_off, sound_on_off, music_on_off_pressed, sound_on_off_pressed, unlock_all;
    public Image music_image, sound_image;
    public Button music_btn, sound_btn;
    public Image unlock_all_btns;
    public AudioSource music_source, sound_source;
    public AudioClip button_clip;
    /// <summary>
    /// SpriteState is a struct, so a button only takes on a change after the edited copy is
    /// assigned back to its spriteState.
    /// </summary>
    public SpriteState sprite1, sprite2;
    void Awake()
    {
        // Checked in Awake so bought items are hidden before the first frame draws.
        if(PlayerPrefs.GetInt("RemoveAds")==1)
        {
            remove_ad_btn.SetActive(false);
        }
        if(PlayerPrefs.GetInt("UnlockAll")==1)
        {
            unlock_all_btn.SetActive(false);
        }
    }
    void Start()
    {
        // Replaces any inspector-assigned sound_source with this object's AudioSource.
        sound_source = gameObject.GetComponent<AudioSource>();
        StartCoroutine("unlockAllSprites");
        activatingPanels(0);
        musicSetting();
        soundSetting();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Opened", 0f);
    }

    
    void Update()
    {
        // Polled every frame so a purchase that finishes while the menu is open hides the button.
        if(PlayerPrefs.GetInt("RemoveAds")==1)
        {
            remove_ad_btn.SetActive(false);
        }
    }
    public void RestoreAll()
    {
       
    }
    public void btnEvents(string name)
    {
        sound_source.PlayOneShot(button_clip);
        if (name == "moreApps")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:MoreApps_BtnClick", 0f);
                                                         
            Application.OpenURL(ObveRia.Instance.MoreFunURL());
        }
        else if (name == "rateUs")
        {
            // The rated pref is stored before the store page opens.
            PlayerPrefs.SetInt("rated", 1);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:RateUs_BtnClick", 0f);

            Application.OpenURL(ObveRia.Instance.RateUsURL());
        }
        else if (name == "settings")
        {
            activatingPanels(1);
        }
        else if (name == "exit")
        {
            // Sets the cycle pref to 1 before showing panel 2.
            PlayerPrefs.SetInt("cycle", 1);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Exit_BtnClick", 0f);
            activatingPanels(2);
        }
        else if (name == "play")
        {      
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Closed", 0f);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Play_BtnClick", 0f);
            SceneManager.LoadScene("VehicleSelection");
        }
        else if (name == "quit")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GameQuit:Panel_Opened", 0f);
            Application.Quit();
        }
        else if (name == "cross")
        {
            activatingPanels(0);
        }
        else if (name == "1")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RandomIcon1: Pressed");
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.one");
        }
        else if (name == "2")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RandomIcon2: Pressed");
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.two");
        }
        else if (name == "3")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RandomIcon3: Pressed");
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.three");
        }
        else if(name == "home")
        {
            activatingPanels(0);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Opened", 0f);
        }
        else if (name == "sound")
        {
            // Flips between 0 and 1. Any stored non-zero value becomes 0.
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                PlayerPrefs.SetInt("sound", 1);
                soundSetting();
            }
            else
            {
                PlayerPrefs.SetInt("sound", 0);
                soundSetting();
            }
        }
        else if(name == "music")
        {
            if (PlayerPrefs.GetInt("music") == 0)
            {
                PlayerPrefs.SetInt("music", 1);
                musicSetting();
            }
            else
            {
                PlayerPrefs.SetInt("music", 0);
                musicSetting();
            }
        }
    }
    private void activatingPanels(int val)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == val)
            {
                panels[i].SetActive(true);
            }
            else
            {
                panels[i].SetActive(false);
            }
        }
    }
    private void musicSetting()
    {
        // The pref value indexes the sprite arrays directly, so a value beyond the array length
        // throws an index exception.
        music_image.sprite = music_on_off[PlayerPrefs.GetInt("music")];
        sprite1.pressedSprite = music_on_off_pressed[PlayerPrefs.GetInt("music")];
        if (PlayerPrefs.GetInt("music") == 0)
        {
            music_source.mute=false;
        }
        else
        {
            music_source.mute=true;
        }

        // Assigning the struct back is what updates the button's pressed sprite.
        music_btn.spriteState = sprite1;
    }
    private void soundSetting()
    {
        sound_image.sprite = sound_on_off[PlayerPrefs.GetInt("sound")];
        sprite2.pressedSprite = sound_on_off_pressed[PlayerPrefs.GetInt("sound")];
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sound_source.mute =false;
        }
        else
        {
            sound_source.mute=true;
        }
        sound_btn.spriteState = sprite2;
    }
    /// <summary>
    /// Shows each sprite for one second. After three seconds it starts a new copy of itself and
    /// this copy ends, which keeps the animation running for as long as this object is active.
    /// </summary>
    private IEnumerator unlockAllSprites()
    {
        unlock_all_btns.sprite = unlock_all[0];
        yield return new WaitForSeconds(1f);
        unlock_all_btns.sprite = unlock_all[1];
        yield return new WaitForSeconds(1f);
        unlock_all_btns.sprite = unlock_all[2];
        yield return new WaitForSeconds(1f);
        StartCoroutine("unlockAllSprites");
    }
}
