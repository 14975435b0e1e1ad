/*
 * Holds one scene's placeholder and its interstitial and rewarded bidding states, both starting
 * Idle; getSceneState returns the rewarded state for any format other than INTERSTITIAL.
 */
using UnityEngine;


public class RTBScene
{
    public PlaceholderName placeholderName;
    public RequestState interstitialLoadState = RequestState.Idle;
    public RequestState rewardedLoadState = RequestState.Idle;

    public RTBScene(PlaceholderName p)
    {
        placeholderName = p;
    }

    public RequestState getSceneState(AdFormat requestedAdType)
    {
        if(requestedAdType == AdFormat.INTERSTITIAL)
        {
            return interstitialLoadState;
        }
        
        return rewardedLoadState;
    }
}
