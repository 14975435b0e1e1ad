/*
 * Holds the shared ad and analytics state that other ad components read. Awake subscribes to the
 * ObveRia initialization callback before starting GameAnalytics, and that callback sets
 * isPluginInitialized. The banner, interstitial and rewarded scripts check this flag before each
 * ad call. The static flags reset every run.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class PluginsInitialization : MonoBehaviour
{

    public static bool isPluginInitialized;
    public static bool isRewarded;
    public static bool isConsent;

    public enum enumProviderss
    {
        obveria = 4
    }

    /// <summary>
    /// Backed by the PlayerPrefs key "RemoveAds" as 1 or 0, so removing ads persists across
    /// sessions; a missing key reads as false.
    /// </summary>
    public static bool isRemoveAds
    {

        set
        {
            PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0);
        }

        get
        {
            return PlayerPrefs.GetInt("RemoveAds", 0) == 1 ? true : false;
        }


    }

    private void Awake()
    {
        RegisterEvents();
        GameAnalytics.Initialize();


    }

    #region Register Plugins Events
    private void RegisterEvents()
    {


        Debug.Log("************* A: Event Registered");
        ObveRia.onObveRiaInitializationSuccess += onObveRiaInitialization;

    }


    private void OnDestroy()
    {
        ObveRia.onObveRiaInitializationSuccess -= onObveRiaInitialization;
    }

    private void onObveRiaInitialization()
    {
        isPluginInitialized = true;
        Debug.Log("Plugins Initialized Successfully.....!!!");

    }

    #endregion Register Plugins Events

}
