/*
 * The SDK's facade, which the game calls. It lives on the object named as the ad listener, with
 * ObveRiaListener and NetworkLayer beside it, and survives scene loads. Awake reads the settings
 * (Resources/ObveRiaSettings) into its fields. initialize builds the mediation manager of the
 * configured mechanism, initializes the ad networks, raises onObveRiaInitializationSuccess and
 * preloads the interstitials. The game's calls and the adapters' callbacks hand on to the
 * manager; rewarded video results are raised as events for the screens.
 */
using System;
using UnityEngine;
using ObveRia_Internal;

public class ObveRia : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself, so every static caller reaches this
    /// one object.
    /// </summary>
    public static ObveRia Instance { get; private set; }

    /// <summary>
    /// These events are static and outlive scenes, so a destroyed subscriber stays subscribed until
    /// it removes itself.
    /// </summary>
    public static event Action onObveRiaInitializationSuccess;
    public static event Action onRewardedVideoAdCompletedEvent;
    public static event Action onRewardedVideoAdLoadedEvent;
    public static event Action onRewardedVideoAdFailedEvent;
    public static event Action onRewardedVideoAdFailedToShowEvent;

    public ObveRiaShowAdMechanism showAdMechanism;
    public bool ChildDirected;
    public bool isHideAds;
    public string bundleIdentifier;
    public ObveRiaPlatform platform;
    public string moreFunURL;
    public string rateUsURL;
    public string serverURL;
    /// <summary>
    /// Read through Instance by AdNetworkFactory.setupAdNetworkIDs, which turns each entry into a
    /// network's ID dictionary.
    /// </summary>
    public CAAdNetworkIDs[] adNetworkIDs;
    public CAScene[] scenesArray;

    public CodeProfiler myProfiler = new CodeProfiler();
    /// <summary>
    /// Stays null until initialize runs. Every game call and adapter callback below dereferences
    /// it, so initialize must come first.
    /// </summary>
    private MediationManager mediationManager;

    private void Awake()
    {
        // A second ObveRia, for example from reloading the scene that holds one, destroys its
        // whole object and returns before reading the settings.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Overwrites the serialized fields with the JSON from Resources/ObveRiaSettings; fields
        // missing from the JSON keep their inspector values.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("ObveRiaSettings").text, this);
    }

    public void initialize(bool userConsent)
    {
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        // Priority is the fallback: any mechanism other than RoundRobin and RTB builds a
        // PriorityMediationManager.
        switch (showAdMechanism)
        {
            case ObveRiaShowAdMechanism.RoundRobin:
                mediationManager = new RRMediationManager(gameObject.name, deviceID, scenesArray, isHideAds, ChildDirected, userConsent);
                break;
            case ObveRiaShowAdMechanism.RTB:
                mediationManager = new RTBMediationManager(gameObject.name, deviceID, scenesArray, isHideAds, ChildDirected, userConsent);
                break;
            default:
                mediationManager = new PriorityMediationManager(gameObject.name, deviceID, scenesArray, isHideAds, ChildDirected, userConsent);
                break;
        }

        // If initialize returns false, no event is raised and no interstitials are loaded. The
        // manager stays assigned, so later calls still reach it.
        if (mediationManager.initialize())
        {
            onObveRiaInitializationSuccess?.Invoke();
            mediationManager.loadAllInterstitials();
        }
    }

    public MediationManager getMediationManager()
    {
        return mediationManager;
    }

    public ObveRiaShowAdMechanism getShowAdMechanism()
    {
        return showAdMechanism;
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public void ShowBanner(int index)
    {
        mediationManager.showBanner(index);
    }

    public void HideBanner()
    {
        mediationManager.hideBanner();
    }

    public void ShowInterstitial(int index)
    {
        mediationManager.showInterstitial(index);
    }

    public void LoadRewarded(int index)
    {
        mediationManager.loadRewardedVideo(index);
    }

    /// <summary>
    /// When no rewarded ad is ready for index, the failed-to-show event is raised here and the
    /// manager is not asked to show.
    /// </summary>
    public void ShowRewardedVideo(int index)
    {
        if (mediationManager.isRewardedVideoAvailable(index))
        {
            mediationManager.showRewardedVideo(index);
        }
        else
        {
            onRewardedVideoAdFailedToShowEvent?.Invoke();
        }
    }

    #region adapter callbacks

    public void onAdNetworkInitialized(AdNetworkName networkName, bool status, bool requestAd)
    {
        mediationManager.onAdNetworkInitialized(networkName, status, requestAd);
    }

    /// <summary>
    /// The manager hears every load result, while screens get an event only for REWARDED loads.
    /// </summary>
    public void onAdLoadSuccess(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdLoadSuccess(networkName);
        if (format == AdFormat.REWARDED)
        {
            onRewardedVideoAdLoadedEvent?.Invoke();
        }
    }

    /// <summary>
    /// As on success, the manager sees the failure for any format, and the rewarded failed event
    /// fires only for REWARDED.
    /// </summary>
    public void onAdLoadFailed(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdLoadFailed(networkName);
        if (format == AdFormat.REWARDED)
        {
            onRewardedVideoAdFailedEvent?.Invoke();
        }
    }

    public void onAdShowSuccess(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdShowSuccess(networkName, format);
    }

    public void onAdShowFailed(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdShowFailed(networkName, format);
    }

    public void onAdClosed(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdClosed(networkName, format);
    }

    public void onAdClick(AdNetworkName networkName, AdFormat format)
    {
        mediationManager.onAdClick(networkName, format);
    }

    /// <summary>
    /// Raised for any network without going through the manager, so the reward is granted whatever
    /// the mediation state.
    /// </summary>
    public void onRewardedVideoAdCompleted(AdNetworkName networkName)
    {
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    /// <summary>
    /// An RTB answer hands the scene received for index to the manager, which decides what to load
    /// from it.
    /// </summary>
    public void onGetRTBSuccess(AdFormat adType, int index, CAScene scene)
    {
        mediationManager.onGetRTBSuccess(adType, index, scene);
    }

    public void onGetRTBFail(AdFormat adType, int index)
    {
        mediationManager.onGetRTBFail(adType, index);
    }

    #endregion
}
