/*
 * Runs the bidding HTTP exchange for RTBManager. SendPostRequest starts a coroutine on ObveRia
 * that builds a JSON body from the bundle ID, SDK version, stored region, platform, scene and ad
 * format. The body is compressed and sent through the scene's NetworkLayer. The coroutine then
 * waits about three seconds of frame time, decompresses the reply when its headers say so, and
 * parses it. A reply whose message contains "completed" becomes a CAScene listing network IDs in
 * order; the outcome goes back to RTBManager as onRequestFailed or onRequestSucceedWithScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.Networking;
using System.Reflection;

// This class takes care of the network calls regarding Ad Networks in Unity
public class RTBNetworkManager
{
    // Make it Singleton
    private static RTBNetworkManager _instance;
    public static RTBNetworkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RTBNetworkManager();
            }
            return _instance;
        }
    }

    // get ad networks from API
    public void SendPostRequest(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        // The coroutine runs on ObveRia's MonoBehaviour, so this plain class can wait across
        // frames, and it stops if that object's coroutines stop.
        ObveRia.Instance.StartCoroutine(getAdNetworksListFromAPI(requestedAdType, sceneIndex, sceneID));
    }

    WWW NetworkCall(int url, string strJson)
    {
        // The scene is searched for a NetworkLayer on every call; with none found, null comes back
        // and the coroutine reports failure at once.
        NetworkLayer network = GameObject.FindObjectOfType<NetworkLayer>();
        if (network != null)
        {
            return network.syncWithServer(url, strJson);
        }
        return null;
    }

    IEnumerator getAdNetworksListFromAPI(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        JSONClass rtbRequestJson = new JSONClass();
        rtbRequestJson.Add("package", ObveRia.Instance.bundleIdentifier);
        rtbRequestJson.Add("sdkVersion", CAConstants.sdkVersionID);
        rtbRequestJson["region"] = PlayerPrefs.GetString("ObveRia_Region", "");
        // Enums are sent as their integer codes, so reordering the platform, PlaceholderName or
        // AdFormat enums changes what the server receives.
        rtbRequestJson["store"].AsInt = (int)ObveRia.Instance.platform;
        rtbRequestJson["sceneID"].AsInt = (int)sceneID;
        rtbRequestJson["adType"].AsInt = (int)requestedAdType;

        string compressedJson = CAAdnetworkUtils.CompressJson(rtbRequestJson.ToString());

        WWW www = NetworkCall(3, compressedJson);
        if (www == null)
        {
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            yield break;
        }

        // The timer sums Time.deltaTime, which follows Time.timeScale; with timeScale at 0 it
        // never advances, and the wait only ends when the request finishes.
        float timer = 0f;
        float timeOut = 3f;
        bool failed = false;
        while (!www.isDone)
        {
            // Checked before adding, so with one-second frames the timer reaches 3, is not over 3,
            // and the loop gives up at 4.
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        // A timeout and a transport error share this branch, and both are logged with the same
        // timed-out text.
        if (failed || !string.IsNullOrEmpty(www.error))
        {
            // error handling part
            CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "RTB API Response Timed Out...", www.error, "");
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            www.Dispose();
            yield break;
        }
        else
        {
            string responsestring = getResponseString(www);
            www.Dispose();
            JSONNode rtbResponse = JSON.Parse(responsestring);

            if (rtbResponse != null)
            {
                // This is a substring test on the node's text, not an equality check on the value.
                if ((rtbResponse["message"] != null) && (rtbResponse["message"].ToString().Contains("completed")))
                {
                    // save session token on local memory after successfull response
                    if (rtbResponse["sessionToken"] != null)
                    {
                        // The token persists in PlayerPrefs across sessions and is overwritten by
                        // each successful reply that includes one.
                        PlayerPrefs.SetString("sessionToken", rtbResponse["sessionToken"]);
                    }

                    // convertResponseToScene checks the message again, so on this path it always
                    // builds a scene.
                    RTBManager.Instance.onRequestSucceedWithScene(requestedAdType, sceneIndex, convertResponseToScene(rtbResponse, requestedAdType));
                }
                else
                {
                    RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
                }
            }
            else
            {
                RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            }
        }
    }

    // conversion part for compress response
    string getResponseString(WWW www)
    {
        string encoding = null;
        var respHeaders = www.responseHeaders;

        // Only these two exact spellings are tried, and Content-Encoding wins when both are
        // present.
        if (respHeaders.ContainsKey("Content-Encoding"))
        {
            encoding = respHeaders["Content-Encoding"];
        }
        else if (respHeaders.ContainsKey("CONTENT-ENCODING"))
        {
            encoding = respHeaders["CONTENT-ENCODING"];
        }

        // A missing header becomes empty, and lower-casing makes the test case-insensitive; for
        // example, "GZIP" matches "gzip".
        encoding = (encoding ?? "").ToLower();

        if (encoding.Equals("gzip") || encoding.Equals("binary/octet stream"))
        {
            string uncompressedResponse = "";
            try
            {
                uncompressedResponse = CAAdnetworkUtils.UnZip(www.text);
            }
            catch (System.Exception e)
            {
                uncompressedResponse = "";
                CALogManager.Instance.Log(CALogManager.LogType.INFO, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Uncompression gave error..." + e.Message, "");
            }

            return uncompressedResponse;
        }
        return www.text;
    }


    // convert response to CAScene class

    CAScene convertResponseToScene(JSONNode response, AdFormat requestedAdType)
    {
        CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "convertResponseToScene", "Response  : " + response.ToString(), "");
        CAScene caScene = null;
        // Returns null unless the message contains "completed".
        if ((response["message"] != null) && (response["message"].ToString().Contains("completed")))
        {
            caScene = new CAScene();
            // response conversion part
            if (requestedAdType == AdFormat.INTERSTITIAL)
            {
                caScene.interstitialAndVideoDetails = new CAInterstitialMediationDetails();
                // Only the first entry of sequences is read, and each item's adID is cast to the
                // enum in list order; for example, items with adID 2 then 5 give networkList
                // [(AdNetworkNameInterstitial)2, (AdNetworkNameInterstitial)5].
                caScene.interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[response["sequences"][0]["interstitialAndVideo"].Count];

                for (int i = 0; i < response["sequences"][0]["interstitialAndVideo"].Count; i++)
                {
                    caScene.interstitialAndVideoDetails.networkList[i] = (AdNetworkNameInterstitial)(response["sequences"][0]["interstitialAndVideo"][i]["adID"].AsInt);
                }
            }
            else if (requestedAdType == AdFormat.REWARDED)
            {
                caScene.rewardedVideoDetails = new CARewardedVideoMediationDetails();
                // Built the same way from rewardedVideo; any other format returns a CAScene with
                // neither details object set.
                caScene.rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[response["sequences"][0]["rewardedVideo"].Count];

                for (int i = 0; i < response["sequences"][0]["rewardedVideo"].Count; i++)
                {
                    caScene.rewardedVideoDetails.networkList[i] = (AdNetworkNameRewardedVideo)(response["sequences"][0]["rewardedVideo"][i]["adID"].AsInt);
                }
            }
        }
        return caScene;
    }

}
