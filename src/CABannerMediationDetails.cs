/*
 * Serializable banner setting: which network it uses, whether it is enabled, its size and its
 * screen position.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable] public class CABannerMediationDetails
{
    public AdNetworkNameBanner adType = AdNetworkNameBanner.NONE;
    public bool enabled = false;
    public BannerSize size = BannerSize.SmartBanner;
    public BannerPosition position;
}
