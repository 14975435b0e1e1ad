/*
 * Shared AdMob helper for the AdMob ad classes: it initializes the Mobile Ads SDK only on the
 * first call, remembers the latest consent flag, and builds each ad request with child-directed
 * tagging from ObveRia.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;


public class CAAdmob
{

    private bool isInitialized = false;

    private static CAAdmob _instance;
    public static CAAdmob Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CAAdmob();
            }
            return _instance;
        }
    }

    private bool userConsent = true;

    public void initialize(string appID)
    {
        if (isInitialized == false)
        {
            MobileAds.Initialize(appID);
            isInitialized = true;
        }
    }

    public void setUserConsent(bool consent)
    {
        userConsent = consent;
    }

    public AdRequest createAdRequest()
    {
        // Without consent the request carries the npa=1 extra for non-personalized ads; with
        // consent it carries a color_bg extra instead.
        if (userConsent == true)
        {
            return new AdRequest.Builder().TagForChildDirectedTreatment(ObveRia.Instance.ChildDirected).AddExtra("color_bg", "9B30FF").Build();
        }
        else
        {
            return new AdRequest.Builder().TagForChildDirectedTreatment(ObveRia.Instance.ChildDirected).AddExtra("npa", "1").Build();
        }
    }
}
