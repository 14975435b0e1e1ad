/*
 * Rotates each scene's ads through its configured network list, one step per show. A per-scene
 * Count cursor into networkList picks the network for the next interstitial or rewarded video. The
 * cursor moves on, wrapping by the list length, when a show is attempted or when the slot holds
 * EMPTY. Availability checks and show calls try the current slot's network first, then the scene's
 * single failOver network. Rewarded videos are preloaded on the current slot's network, which
 * records the scene index so that onAdLoadFailed can ask the failover network to load instead. The
 * scene table, network table and flags are inherited members, since none are declared here.
 */
using System;
using System.Reflection;
using UnityEngine;
using ObveRia_Internal;

public class RRMediationManager : MediationManager {

    /// <summary>
    /// Only stores the listener object name, device id, scene table and the hide-ads, COPPA and
    /// consent flags; no network is created or loaded here.
    /// </summary>
    public RRMediationManager(string gameObjectName, string uniqueDeviceID, CAScene[] scenesArray, bool isHideAds, bool isCOPPA, bool userConsent) {
        this.listenerObjectName = gameObjectName;
        this.uniqueDeviceID = uniqueDeviceID;
        this.scenesArray = scenesArray;
        this.isHideAds = isHideAds;
        this.isCOPPA = isCOPPA;
        this.userConsent = userConsent;
    }

