/*
 * Builds the level selection screen for the current mode. It applies the music and sound mute
 * prefs and shows panel 0. It marks each level as unlocked, next or locked, shows earned reward
 * icons and scrolls the content to the block holding the highest unlocked level. Progress is read
 * from mode1Level or mode2Level depending on currentMode. Tapping a level stores it in the static
 * selected_level, and "select" saves that index as currentLevel and loads TrackSelection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Child 0 of each level is turned on for locked levels. Child 1 is turned on only for the next
    /// level to unlock.
    /// </summary>
    public GameObject[] levels;
    public GameObject[] panels;
    /// <summary>
    /// Each entry's children are picked by the stored reward value minus one.
    /// </summary>
    public GameObject[] rewards;
    public GameObject content;
    /// <summary>
    /// Static, so the choice stays after this scene unloads. It starts at 0.
    /// </summary>
    public static int selected_level;
    int level;
    public AudioSource sound_source;
    public AudioSource music_source;
    public AudioClip button;
    void Start()
    {
        musicSetting();
        soundSetting();
        activatingPanel(0);
        levelSettings();
        // Modes other than 0 and 1 leave level at 0, so no scroll position is applied.
        if(PlayerPrefs.GetInt("currentMode")==0)
        {
            level = PlayerPrefs.GetInt("mode1Level");
        }
        if(PlayerPrefs.GetInt("currentMode") == 1)
        {
            level = PlayerPrefs.GetInt("mode2Level");
        }
        currentLevelScreen(level);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Screen_Open", 0f);
    }
    private void OnDisable()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Screen_Closed", 0f);
    }
    private void currentLevelScreen(int level)
    {
        // Three fixed offset pairs cover levels 1–3, 4–7 and 8–9. For example, level 5 sets
        // offsetMax.x to 494 and offsetMin.x to -998. Level 0 or anything above 9 leaves the
        // content where it is.
        if(level>0 && level<=3)
        {
            content.GetComponent<RectTransform>().offsetMax= new Vector2(1476f, 156.1f);
            content.GetComponent<RectTransform>().offsetMin= new Vector2(-16f, -156.1f);
        }
        else if (level > 3 && level <= 7)
        {
            content.GetComponent<RectTransform>().offsetMax=new Vector2(494f, 156.1f);
            content.GetComponent<RectTransform>().offsetMin=new Vector2(-998f, -156.1f);
        }
        else if (level >7 && level <= 9)
        {
            content.GetComponent<RectTransform>().offsetMax=new Vector2(0f, 156.1f);
            content.GetComponent<RectTransform>().offsetMin= new Vector2(-1494f, -156.1f);
        }
    }
    void levelSettings()
    {
        if (PlayerPrefs.GetInt("currentMode") == 0)
        {
            levelLockingUnlocking("mode1Level");
        }
        if(PlayerPrefs.GetInt("currentMode") == 1)
        {
            levelLockingUnlocking("mode2Level");
        }

    }
    void levelLockingUnlocking(string name)
    {
        int level = PlayerPrefs.GetInt(name);
        // A stored level above 9 skips all setup, so every level keeps its scene state.
        if(level <= 9)
        {
            // Unlocks indices 0 through level inclusive, so levels needs more than level entries.
            for (int i = 0; i <= level; i++)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(false);
                levels[i].transform.GetChild(1).gameObject.SetActive(false);
                
                // The key joins the mode key and the index, such as "mode1Level2". A value n above
                // 0 turns on reward child n-1.
                if (PlayerPrefs.GetInt(name + i.ToString())>0)
                {
                    rewards[i].transform.GetChild(PlayerPrefs.GetInt(name + i.ToString())-1).gameObject.SetActive(true);
                }
            }
            for (int i = level + 1; i < levels.Length; i++)
            {
                levels[i].transform.GetChild(0).gameObject.SetActive(true);
                levels[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            // At level 9 there is no next level, so neither the marker nor the button selection is
            // set. At level 2, index 3 gets the next marker and the button at index 2 is selected.
            if (level + 1 <= 9)
            {
                levels[level + 1].transform.GetChild(0).gameObject.SetActive(false);
                levels[level + 1].transform.GetChild(1).gameObject.SetActive(true);
                levels[level].GetComponent<Button>().Select();
            }
        }
    }
    public void selectedLevel(int val)
    {
        sound_source.PlayOneShot(button);
        // val is used directly as an index into levels.
        selected_level = val; 
        levels[selected_level].GetComponent<Button>().Select();
    }
    public void levelLocked()
    {
        sound_source.PlayOneShot(button);
        // Panel 1 opens when a locked level is tapped. The "ok" button returns to panel 0.
        activatingPanel(1);
    }
    public void btnEvent(string name)
    {
        sound_source.PlayOneShot(button);
        if (name == "ok")
        {
            activatingPanel(0);
        }
        else if (name == "select")
        {
            // Saved as the zero-based level index for later scenes.
            PlayerPrefs.SetInt("currentLevel", selected_level);

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_" + selected_level + "_BtnClick", 0f);

            SceneManager.LoadScene("TrackSelection");
        }
        else if (name == "exit")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Back_BtnClick", 0f);
            SceneManager.LoadScene("ModeSelection");
        }
    }
    private void activatingPanel(int val)
    {
        // Exactly one panel, the one at index val, stays active. An out-of-range val hides them
        // all.
        for(int i=0; i<panels.Length; i++)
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
        // A pref of 0 means unmuted and any other value mutes.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            music_source.mute = false;
        }
        else
        {
            music_source.mute = true;
        }
        
    }
    private void soundSetting()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sound_source.mute = false;
        }
        else
        {
            sound_source.mute = true;
        }
    }
}
