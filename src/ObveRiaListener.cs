/*
 * Turns callbacks from several ad networks into calls on the ObveRia singleton, so that load,
 * show, click, close and reward outcomes all arrive in one place. Each handler maps its callback
 * to a fixed AdNetworkName and AdFormat. Load results first update the mediation manager's load
 * state through changeAdNetworkLoadState and then call onAdLoadSuccess or onAdLoadFailed, while
 * display, click, close and reward events go straight to the matching ObveRia method. The class
 * keeps no state of its own; everything flows through ObveRia.Instance, which must exist when any
 * callback fires. AppLovin events arrive as one string matched by substring, RevMob events carry
 * an ad-type string, and the other networks have one method per event.
 */
using System;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class ObveRiaListener : MonoBehaviour 
	{
		void Start()
		{
			
		}
		void Update()
		{

		}
		/// <summary>
		/// Sends one AppLovin event string through three independent if/else chains: interstitial,
		/// rewarded and banner. Within a chain the first matching test wins, but every chain is
		/// checked, so a string that matches tests in two chains triggers both. Matching is by
		/// substring, so "LOADEDINTER" also matches any longer event text that contains it.
		/// </summary>
		void onAppLovinEventReceived (string ev)
		{
			if (ev.Contains("DISPLAYEDINTER"))
			{
				ObveRia.Instance.onAdShowSuccess(AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL);
			}
			else if (ev.Contains("HIDDENINTER"))
			{
				ObveRia.Instance.onAdClosed(AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL);
			}
			else if (ev.Contains("LOADEDINTER"))
			{
				ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVININTERSTITIAL, RequestState.Completed);
				ObveRia.Instance.onAdLoadSuccess(AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL);
			}
			else if (ev.Equals("LOADINTERFAILED"))
			{
				ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVININTERSTITIAL, RequestState.Failed);
				ObveRia.Instance.onAdLoadFailed(AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL);
			}
			
			// Rewarded events are checked whether or not an interstitial branch above already ran;
			// HIDDENREWARDED is recognised but produces no call.
			if (ev.Contains("REWARDAPPROVEDINFO"))
        	{
        		ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.APPLOVINREWARDEDVIDEO);
        	}
        	else if (ev.Contains("LOADEDREWARDED"))
        	{
        		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVINREWARDEDVIDEO, RequestState.Completed);
				ObveRia.Instance.onAdLoadSuccess(AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED);
        	}
        	else if (ev.Contains("DISPLAYEDREWARDED"))
        	{
        		ObveRia.Instance.onAdShowSuccess(AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED);
        	}
        	else if (ev.Contains("LOADREWARDEDFAILED"))
        	{
        		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVINREWARDEDVIDEO, RequestState.Failed);
				ObveRia.Instance.onAdLoadFailed(AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED);
        	}
        	else if (ev.Contains("HIDDENREWARDED"))
        	{
        	}
        	
        	// Banner tokens are recognised, but every branch is empty, so banner events end here
        	// with no effect.
        	if (ev.Contains("LOADEDBANNER"))
        	{
        	}
        	else if (ev.Contains("LOADBANNERFAILED"))
        	{
        	}
        	else if (ev.Contains("DISPLAYEDBANNER"))
        	{
        	}
        	else if (ev.Contains("HIDDENBANNER"))
        	{
        	}
        	else if (ev.Contains("LEFTAPPLICATION"))
        	{
        	}
		}
		#region StartAppInterstitial
        /// <summary>
        /// StartApp interstitial callbacks: as with the other networks, a load result updates the
        /// load state before ObveRia is notified.
        /// </summary>
        public void didLoadAd ()
        { 
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.STARTAPPINTERSTITIAL, RequestState.Completed);
    		ObveRia.Instance.onAdLoadSuccess(AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
		public void failedLoadAd (string error)
        { 
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.STARTAPPINTERSTITIAL, RequestState.Failed);
    		ObveRia.Instance.onAdLoadFailed(AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
		public void didShowAd ()
        { 
			ObveRia.Instance.onAdShowSuccess(AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
		/// <summary>
		/// A failure to display is not forwarded, so ObveRia receives neither a show nor a close in
		/// that case.
		/// </summary>
		public void adNotDisplayed ()
        { 
        }
		public void didCloseAd (){ 
			ObveRia.Instance.onAdClosed(AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
		public void didClickAd (){ 
			ObveRia.Instance.onAdClick(AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
		/// <summary>
		/// Video completion is reported as a reward under the interstitial network name, because no
		/// separate StartApp rewarded name is used.
		/// </summary>
		public void didCompleteVideo (){ 
			ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.STARTAPPINTERSTITIAL);
        }
		#endregion
		#region revmobFullscreen
		public void SessionIsStarted(){}
		public void SessionNotStarted(string message){}
		/// <summary>
		/// RevMob passes the ad type as a string, compared exactly and case-sensitively. Only
		/// "Fullscreen" loads are forwarded here, since video and rewarded loads arrive through
		/// VideoLoaded and RewardedVideoLoaded; any other type string is ignored.
		/// </summary>
		public void AdDidReceive(string revMobAdType)
        {
        	if (revMobAdType == "Fullscreen")
        	{
        		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBFULLSCREEN, RequestState.Completed);
				ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL);
        	}
        	else if (revMobAdType == "Video")
        	{
        		
        	}
        	else if (revMobAdType == "RewardedVideo")
        	{

        	}
        }
		public void AdDidFail(string revMobAdType)
        {
        	if (revMobAdType == "Fullscreen")
        	{
        		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBFULLSCREEN, RequestState.Failed);
				ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL);
        	}
        	else if (revMobAdType == "Video")
        	{
        		
        	}
        	else if (revMobAdType == "RewardedVideo")
        	{

        	}
        }
		/// <summary>
		/// Each known ad type maps to its own network name and format; for example, "Video" becomes
		/// REVMOBVIDEO with AdFormat.VIDEO.
		/// </summary>
		public void AdDisplayed(string revMobAdType)
        {
        	if (revMobAdType == "Fullscreen")
        	{
        		ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL);
        	}
        	else if (revMobAdType == "Video")
        	{
        		ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        	}
        	else if (revMobAdType == "RewardedVideo")
        	{
        		ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        	}
        }
		/// <summary>
		/// Clicks on rewarded video are matched but not forwarded.
		/// </summary>
		public void UserClickedInTheAd(string revMobAdType)
        {
        	if (revMobAdType == "Fullscreen")
        	{
        		ObveRia.Instance.onAdClick(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL);
        	}
        	else if (revMobAdType == "Video")
        	{
        		ObveRia.Instance.onAdClick(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        	}
        	else if (revMobAdType == "RewardedVideo")
        	{

        	}
        }
		public void UserClosedTheAd(string revMobAdType)
        {
        	if (revMobAdType == "Fullscreen")
        	{
        		ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL);
        	}
        	else if (revMobAdType == "Video")
        	{
        		ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        	}
        	else if (revMobAdType == "RewardedVideo")
        	{
        		ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        	}
        }
		public void VideoLoaded()
        {
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBVIDEO, RequestState.Completed);
			ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        }
		public void VideoNotCompletelyLoaded()
        {
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBVIDEO, RequestState.Failed);
			ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        }
		/// <summary>
		/// The start of the video is what counts as a successful show for REVMOBVIDEO.
		/// </summary>
		public void VideoStarted()
        {
        	ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO);
        }
		public void VideoFinished(){}
		public void RewardedVideoLoaded()
        {
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBREWARDEDVIDEO, RequestState.Completed);
			ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        }
		public void RewardedVideoNotCompletelyLoaded()
        {
        	ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBREWARDEDVIDEO, RequestState.Failed);
			ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        }
		/// <summary>
		/// Nothing is reported when a rewarded video starts; for this network the show is reported
		/// on completion instead.
		/// </summary>
		public void RewardedVideoStarted()
        {
        }
		public void RewardedVideoFinished(){}
		/// <summary>
		/// Reports show, reward and close in that order within one call, so ObveRia sees the whole
		/// rewarded lifecycle at once even though the start reported nothing.
		/// </summary>
		public void RewardedVideoCompleted()
        {
        	ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        	ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.REVMOBREWARDEDVIDEO);
        	ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED);
        }
		public void RewardedPreRollDisplayed(){}
		public void InstallDidReceive(string message){}
		public void InstallDidFail(string message){}
		public void EulaIsShown(){}
		public void EulaAccepted(){}
		public void EulaRejected(){}
		#endregion
		#region obveRia
		// Fired after an interstitial has been successfully cached and is ready to show.
		public void didCacheInterstitial(string location) 
		{

		}
		// Fired if the interstitial failed to or was unable to load.
		public void didFailToLoadInterstitialEvent(string location) 
		{

		}
		// Fired if the interstitial ad was successfully displayed.
		public void didDisplayInterstitialEvent(string location) 
		{
			// For the ObveRia interstitial, the cache and load-failure callbacks above do nothing,
			// so only display, close and click reach ObveRia, and its load state is not changed
			// from here.
			ObveRia.Instance.onAdShowSuccess(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL);
		}
		// Fired when an interstitial has been dismissed and control is about to be returned to the publisher's app.
		public void didCloseInterstitialEvent(string location) 
		{
			ObveRia.Instance.onAdClosed(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL);
		}
		// Fired when an interstitial was clicked.
		public void didClickInterstitialEvent(string location) 
		{
			ObveRia.Instance.onAdClick(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL);
		}
		// Fired if the rewarded video successfully loads for a given location.
		public void didSucceedToLoadRewardedVideoEvent(string location) 
		{
			// The load state for OBVERIAREWARDEDVIDEO is updated before the success notification,
			// in the same way as the other networks.
			ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.OBVERIAREWARDEDVIDEO, RequestState.Completed);
			ObveRia.Instance.onAdLoadSuccess(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED);
		}
		// Fired when a rewarded video has failed to load.
		public void didFailToLoadRewardedVideoEvent(string location) 
		{
			ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.OBVERIAREWARDEDVIDEO, RequestState.Failed);
			ObveRia.Instance.onAdLoadFailed(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED);
		}
		// Fired when a rewarded video is being displayed
		public void didDisplayRewardedVideoEvent(string location) 
		{
			ObveRia.Instance.onAdShowSuccess(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED);
			
		}
		// Fired when a user has been rewarded on a rewarded video.
		public void didCompleteRewardedVideoEvent(string dataString) 
		{
			// The reward payload arrives as a JSON string, and its "reward" field is cast to a
			// string and converted to an int.
			JSONNode data = JSONNode.Parse(dataString);
			int rewardAmount = 0;
			try
			{
				// If the conversion throws, the exception is swallowed and rewardAmount stays 0;
				// for example, {"reward":"abc"} leaves it at 0.
				rewardAmount = Convert.ToInt32((string)data["reward"]);
			}
			catch{}
			// Completion is reported whatever the outcome of parsing the reward.
			ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.OBVERIAREWARDEDVIDEO);
        }
		// Fired when any rewarded video is dismissed and control has been returned to the app.
		public void didCloseRewardedVideoEvent(string location) 
		{
			ObveRia.Instance.onAdClosed(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED);
		}
		public void didClickRewardedVideoEvent(string location) 
		{
			
		}
		// Fired if some internal error occurs in AppIt-Up SDK.
		public void onAppItUpErrorEvent(string error) 
		{
			
		}

		public void didInitializeEvent(string data) 
		{
			// Convert.ToBoolean accepts "True" or "False" in any letter case; other text throws a
			// FormatException, which is not caught here.
			bool success = Convert.ToBoolean(data);
			// The same initialization result is reported for both the interstitial and the
			// rewarded ObveRia network names, each with the third argument false.
			ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.OBVERIA, success, false);
			ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.OBVERIAREWARDEDVIDEO, success, false);
		}
		#endregion
	}
