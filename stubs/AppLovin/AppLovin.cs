// Stand-in for the AppLovin SDK's Unity plugin (global class AppLovin): one interstitial and one
// rewarded interstitial, reported to the game by SendMessage("onAppLovinEventReceived", word) on
// the listener object the adapter names. A load answers on a later frame (LOADEDINTER /
// LOADINTERFAILED, LOADEDREWARDED / LOADREWARDEDFAILED), filled unless "AppLovin" is in
// AdStandIns.NoFill. A show of a loaded ad sends DISPLAYEDINTER then HIDDENINTER, or
// DISPLAYEDREWARDED, REWARDAPPROVEDINFO, HIDDENREWARDED, one a frame. Each step prints one line
// "[AppLovin] interstitial: event" or "[AppLovin] rewarded: event". Consent and age flags are
// accepted and change nothing.
using UnityEngine;
using UnityStandIn;

public static class AppLovin
{
    const string Interstitial = "interstitial";
    const string Rewarded = "rewarded";

    static string sdkKey;
    static bool initialized;
    static string listenerName;
    static bool interstitialReady;
    static bool rewardedReady;

    public static void SetSdkKey(string key)
    {
        sdkKey = key;
    }

    public static void SetIsAgeRestrictedUser(string isAgeRestrictedUser)
    {
    }

    public static void SetHasUserConsent(string hasUserConsent)
    {
    }

    public static void InitializeSdk()
    {
        if (!initialized)
        {
            initialized = true;
            AdStandIns.Print(AdStandIns.AppLovin, sdkKey, "initialized");
        }
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        bool fills = AdStandIns.Fills(AdStandIns.AppLovin);
        Engine.Later(() =>
        {
            if (fills)
            {
                interstitialReady = true;
                Report(Interstitial, "loaded", "LOADEDINTER");
            }
            else
            {
                Report(Interstitial, "failed to load (no fill)", "LOADINTERFAILED");
            }
        });
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialReady;
    }

    public static void ShowInterstitial()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        Engine.Later(() => Report(Interstitial, "opened", "DISPLAYEDINTER"), 1);
        Engine.Later(() => Report(Interstitial, "closed", "HIDDENINTER"), 2);
    }

    public static void LoadRewardedInterstitial()
    {
        bool fills = AdStandIns.Fills(AdStandIns.AppLovin);
        Engine.Later(() =>
        {
            if (fills)
            {
                rewardedReady = true;
                Report(Rewarded, "loaded", "LOADEDREWARDED");
            }
            else
            {
                Report(Rewarded, "failed to load (no fill)", "LOADREWARDEDFAILED");
            }
        });
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedReady;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedReady)
        {
            return;
        }
        rewardedReady = false;
        Engine.Later(() => Report(Rewarded, "opened", "DISPLAYEDREWARDED"), 1);
        Engine.Later(() => Report(Rewarded, "rewarded", "REWARDAPPROVEDINFO"), 2);
        Engine.Later(() => Report(Rewarded, "closed", "HIDDENREWARDED"), 3);
    }

    // Prints the step and hands its event word to the listener object, if it is in the scene.
    static void Report(string unit, string ev, string word)
    {
        AdStandIns.Print(AdStandIns.AppLovin, unit, ev);
        GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
        if (listener != null)
        {
            listener.SendMessage("onAppLovinEventReceived", word);
        }
    }
}
