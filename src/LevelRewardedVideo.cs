/*
 * Shows a rewarded video that unlocks the next level in the current mode, then saves the raised
 * level count and reloads the level selection scene. OnEnable requests an ad for slot 2 and
 * subscribes to ObveRia's static ad events, and OnDisable removes those handlers. showVideo clears
 * the shared PluginsInitialization.isRewarded flag. GiveReward grants the unlock only while that
 * flag is false, then sets it, so a completion event grants at most one unlock per cleared flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelRewardedVideo : MonoBehaviour
{
    /// <summary>
    /// video_not_available is shown when an ad fails to display and is hidden again by btnEvent.
    /// </summary>
    public GameObject video_not_available,levelRvPanel;
    public Text levelRvPanelText;
    bool is_available;
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static LevelRewardedVideo instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        LockLevelRVPanel(false);
    }
    public void onRewardedVideoLoad()
    {
        is_available = true;
    }
    public void onRewardedVideoComplete()
    {
        // Mode 0 raises mode1Level and mode 1 raises mode2Level. Any other mode changes neither
        // key but still logs the event and reloads the scene.
        if(PlayerPrefs.GetInt("currentMode") == 0)
        {
            PlayerPrefs.SetInt("mode1Level", PlayerPrefs.GetInt("mode1Level") + 1);
        }
        if (PlayerPrefs.GetInt("currentMode") == 1)
        {
            PlayerPrefs.SetInt("mode2Level", PlayerPrefs.GetInt("mode2Level") + 1);
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:Level_Unlock_Selection_Screen:VideoCompleted", 0f);
        // Reloading makes LevelSelection.Start read the raised value and unlock the next level.
        SceneManager.LoadScene("LevelSelection");
    }
    public void onRewardedVideoFail()
    {
        is_available = false;
    }
    public void onRewardedVideoFailToShow()
    {
        video_not_available.SetActive(true);
    }
    public void showVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.ShowRewardedVideo(2);
            // Clearing the shared flag lets the next GiveReward call grant the unlock. The
            // following load request prepares another slot 2 ad.
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded(2);
        }
        // Logged even when the plugins are not initialized and no ad was requested.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:Level_Unlock_Selection_Screen:VideoShown", 0f);
    }
    public void btnEvent()
    {
        video_not_available.SetActive(false);
    }
    private void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.LoadRewarded(2);
        }
        
        // These handlers are attached to static events, so they must be detached in OnDisable or
        // the events keep calling this disabled object.
        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;
        ObveRia.onRewardedVideoAdLoadedEvent += onRewardedVideoLoad;
        ObveRia.onRewardedVideoAdFailedEvent += onRewardedVideoFail;
        ObveRia.onRewardedVideoAdFailedToShowEvent += onRewardedVideoFailToShow;

    }
    public void LockLevelRVPanel(bool shouldOpen)
    {
        if (shouldOpen)
        {
            // The stored value is the highest unlocked index, because LevelSelection unlocks
            // indices 0 to level. Adding 1 gives the next locked index and adding 1 more makes it
            // a 1-based number, so mode1Level 3 reads "LEVEL 5". Modes other than 0 and 1 show 0.
            int nextLevel = 0;
            if (PlayerPrefs.GetInt("currentMode") == 0)
                nextLevel = PlayerPrefs.GetInt("mode1Level") + 2;
            else if (PlayerPrefs.GetInt("currentMode") == 1)
                nextLevel = PlayerPrefs.GetInt("mode2Level") + 2;

            levelRvPanelText.text = "WATCH A SHORT VIDEO AD TO UNLOCK LEVEL " + nextLevel;
        }
        
        levelRvPanel.SetActive(shouldOpen);
    }
    public void GiveReward()
    {
        // The flag stops a repeated completion event from raising the level twice.
        if (!PluginsInitialization.isRewarded)
        {
            onRewardedVideoComplete();
            PluginsInitialization.isRewarded = true;
        }
    }
    private void OnDisable()
    {
        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;
        ObveRia.onRewardedVideoAdLoadedEvent -= onRewardedVideoLoad;
        ObveRia.onRewardedVideoAdFailedEvent -= onRewardedVideoFail;
        ObveRia.onRewardedVideoAdFailedToShowEvent -= onRewardedVideoFailToShow;
    }
}
