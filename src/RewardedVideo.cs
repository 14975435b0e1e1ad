/*
 * Loads a rewarded ad in slot index when enabled and listens for completion while enabled.
 * showRewardedVideo clears the shared isRewarded flag, and GiveReward sets it again when
 * ObveRia reports the video completed.
 */
using UnityEngine;

public class RewardedVideo : MonoBehaviour
{
    public int index;

    private void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized == true)
            ObveRia.Instance.LoadRewarded(index);

        // Subscribing here and unsubscribing in OnDisable keeps one handler per enabled instance,
        // so a reward is not granted twice.
        ObveRia.onRewardedVideoAdCompletedEvent += GiveReward;

    }

    public void showRewardedVideo()
    {

        if (PluginsInitialization.isPluginInitialized == true)
        {
            ObveRia.Instance.ShowRewardedVideo(index);
            // The flag is cleared after the show call and the next ad is loaded right away, so the
            // slot is ready for the next request.
            PluginsInitialization.isRewarded = false;
            ObveRia.Instance.LoadRewarded(index);
        }

    }



    public void GiveReward()
    {

        if (PluginsInitialization.isRewarded == false)
        {
            PluginsInitialization.isRewarded = true;

        }

    }


    private void OnDisable()
    {
        ObveRia.onRewardedVideoAdCompletedEvent -= GiveReward;

    }
}
