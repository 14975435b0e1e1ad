/*
 * When enabled, shows banner slot 0 or hides the banner, depending on isBanner, but only once ads
 * are initialized and not removed.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
    public bool isBanner;

    private void OnEnable()
    {

        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            if (isBanner)
                ObveRia.Instance.ShowBanner(0);
            else
                ObveRia.Instance.HideBanner();
        }
    }
}
