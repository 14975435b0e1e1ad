/*
 * Drives the track selection screen. Track 0 can always be picked; tracks 1 and 2 unlock through a
 * rewarded video ad, tracked in the static track1 and track2 flags, which OnDisable clears.
 * Pressing a locked track calls setTempTrack, which opens the unlock panel, and a completed ad
 * raises GiveReward, which unlocks the pending track. btnEvents handles picking a track, going
 * back by mode, and saving the choice before loading gameplay, while button sound and music mute
 * follow saved settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrackSelection : MonoBehaviour
{
    public GameObject trackRvPanel;
    public Text trackRvPanelText;
    public Button[] mode_buttons;

    private int selected_track;
    private int temp_track;
    public AudioSource sound_source;
    public AudioSource music_source;
    public AudioClip button;
    /// <summary>
    /// An unlock sets track1 to 1 and track2 to 2, and btnEvents only accepts those two tracks at
    /// exactly those values.
    /// </summary>
    public static int track1;
    public static int track2;
    public GameObject track1Img;
    public GameObject track2Img;

    // Start is called before the first frame update
    void Start()
    {
        LockTrackRVPanel(false);

        HighlightBtn();
        musicSetting();
        soundSetting();

        if (track1 == 1)
        {
            track1Img.SetActive(false);
        }

        if (track2 == 1)
            track2Img.SetActive(false);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:ScreenOpen");
    }

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
            ObveRia.Instance.LoadRewarded((int)PluginsInitialization.enumProviderss.obveria);

        // Subscribed here and removed in OnDisable, so rewards reach this screen only while it is
        // enabled.
        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;
    }

    public void LockTrackRVPanel(bool shouldOpen)
    {

        if (shouldOpen)
        {
            // Maps the pending index to the one-based number shown, e.g. temp_track 1 shows track
            // 2; any other index shows 0.
            int track = 0;
            if (temp_track == 1)
                track = 2;
            else if (temp_track == 2)
                track = 3;
            trackRvPanelText.text = "WATCH A SHORT VIDEO AD TO UNLOCK TRACK - " + track;
        }
        trackRvPanel.SetActive(shouldOpen);

    }

    private void OnDisable()
    {
        // Clearing the statics means unlocks hold only while this screen stays enabled; reopening
        // it locks tracks 1 and 2 again.
        track1 = 0;
        track2 = 0;

        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:ScreenClose");
    }

    public void showRewardedVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ObveRia.Instance.ShowRewardedVideo((int)PluginsInitialization.enumProviderss.obveria);
            // Clearing isRewarded lets GiveReward grant exactly once for this ad, and the next ad
            // is requested straight away.
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded((int)PluginsInitialization.enumProviderss.obveria);
        }
    }

    public void GiveReward()
    {
        // The isRewarded guard keeps a repeated completion event from granting a second time.
        if (!PluginsInitialization.isRewarded)
        {
            PluginsInitialization.isRewarded = true;

            if (temp_track == 1)
            {
                track1 = 1;
                track1Img.SetActive(false);
            }
            else if (temp_track == 2)
            {
                track2 = 2;
                track2Img.SetActive(false);
            }
            LockTrackRVPanel(false);
        }
    }

    private void HighlightBtn()
    {
        // The selected track's button is made non-interactable to mark it, and every other button
        // is enabled.
        for (int i = 0; i < mode_buttons.Length; i++)
        {
            if (i == selected_track)
            {
                mode_buttons[i].interactable = false;
            }
            else
            {
                mode_buttons[i].interactable = true;
            }
        }

    }

    public void btnEvents(string name)
    {
        sound_source.PlayOneShot(button);
        // Track buttons 1 and 2 change nothing unless unlocked; any unmatched name only plays the
        // click and refreshes highlighting.
        if (name == "0")
        {
            selected_track = 0;
        }
        else if (name == "1" && track1 == 1)
        {
            selected_track = 1;
        }
        else if (name == "2" && track2 == 2)
        {
            selected_track = 2;
        }
        else if (name == "return")
        {
            if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:ScreenClose");
                SceneManager.LoadScene("ModeSelection");
            }
            else
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:ScreenClose");
                SceneManager.LoadScene("LevelSelection");
            }
        }
        else if (name == "select")
        {
            // PlayersSpawnManager reads this key in the gameplay scene to choose which track to
            // build.
            PlayerPrefs.SetInt("selectedTrack", selected_track);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:SelectedTrack"+selected_track);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:TrackSelection:ScreenClose");
            SceneManager.LoadScene("GamePlay");
        }

        HighlightBtn();
    }

    public void setTempTrack(int val)
    {
        Debug.Log("11111111111111111111");
        temp_track = val;
        // temp_track is stored either way for GiveReward, but only a still-locked track opens the
        // unlock panel.
        if ((val == 1 && track1 == 0) || (val == 2 && track2 == 0))
        {
            Debug.Log("2222222222222222222222 = "+val+"   "+track1+"  "+track2);
            LockTrackRVPanel(true);
        }

    }

    void musicSetting()
    {
        // Saved value 0 means unmuted and any other value mutes; soundSetting uses the same rule
        // for button sounds.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            music_source.mute = false;
        }
        else
            music_source.mute = true;
    }

    void soundSetting()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sound_source.mute = false;
        }

        else
            sound_source.mute = true;
    }

}
