/*
 * Shows an Audience Network banner. requestBanner maps the mediation size and position onto
 * Audience Network values, then builds and loads a new AdView. The load callback displays the view
 * at the stored position, which is why showBanner does nothing. hideBanner disposes the view, so
 * showing a banner again needs another requestBanner call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AudienceNetwork;

internal class CAFacebookBannerAd : AdNetwork
{
	private AudienceNetwork.AdView adView;
	private GameObject myGameobject;
	private AdSize adSize;
	private AdPosition adPosition;
	private bool userConsent = true;

	public override IEnumerator initialize(string gameObjectName, string deviceID, bool userConsent)
	{
		setUserConsent(userConsent);
		yield return "success";
	}

	public override void requestBanner(BannerSize bannerSize, BannerPosition bannerPosition)
	{
		// Sizes without a case, such as SmartBanner (the default in CABannerMediationDetails),
		// fall back to BANNER_HEIGHT_50.
		switch (bannerSize)
		{
			case BannerSize.Banner:
				adSize = AdSize.BANNER_HEIGHT_50;
				break;
			case BannerSize.IABBanner:
				adSize = AdSize.BANNER_HEIGHT_90;
				break;
			case BannerSize.MediumRectangle:
				adSize = AdSize.RECTANGLE_HEIGHT_250;
				break;
			default:
				adSize = AdSize.BANNER_HEIGHT_50;
				break;
		}
		// Any position other than Top or Bottom is shown at the bottom.
		switch (bannerPosition)
		{
			case BannerPosition.Top:
				adPosition = AdPosition.TOP;
				break;
			case BannerPosition.Bottom:
				adPosition = AdPosition.BOTTOM;
				break;
			default:
				adPosition = AdPosition.BOTTOM;
				break;
		}

		adView = new AudienceNetwork.AdView(adIDs[CAConstants.ADUNIT_ID], adSize);
		// The view is registered with the ObveRia game object, and the handlers are attached
		// before LoadAd so that the load result reaches HandleAdViewDidLoad.
		adView.Register(ObveRia.Instance.gameObject);
		adView.AdViewDidLoad += HandleAdViewDidLoad;
		adView.AdViewDidFailWithError += HandleAdViewDidFailWithError;
		adView.AdViewWillLogImpression += HandleAdViewWillLogImpression;
		adView.AdViewDidClick += HandleAdViewDidClick;
		//load ad
		adView.LoadAd();

	}

	public override void showBanner()
	{
	}

	public override void hideBanner()
	{
		adView.Dispose();
	}

	public override void setUserConsent(bool consent)
	{
	}

	#region AdView delegate callbacks

	public void HandleAdViewDidLoad()
	{
		adView.Show(adPosition);

	}

	public void HandleAdViewDidFailWithError(string error)
	{
	}

	public void HandleAdViewWillLogImpression()
	{

	}

	public void HandleAdViewDidClick()
	{

	}
	#endregion
}
