/*
 * Mediation for real-time bidding. It sets isRTB and leaves the choice of network to
 * RTBManager.fetchAdNetworkFromAPI, which is called after each interstitial show and on each
 * rewarded load. Interstitials are shown through the inherited showAdForRTB. Availability checks
 * read the current slot and the failover like the round-robin manager but never move the cursor.
 * Rewarded videos walk networkList in order: onAdLoadFailed steps Count to load the next slot, and
 * showRewardedVideo tries slots from the start until one shows.
 */
using System;
using System.Reflection;
using UnityEngine;
using ObveRia_Internal;

public class RTBMediationManager : MediationManager {
    public RTBMediationManager(string gameObjectName, string uniqueDeviceID, CAScene[] scenesArray, bool isHideAds, bool isCOPPA, bool userConsent) {
        this.listenerObjectName = gameObjectName;
        this.uniqueDeviceID = uniqueDeviceID;
        this.scenesArray = scenesArray;
        this.isHideAds = isHideAds;
        this.isCOPPA = isCOPPA;
        this.userConsent = userConsent;
        // The only difference in construction from the round-robin manager is the inherited isRTB
        // flag.
        isRTB = true;
    }

    public override void showInterstitial(int index) {
        if (!isHideAds && index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            if (currentScene.interstitialAndVideoDetails.networkList.Length == 0) {
                return;
            }
            currentScene.IsSessionStart = true;
            // The fetch for this scene is sent after the show attempt, whether or not an ad was
            // shown.
            showAdForRTB(AdFormat.INTERSTITIAL, index);
            RTBManager.Instance.fetchAdNetworkFromAPI(index, AdFormat.INTERSTITIAL);
        }
    }

    public override bool isInterstitialAvailable(int index) {
        bool isAvailable = false;
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            PlaceholderName currentPlaceholderName = currentScene.placeholderName;
            if (currentScene.interstitialAndVideoDetails.networkList.Length != 0) {
                AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[currentScene.interstitialAndVideoDetails.Count];
                AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.interstitialAndVideoDetails.failOver;

                // An EMPTY current slot returns false without moving Count, unlike the round-robin
                // manager.
                if (currentAdNetworkName != AdNetworkName.EMPTY) {
                    AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];

                    if (currentAdNetwork != null && currentAdNetwork.isAdAvailable(currentPlaceholderName)) {
                        isAvailable = true;
                    }else {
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
    /// The same check as isInterstitialAvailable, over rewardedVideoDetails; it changes no state.
    /// </summary>
    public override bool isRewardedVideoAvailable(int index) {
        bool isAvailable = false;
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            PlaceholderName currentPlaceholderName = currentScene.placeholderName;
            if (currentScene.rewardedVideoDetails.networkList.Length != 0) {
                AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count];
                AdNetworkName failOverAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.failOver;
                if (currentAdNetworkName != AdNetworkName.EMPTY) {
                    AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
                    if (currentAdNetwork != null && currentAdNetwork.isAdAvailable(currentPlaceholderName)) {
                        isAvailable = true;
                    }else {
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
    /// Stops the failed network's profiler timer, then, for rewarded networks, moves on to the next
    /// network in the scene's list.
    /// </summary>
    public override void onAdLoadFailed(AdNetworkName networkName) {
        AdNetwork network = (AdNetwork)adNetworksObjHashTable[networkName];
        network.myProfiler.Stop(this.GetType().Name, MethodBase.GetCurrentMethod().Name, network.networkName.ToString());

        if (network.format == AdFormat.REWARDED) {
            int index = network.loadedForPlaceholderIndex;
            if (index != -1) {
                CAScene currentScene = scenesArray[index];
                PlaceholderName currentPlaceholderName = currentScene.placeholderName;
                AdNetworkName currentAdNetworkName;
                int noOfAdsCalled = 0;
                int maxSizeOfArray = 0;

                // For a list of length 3: Count 0 becomes 1, and slot 1's network is asked to
                // load. Count 2 wraps to 0, the check below sees 0, the chain ends, and that
                // network's loadedForPlaceholderIndex is cleared to -1.
                currentScene.rewardedVideoDetails.Count = (currentScene.rewardedVideoDetails.Count + 1) % currentScene.rewardedVideoDetails.networkList.Length;
                noOfAdsCalled = currentScene.rewardedVideoDetails.Count;
                maxSizeOfArray = currentScene.rewardedVideoDetails.networkList.Length - 1;
                currentAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[noOfAdsCalled];
                AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
                // If the next slot is EMPTY or not in the table, nothing is requested and the
                // chain stops, with Count left advanced.
                if (currentAdNetwork != null && currentAdNetworkName != AdNetworkName.EMPTY) {
                    if (noOfAdsCalled > maxSizeOfArray || noOfAdsCalled == 0) {
                        currentAdNetwork.loadedForPlaceholderIndex = -1;
                        return;
                    }
                    if (currentAdNetwork.isAdLoaded != RequestState.Completed && currentAdNetwork.isAdLoaded != RequestState.Requested) {
                        // Records the index again so the next failure carries on in the same
                        // scene.
                        currentAdNetwork.loadedForPlaceholderIndex = index;
                        currentAdNetwork.requestAd(currentPlaceholderName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loading is handed off completely; no cursor, network or load state is checked here.
    /// </summary>
    public override void loadRewardedVideo(int index) {
        if (index < scenesArray.Length) {
            RTBManager.Instance.fetchAdNetworkFromAPI(index, AdFormat.REWARDED);
        }
    }

    /// <summary>
    /// Tries slots in order from 0, ignoring Count, and stops at the first one where showAd returns
    /// true. The last slot is flagged isFailOver before it is tried. For example, with [A, B], if A
    /// fails then B is flagged and tried. An empty list does nothing. There is no isHideAds check,
    /// and IsSessionStart is not set.
    /// </summary>
    public override void showRewardedVideo(int index) {
        if (index < scenesArray.Length) {
            CAScene currentScene = scenesArray[index];
            int maxSizeOfArray = currentScene.rewardedVideoDetails.networkList.Length;
            for (int i = 0; i < maxSizeOfArray; i++) {
                if (!currentScene.rewardedVideoDetails.skipFirst || !currentScene.rewardedVideoDetails.IsFirst) {
                    AdNetworkName currentAdNetworkName = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[i];
                    if (!currentAdNetworkName.Equals(AdNetworkName.EMPTY)) {
                        AdNetwork currentAdNetwork = (AdNetwork)adNetworksObjHashTable[currentAdNetworkName];
                        if (currentAdNetwork != null) {
                            if (i == (maxSizeOfArray - 1)) {
                                currentAdNetwork.isFailOver = true;
                            }
                            if (showAd(currentAdNetworkName, index)) {
                                break;
                            }
                        }
                    }
                }else {
                    // When skipFirst and IsFirst are both true, this runs on the first pass, so
                    // nothing is shown for this call.
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "showRewardedVideo", "skipping Ad due to skip first is true and is first Ad", "");
                    break;
                }
            }
        }
    }
}
