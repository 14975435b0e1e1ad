/*
 * Base of the CA* adapters: one ad network in one format. The mediation managers read and write
 * its state; each adapter overrides the calls its network supports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class AdNetwork
{
    public AdNetworkName networkName;
    public AdFormat format;
    /// <summary>
    /// AdNetworkFactory.create replaces this empty dictionary with the network's IDs from the
    /// settings, keyed by CAConstants names such as ADUNIT_ID.
    /// </summary>
    public Dictionary<string, string> adIDs = new Dictionary<string, string>();
    /// <summary>
    /// The factory sets this to true only for ADCOLONY and ADCOLONYREWARDEDVIDEO.
    /// </summary>
    public bool hasInitializeCallback;
    /// <summary>
    /// The factory sets this to true for every adapter it creates.
    /// </summary>
    public bool hasRequestCallback;
    public bool isInitialized;
    public bool isFailOver;
    /// <summary>
    /// Load state of the current request, starting at Idle before any request.
    /// </summary>
    public RequestState isAdLoaded = RequestState.Idle;
    public PlaceholderName shownForPlaceholder = PlaceholderName.None;
    /// <summary>
    /// -1 means the adapter has not yet been shown for a scene.
    /// </summary>
    public int shownForSceneIndex = -1;
    public int loadedForPlaceholderIndex = -1;
    public CodeProfiler myProfiler = new CodeProfiler();

    /// <summary>
    /// The only abstract member, so every adapter must define how its network starts; it is a
    /// coroutine and has to be run by the caller.
    /// </summary>
    public abstract IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent = true);

    public virtual void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
    }

    /// <summary>
    /// By default an adapter reports no show, so a network that does not override this never counts
    /// as shown.
    /// </summary>
    public virtual bool showAd()
    {
        return false;
    }

    /// <summary>
    /// By default no ad is available for any placeholder.
    /// </summary>
    public virtual bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return false;
    }

    public virtual void setUserConsent(bool userConsent)
    {
    }

    public virtual void requestBanner(BannerSize adSize, BannerPosition adPosition)
    {
    }

    public virtual void showBanner()
    {
    }

    public virtual void hideBanner()
    {
    }

    /// <summary>
    /// The native overloads and the banner calls default to doing nothing, so only adapters of
    /// those formats override them.
    /// </summary>
    public virtual void configureNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext, Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton)
    {
    }

    public virtual void configureNativeAd(GameObject unityGameObject, string img1, string img2)
    {
    }

    public virtual void onGUIForNativeAd()
    {
    }

    public virtual void onDestroyForNativeAd()
    {
    }
}
