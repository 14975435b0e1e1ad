// Stand-in for the AppLovin SDK's Unity plugin (global class AppLovin): one interstitial and one
// rewarded interstitial, reported to the game by SendMessage("onAppLovinEventReceived", word) on
// the listener object the adapter names. A load answers on a later frame (LOADEDINTER /
// LOADINTERFAILED, LOADEDREWARDED / LOADREWARDEDFAILED), filled unless "AppLovin" is in
// AdStandIns.NoFill. A show of a loaded ad sends DISPLAYEDINTER then HIDDENINTER, or
// DISPLAYEDREWARDED, REWARDAPPROVEDINFO, HIDDENREWARDED, one a frame. Each step prints one line
// "[AppLovin] interstitial: event" or "[AppLovin] rewarded: event". Consent and age flags are
// accepted and change nothing.
using System;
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
        Load(Interstitial, "LOADEDINTER", "LOADINTERFAILED", () => interstitialReady = true);
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialReady;
    }

    public static void ShowInterstitial()
    {
        if (interstitialReady)
        {
            interstitialReady = false;
            Show(Interstitial, "opened", "DISPLAYEDINTER", "closed", "HIDDENINTER");
        }
    }

    public static void LoadRewardedInterstitial()
    {
        Load(Rewarded, "LOADEDREWARDED", "LOADREWARDEDFAILED", () => rewardedReady = true);
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedReady;
    }

    public static void ShowRewardedInterstitial()
    {
        if (rewardedReady)
        {
            rewardedReady = false;
            Show(Rewarded, "opened", "DISPLAYEDREWARDED", "rewarded", "REWARDAPPROVEDINFO", "closed", "HIDDENREWARDED");
        }
    }

    static void Load(string unit, string loaded, string failed, Action ready)
    {
        bool fills = AdStandIns.Fills(AdStandIns.AppLovin);
        Engine.Later(() =>
        {
            if (fills)
            {
                ready();
            }
            Report(unit, fills ? "loaded" : "failed to load (no fill)", fills ? loaded : failed);
        });
    }

    // The steps of a show, given as step and event word in turn, one a frame.
    static void Show(string unit, params string[] steps)
    {
        for (int i = 0; i < steps.Length; i += 2)
        {
            string ev = steps[i], word = steps[i + 1];
            Engine.Later(() => Report(unit, ev, word), i / 2 + 1);
        }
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
