/*
 * Runs the mode selection screen. Modes 0 and 1 are always available. Mode 2 needs the ModeUnlock
 * pref or a rewarded video watched this session, which is recorded in the static modeNumber. On
 * the first visit it stores the current time under sysString. While ModeUnlock is 0, Update shows
 * a countdown from that time and sets ModeUnlock once four days have passed. Ads use slot 1 and
 * share PluginsInitialization.isRewarded with the other screens. "select" saves currentMode and
 * loads TrackSelection for mode 2 or LevelSelection otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour
{
    public GameObject[] panels;
    public GameObject lock_image;
    public GameObject buy_image;
    public Button[] mode_buttons;
    public int selected_mode;
    public AudioSource sound_source;
    public AudioSource music_source;
    public AudioClip button;
    public Text day_text;
    public Text time_text;
    bool check_time;
    System.DateTime currentDate;
    System.TimeSpan time_span;
    /// <summary>
    /// Hold the countdown parts computed in Update.
    /// </summary>
    int min, hours, sec, day;
    /// <summary>
    /// Static, so a video unlock survives scene loads but is never written to PlayerPrefs.
    /// </summary>
    public static int modeNumber;
    public GameObject rewardImage, modeRvPanel;
    private void OnEnable()
    {
        LockModeRVPanel(false);
        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.LoadRewarded(1);
        }
        // Attached to a static event and detached in OnDisable.
        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;
    }
    public void GiveReward()
    {
        if (!PluginsInitialization.isRewarded)
        {
            modeNumber = 1;
            rewardImage.SetActive(false);
            PluginsInitialization.isRewarded = true;
            LockModeRVPanel(false);
        }
        // Logged on every completion event, including ones the flag ignores.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:ModeSelection:VideoCompleted", 0f);
    }
    private void OnDisable()
    {
        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;
    }
    public void showRewardedVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.ShowRewardedVideo(1);
            // Clearing the shared flag lets the next GiveReward call grant mode 2.
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded(1);
        }
        
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:ModeSelection:VideoShow", 0f);
    }
    void Start()
    {
        saveEnergyRefillTime();
        check_time = false;
        activatingPanels(0);
        musicSetting();
        soundSetting();
        Time.timeScale = 1;
        // Keeps the reward badge hidden when a video unlock happened on an earlier visit.
        if (modeNumber == 1)
        {
            rewardImage.SetActive(false);
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:ModeSelection:ScreenOpen", 0f);
    }
    void Update()
    {
        // Checked every frame so an unlock set elsewhere hides the lock and buy images right away.
        if (PlayerPrefs.GetInt("ModeUnlock") == 1)
        {
            buy_image.SetActive(false);
            lock_image.SetActive(false);
        }
        if(PlayerPrefs.GetInt("ModeUnlock") == 0)
        {
            // time_span starts as zero, so the first frame takes the else branch and computes it.
            // Once Days reaches 4, the next frame unlocks, and check_time stops that write from
            // repeating.
            if (time_span.Days >= 4)
            {
                if (!check_time)
                {
                    check_time = true;
                    buy_image.SetActive(false);
                    lock_image.SetActive(false);
                    PlayerPrefs.SetInt("ModeUnlock", 1);
                }
            }
            else if (time_span.Days < 4)
            {
                time_span = calculateTimeDifference();
                // For 1 day 5:20:10 elapsed, this shows day 2 and "18:39:49". Parts are not
                // zero-padded, so a single-digit value appears as "18:5:9".
                day = 3 - time_span.Days;
                day_text.text = day.ToString();
                min = 60 - time_span.Minutes - 1;
                hours = 24 - time_span.Hours - 1;
                sec = 60 - time_span.Seconds - 1;
                time_text.text =hours.ToString()+":"+ min.ToString()+":"+sec.ToString();
            }
        }
    }
    public void LockModeRVPanel(bool shouldOpen)
    {
        modeRvPanel.SetActive(shouldOpen);
    }
    public void btnEvents(string name)
    {
        sound_source.PlayOneShot(button);
        if (name == "0")
        {
            selected_mode = 0; GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ModeSelection 0");
        }
        else if (name == "1")
        {
            selected_mode = 1; GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ModeSelection 1");
        }
        else if (name == "2")
        {
            // Either a video unlock this session or the saved ModeUnlock pref opens mode 2.
            // Otherwise the video offer panel appears.
            if(modeNumber == 1 || PlayerPrefs.GetInt("ModeUnlock") == 1)
            {
                selected_mode = 2; GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ModeSelection 2");
            }
            else
            {
                Debug.Log("Mode Number = "+modeNumber);
                LockModeRVPanel(true);
            }
        }
        else if (name == "ok")
        {
            activatingPanels(0);
        }
        else if (name == "return")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:ModeSelection:ScreenClose", 0f);
            SceneManager.LoadScene("VehicleSelection");
        }
        else if (name == "select")
        {
            PlayerPrefs.SetInt("currentMode", selected_mode);
            // Mode 2 skips level selection and goes straight to TrackSelection.
            if (selected_mode == 2)
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:ModeSelection:ScreenClose", 0f);
                SceneManager.LoadScene("TrackSelection");
            }
            else 
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:ModeSelection:ScreenClose", 0f);
                SceneManager.LoadScene("LevelSelection");
            }
        }
        else if (name == "cross")
        {
            activatingPanels(0);
        }
        // Runs after every button so only the chosen mode's button stays non-interactable.
        HighlightBtn();
    }
    private void HighlightBtn()
    {
        // mode_buttons is indexed by mode number.
        for (int i = 0; i < mode_buttons.Length; i++)
        {
            if (i != selected_mode)
            {
                mode_buttons[i].interactable = true;
            }
            else
            {
                mode_buttons[i].interactable = false;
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
        HighlightBtn();
    }

    private void musicSetting()
    {
        if(PlayerPrefs.GetInt("music")==0)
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
    private System.TimeSpan calculateTimeDifference()
    {

        // The start time is stored as a DateTime.ToBinary value in string form. With no key, a
        // zero TimeSpan is returned. A non-numeric string makes Convert.ToInt64 throw.
        if (PlayerPrefs.HasKey("sysString"))
        {
            currentDate = System.DateTime.Now;
            System.DateTime oldDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("sysString")));
            return currentDate.Subtract(oldDate);
        }
        return new System.TimeSpan();
    }
    public void saveEnergyRefillTime()
    {
        // Written only once and never reset, so the countdown always runs from the first visit.
        if (!PlayerPrefs.HasKey("sysString"))
        {
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
            print("Saving this date to prefs: " + System.DateTime.Now);
        }
    }
}
