/*
 * Loads an Audience Network native ad into UI elements that the game supplies. configureNativeAd
 * must be called first to store the host object and the text, image and button references. showAd
 * then creates the NativeAd, registers it with that host object and starts the load. The load
 * handler fills in the texts, registers the clickable areas and reports success. requestAd does
 * nothing, so for this adapter loading begins in showAd.
 */
using UnityEngine;
using AudienceNetwork;
using System.Collections;
using UnityEngine.UI;

public class CAFacebookNative : AdNetwork
{
	private NativeAd nativeAd;
	private GameObject unityGameObject;
	private Text advertiserName;
	private Text socialContext;
	private Text body;
	private Text sponsored;
	private Text status;
	private GameObject mediaView;
	private GameObject iconImage;
	private Button callToActionButton;
	private AdChoices adChoices;

	public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
	{
		myProfiler = new CodeProfiler();
		isInitialized = true;
		yield return "success";
	}
	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
	{
	}
	/// <summary>
	/// This only keeps references and loads or draws nothing; showAd and HandleNativeAdDidLoad read
	/// these references later.
	/// </summary>
	public override void configureNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext, Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton)
	{
		this.unityGameObject = unityGameObject;
		this.advertiserName = advertiserName;
		this.socialContext = socialContext;
		this.body = body;
		this.sponsored = sponsored;
		this.status = status;
		this.socialContext = socialContext;
		this.mediaView = mediaView;
		this.iconImage = iconImage;
		this.callToActionButton = callToActionButton;
	}
	public override void onGUIForNativeAd()
	{
		onGUI();
	}
	public override void onDestroyForNativeAd()
	{
		// The native ad is disposed only if showAd has created one.
		if (nativeAd)
		{
			nativeAd.Dispose();
		}
	}
	public override bool showAd()
	{
		if (nativeAd)
		{
			nativeAd.Dispose();
		}
		nativeAd = new NativeAd(adIDs[CAConstants.ADUNIT_ID]);
		nativeAd.RegisterGameObject(unityGameObject);
		nativeAd.NativeAdDidLoad += HandleNativeAdDidLoad;
		nativeAd.NativeAdDidFailWithError += HandleNativeAdDidFailWithError;
		nativeAd.NativeAdWillLogImpression += HandleNativeAdWillLogImpression;
		nativeAd.NativeAdDidClick += HandleNativeAdDidClick;
		nativeAd.LoadAd();
		// Returns true as soon as loading starts; whether an ad arrived is known only through the
		// callbacks and isAdAvailable.
		return true;
	}

	public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
	{
		if (isAdLoaded != RequestState.Completed)
		{
			return false;
		}

		return true;

	}

	#region NativeAd delegate callbacks

	public void HandleNativeAdDidLoad()
	{
		CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdDidLoad", "Native ad loaded");
		// The media view, call-to-action button and icon become the areas the SDK treats as
		// interactive; each `as` cast gives null for an object without a RectTransform.
		nativeAd.RegisterGameObjectsForInteraction(mediaView.transform as RectTransform, callToActionButton.transform as RectTransform, iconImage.transform as RectTransform);
		advertiserName.text = nativeAd.AdvertiserName;
		socialContext.text = nativeAd.SocialContext;
		body.text = nativeAd.Body;
		sponsored.text = nativeAd.SponsoredTranslation;
		// The button's label is the first Text found on the button itself or on its children.
		callToActionButton.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
		isAdLoaded = RequestState.Completed;
		ObveRia.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKNATIVE, AdFormat.NATIVE);
	}

	public void HandleNativeAdDidFailWithError(string error)
	{
		CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "HandleNativeAdDidFailWithError", "Native ad failed to load");
		isAdLoaded = RequestState.Failed;
		ObveRia.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKNATIVE, AdFormat.NATIVE);
	}

	public void HandleNativeAdWillLogImpression()
	{
	}

	public void HandleNativeAdDidClick()
	{
	}

	#endregion

	private void onGUI()
	{
	}
}
