/*
 * Shows the interstitial in slot index whenever this object is enabled, as long as ads are
 * initialized and not removed. TestingAd runs the same check on demand, for example from a UI
 * button. Both methods log the flags, which helps trace why an ad did or did not appear.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour
{

    public int index;


    private void OnEnable()
    {

        Debug.Log("PluginsInitialization.isPluginInitialized:" + PluginsInitialization.isPluginInitialized);
        Debug.Log("PluginsInitialization.isRemoveAds:" + PluginsInitialization.isRemoveAds);

        if (PluginsInitialization.isPluginInitialized == true && PluginsInitialization.isRemoveAds == false)
        {
            Debug.Log("Show belvoro: " + index);
            ObveRia.Instance.ShowInterstitial(index);
        }
    }
    

     public void TestingAd()
    {
        Debug.Log("222222222222222222222222222222222222222222222222222");
        if (PluginsInitialization.isPluginInitialized == true && PluginsInitialization.isRemoveAds == false)
        {
            Debug.Log("11111111111111111111111111111111");
            ObveRia.Instance.ShowInterstitial(index);
        }
    }
}