    public override void showInterstitial(int index) {
        // isHideAds blocks interstitials only; the rewarded paths in this class never check it.
        // The index check is one-sided, so the index must be below the scene count.
        if (!isHideAds && index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            // A scene with no networks does nothing, which also keeps the modulo in the
            // round-robin step from dividing by zero.
            if (currentScene.interstitialAndVideoDetails.networkList.Length == 0) {
                return;
            }
            CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "called for scene " + currentScene.placeholderName, "");
            // Set before any show attempt, so it is true even when no network ends up showing.
            currentScene.IsSessionStart = true;

            showInterstitialWithRoundRobin(currentScene, index);
        }
    }

    /// <summary>
    /// Count is the cursor. For example, with networkList [A, EMPTY, B] and Count 0, a call shows
    /// via A and sets Count to 1. The next call hits EMPTY, only moves Count to 2 and shows
    /// nothing. The call after that shows via B and Count wraps to 0.
    /// </summary>
    private void showInterstitialWithRoundRobin(CAScene currentScene, int index) {
        AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[currentScene.interstitialAndVideoDetails.Count];
        // An EMPTY slot uses up the call: no show, no failover, only the cursor step.
        if (currentAdNetworkName.Equals(AdNetworkName.EMPTY)) {
            currentScene.interstitialAndVideoDetails.Count = (currentScene.interstitialAndVideoDetails.Count + 1) % currentScene.interstitialAndVideoDetails.networkList.Length;
            return;
        }
        // When skipFirst and IsFirst are both true, the call shows nothing and leaves Count where
        // it is; IsFirst is not changed here.
        if (!currentScene.interstitialAndVideoDetails.skipFirst || !currentScene.interstitialAndVideoDetails.IsFirst) {
            // The cursor moves before the show, so a failed show still moves the rotation on.
            currentScene.interstitialAndVideoDetails.Count = (currentScene.interstitialAndVideoDetails.Count + 1) % currentScene.interstitialAndVideoDetails.networkList.Length;
            AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
            AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.failOver;
            bool isShown = false;
            // A network missing from adNetworksObjHashTable counts as not shown, which sends the
            // call on to the failover.
            if (currentAdNetwork != null) {
                isShown = showAd(currentAdNetworkName, index);
            }

            if (!isShown) {
                currentAdNetwork = (AdNetwork)adNetworksObjHashTable[failOverAdNetworkName];
                if (currentAdNetwork != null && failOverAdNetworkName != AdNetworkName.EMPTY) {
                    // The failover network is flagged with isFailOver before showAd whenever it is
                    // tried, and the result of that show is ignored.
                    currentAdNetwork.isFailOver = true;
                    showAd(failOverAdNetworkName, index);
                }
            }
        }
    }

    /// <summary>
    /// Returns true if the current slot's network has an ad for the scene's placeholder, otherwise
    /// whatever the failover network reports. It also changes state: an EMPTY slot moves Count on
    /// and returns false, so polling this steps past EMPTY slots.
    /// </summary>
    public override bool isInterstitialAvailable(int index) {
        bool isAvailable = false;
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            PlaceholderName currentPlaceholderName = currentScene.placeholderName;
            if (currentScene.interstitialAndVideoDetails.networkList.Length != 0) {
                AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[currentScene.interstitialAndVideoDetails.Count];
                AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.failOver;
                if (currentAdNetworkName == AdNetworkName.EMPTY) {
                    currentScene.interstitialAndVideoDetails.Count = (currentScene.interstitialAndVideoDetails.Count + 1) % currentScene.interstitialAndVideoDetails.networkList.Length;
                    return isAvailable;
                }else {
                    // A null entry skips straight to the failover check.
                    AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
                    if (currentAdNetwork != null && currentAdNetwork.isAdAvailable(currentPlaceholderName)) {
                        isAvailable = true;
                    }
                    else {
                        AdNetwork failOverAdNetwork = (AdNetwork)adNetworksObjHashTable[failOverAdNetworkName];
                        if (failOverAdNetwork != null && failOverAdNetworkName != AdNetworkName.EMPTY) {
                            isAvailable = failOverAdNetwork.isAdAvailable(currentPlaceholderName);
                        }
                    }
                }
            }
        }

        return isAvailable;
    }

    /// <summary>
    /// The same logic as isInterstitialAvailable, applied to rewardedVideoDetails. Its enum values
    /// are cast to AdNetworkName so they can key the shared network table. Unlike the interstitial
    /// show, nothing here looks at isHideAds.
    /// </summary>
    public override bool isRewardedVideoAvailable(int index) {

        bool isAvailable = false;
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            PlaceholderName currentPlaceholderName = currentScene.placeholderName;
            if (currentScene.rewardedVideoDetails.networkList.Length != 0) {
                AdNetworkNameRewardedVideo currentAdNetworkName = currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count];
                AdNetworkNameRewardedVideo failOverAdNetworkName = currentScene.rewardedVideoDetails.failOver;
                if (currentAdNetworkName == AdNetworkNameRewardedVideo.EMPTY) {
                    // The same side effect as for interstitials: an EMPTY slot moves the rewarded
                    // cursor on.
                    currentScene.rewardedVideoDetails.Count = (currentScene.rewardedVideoDetails.Count + 1) % currentScene.rewardedVideoDetails.networkList.Length;
                    return isAvailable;
                }else {
                    AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentAdNetworkName];
                    if (currentAdNetwork != null && currentAdNetwork.isAdAvailable(currentPlaceholderName)) {
                        isAvailable = true;
                    }
                    else {
                        AdNetwork failOverAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)failOverAdNetworkName];
                        if (failOverAdNetwork != null && failOverAdNetworkName != AdNetworkNameRewardedVideo.EMPTY) {
                            isAvailable = failOverAdNetwork.isAdAvailable(currentPlaceholderName);
                        }
                    }
                }
            }
        }

        return isAvailable;
    }

    /// <summary>
    /// Stops the failed network's profiler timer. Then, for a rewarded network tied to a scene
    /// (loadedForPlaceholderIndex not -1), asks that scene's failover network to load. Interstitial
    /// failures only stop the timer, and the cursor is never moved here.
    /// </summary>
    public override void onAdLoadFailed(AdNetworkName networkName) {
        AdNetwork network = (AdNetwork)adNetworksObjHashTable[networkName];
        network.myProfiler.Stop(this.GetType().Name, MethodBase.GetCurrentMethod().Name, network.networkName.ToString());
        if (network.format == AdFormat.REWARDED) {
            int index = network.loadedForPlaceholderIndex;
            if (index != -1) {
                CAScene currentScene = scenesArray[index];
                PlaceholderName currentPlaceholderName = currentScene.placeholderName;

                AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.failOver;
                AdNetwork failOverAdNetwork = (AdNetwork)adNetworksObjHashTable[failOverAdNetworkName];

                // The failover is skipped if it is EMPTY, missing, or the same network that just
                // failed, so a failure does not re-request itself.
                if (failOverAdNetwork != null && failOverAdNetworkName != AdNetworkName.EMPTY && failOverAdNetwork != network) {
                    // A load that is already completed or in flight is not requested again.
                    if (failOverAdNetwork.isAdLoaded != RequestState.Completed && failOverAdNetwork.isAdLoaded != RequestState.Requested) {

                        failOverAdNetwork.requestAd(currentPlaceholderName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Preloads the slot at Count without moving the cursor. The network records the index so that
    /// a later onAdLoadFailed knows which scene's failover to try.
    /// </summary>
    public override void loadRewardedVideo(int index) {
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            PlaceholderName currentPlaceholderName = currentScene.placeholderName;
            if (currentScene.rewardedVideoDetails.networkList.Length != 0) {
                AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count];
                if (!currentAdNetworkName.Equals(AdNetworkName.EMPTY)) {
                    AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
                    if (currentAdNetwork != null) {
                        // The index is recorded even when the network is not yet initialized,
                        // though no request is sent in that case.
                        currentAdNetwork.loadedForPlaceholderIndex = index;
                    }
                    if (currentAdNetwork != null && currentAdNetwork.isInitialized) {
                        if (currentAdNetwork.isAdLoaded != RequestState.Completed && currentAdNetwork.isAdLoaded != RequestState.Requested) {

                            currentAdNetwork.requestAd(currentPlaceholderName);
                        }
                    }
                }else {
                    // The slot at Count is EMPTY, so nothing is preloaded and the cursor is not
                    // moved.
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " else senario currentAdNetworkName " + currentAdNetworkName, "");
                }
            }
        }
    }
    public override void showRewardedVideo(int index) {
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            if (currentScene.rewardedVideoDetails.networkList.Length == 0) {
                return;
            }
            CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "called for scene " + currentScene.placeholderName, "");
            // Unlike showInterstitial, this has no isHideAds check.
            currentScene.IsSessionStart = true;
            showRewardedVideoWithRoundRobin(currentScene, index);
        }
    }

    /// <summary>
    /// Works the same way as showInterstitialWithRoundRobin, but over rewardedVideoDetails. With
    /// [A, B] and Count 1, B is tried and Count wraps to 0; if B fails, the failover is tried.
    /// </summary>
    private void showRewardedVideoWithRoundRobin(CAScene currentScene, int index) {
        bool isShown = false;
        AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count];
        if (currentAdNetworkName.Equals(AdNetworkName.EMPTY)) {
            currentScene.rewardedVideoDetails.Count = (currentScene.rewardedVideoDetails.Count + 1) % currentScene.rewardedVideoDetails.networkList.Length;
            return;
        }
        AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.failOver;
        if (!currentScene.rewardedVideoDetails.skipFirst || !currentScene.rewardedVideoDetails.IsFirst) {
            // The cursor moves before the show, so the next preload targets the following slot
            // even if this show fails.
            currentScene.rewardedVideoDetails.Count = (currentScene.rewardedVideoDetails.Count + 1) % currentScene.rewardedVideoDetails.networkList.Length;
            AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
            if (currentAdNetwork != null) {
                isShown = showAd(currentAdNetworkName, index);
            }
            if (!isShown) {
                currentAdNetwork = (AdNetwork)adNetworksObjHashTable[failOverAdNetworkName];
                if (currentAdNetwork != null && failOverAdNetworkName != AdNetworkName.EMPTY) {
                    currentAdNetwork.isFailOver = true;
                    showAd(failOverAdNetworkName, index);
                }
            }
        }
    }
}
