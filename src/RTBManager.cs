/*
 * Tracks ad-network bidding requests per scene. initialize builds one RTBScene per CAScene,
 * addressed by array index. fetchAdNetworkFromAPI starts a request through RTBNetworkManager
 * unless one for that scene and format is already in flight. The network manager later calls
 * onRequestFailed or onRequestSucceedWithScene, which record the new state and pass the result to
 * ObveRia. initialize must run first, and every sceneIndex must fall within the array it built.
 */
using UnityEngine;
using SimpleJSON;


public class RTBManager
{
    private RTBScene[] sceneList;

    private static RTBManager _instance;

    public static RTBManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RTBManager();
            }
            return _instance;
        }
    }

    public void initialize(CAScene[] scenesArray)
    {
        // Rebuilding the array resets every scene's states to Idle.
        sceneList = new RTBScene[scenesArray.Length];
        for (int i = 0; i < scenesArray.Length; i++)
        {
            sceneList[i] = new RTBScene(scenesArray[i].placeholderName);
        }
    }

    public void fetchAdNetworkFromAPI(int sceneIndex, AdFormat requestedAdType)
    {
        RequestState requestState = sceneList[sceneIndex].getSceneState(requestedAdType);
        // Only Requested blocks a new call; Idle, Failed and Completed all start a new request, so
        // even a completed scene is fetched again.
        if (requestState != RequestState.Requested)
        {
            getRTBAdNetwork(sceneIndex, requestedAdType);
        }
    }

    public void getRTBAdNetwork(int sceneIndex, AdFormat requestedAdType)
    {
        RTBScene scene = sceneList[sceneIndex];
        // The state is set to Requested before sending, so a second fetch for the same scene and
        // format is skipped while this one runs; formats other than these two neither send nor
        // change state.
        switch (requestedAdType)
        {
            case AdFormat.INTERSTITIAL:
                scene.interstitialLoadState = RequestState.Requested;
                RTBNetworkManager.Instance.SendPostRequest(AdFormat.INTERSTITIAL, sceneIndex, scene.placeholderName);
                break;
            case AdFormat.REWARDED:
                scene.rewardedLoadState = RequestState.Requested;
                RTBNetworkManager.Instance.SendPostRequest(AdFormat.REWARDED, sceneIndex, scene.placeholderName);
                break;
        }
    }

    public void onRequestFailed(AdFormat requestedAdType, int sceneIndex)
    {
        RTBScene scene = sceneList[sceneIndex];
        // Formats other than INTERSTITIAL and REWARDED record nothing and are not reported to
        // ObveRia.
        switch (requestedAdType)
        {
            case AdFormat.INTERSTITIAL:
                scene.interstitialLoadState = RequestState.Failed;
                ObveRia.Instance.onGetRTBFail(requestedAdType, sceneIndex);
                break;
            case AdFormat.REWARDED:
                scene.rewardedLoadState = RequestState.Failed;
                ObveRia.Instance.onGetRTBFail(requestedAdType, sceneIndex);
                break;
        }
    }

    public void onRequestSucceedWithScene(AdFormat requestedAdType, int sceneIndex, CAScene caScene)
    {
        RTBScene scene = sceneList[sceneIndex];
        // The state is marked Completed even when caScene is null, since convertResponseToScene
        // can return null.
        switch (requestedAdType)
        {
            case AdFormat.INTERSTITIAL:
                scene.interstitialLoadState = RequestState.Completed;
                ObveRia.Instance.onGetRTBSuccess(requestedAdType, sceneIndex, caScene);
                break;
            case AdFormat.REWARDED:
                scene.rewardedLoadState = RequestState.Completed;
                ObveRia.Instance.onGetRTBSuccess(requestedAdType, sceneIndex, caScene);
                break;
        }
    }
}
