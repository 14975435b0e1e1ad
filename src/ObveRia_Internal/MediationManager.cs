/*
 * Builds one shared AdNetwork object per configured network name, starts their initialization, and
 * routes per-scene requests to show, load, hide or configure banner, native, interstitial and
 * rewarded ads. The scene index used by every public method is a position in scenesArray, and each
 * scene's config says which networks serve it. MediationManager holds the table, the banner
 * tracking and the callbacks that networks report back through. PriorityMediationManager adds the
 * waterfall: it walks a scene's network list in order, calls showAd on each entry until one
 * succeeds, and advances the rewarded list when a load fails. initialize must run after
 * scenesArray is set and before any show or load call, because every lookup reads the table it
 * fills. Per-network fields such as shownForSceneIndex, loadedForPlaceholderIndex and isFailOver
 * carry state from a show or load request to the callback that later reports its result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ObveRia_Internal
{
    /// <summary>
    /// Shared state and the non-waterfall logic; the virtual members return false or do nothing
    /// until a subclass overrides them.
    /// </summary>
    public class MediationManager
    {
        /// <summary>
        /// Passed to every network's initialize coroutine together with uniqueDeviceID and
        /// userConsent.
        /// </summary>
        public string listenerObjectName = "";
        public string uniqueDeviceID;
        /// <summary>
        /// Keyed by boxed AdNetworkName values, holding one AdNetwork per name that every scene and
        /// format naming it shares. The Hashtable indexer returns null for an absent key.
        /// </summary>
        public Hashtable adNetworksObjHashTable = new Hashtable();
        public AdNetworkFactory adNetworkFactory = new AdNetworkFactory();
        /// <summary>
        /// The index passed to show, load and configure methods is a position in this array; the
        /// public native and banner methods check it against Length, while the RTB and callback
        /// paths index it directly.
        /// </summary>
        public CAScene[] scenesArray;
        /// <summary>
        /// When true, only networks whose format is REWARDED are initialized, and banner, native
        /// and interstitial show calls return without doing anything.
        /// </summary>
        public bool isHideAds;
        public bool isCOPPA;
        /// <summary>
        /// Defaults to true and is forwarded unchanged to each network's initialize call.
        /// </summary>
        public bool userConsent = true;
        /// <summary>
        /// Selects the RTB branch of initialize, which fills the table with every network name
        /// instead of only the ones the scenes list.
        /// </summary>
        public bool isRTB;
        /// <summary>
        /// Banner network this class treats as on screen; NONE means none. It is cast numerically
        /// to AdNetworkName for table lookups, so banner enum values must match the AdNetworkName
        /// values they stand for.
        /// </summary>
        private AdNetworkNameBanner currentVisibleBanner = AdNetworkNameBanner.NONE;
        private List<int> pendingInterstitialReqSceneIndexList = new List<int>();
        private List<int> pendingRewardedReqSceneIndexList = new List<int>();

        #region overrideMethods

        /// <summary>
        /// Base returns false; PriorityMediationManager checks the scene's interstitial list.
        /// </summary>
        public virtual bool isInterstitialAvailable(int index)
        {
            return false;
        }

        public virtual bool isRewardedVideoAvailable(int index)
        {
            return false;
        }

        public virtual void showInterstitial(int index)
        {
        }

        /// <summary>
        /// Base ignores load failures; PriorityMediationManager moves a rewarded load on to the
        /// next list entry.
        /// </summary>
        public virtual void onAdLoadFailed(AdNetworkName placeholderName)
        {
        }

        public virtual void showRewardedVideo(int index)
        {
        }

        public virtual void loadRewardedVideo(int index)
        {
        }

        #endregion

        /// <summary>
        /// Sets up IDs, fills the table, then starts initialization coroutines. It returns true
        /// when table building reported success. Initialization finishes later through
        /// onAdNetworkInitialized, so a true result does not mean any network is ready.
        /// </summary>
        public bool initialize()
        {
            // Paired with the Stop call just before return, so profiling covers the whole setup.
            ObveRia.Instance.myProfiler.Start(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            bool status = false;
            // setup all ad network IDs
            adNetworkFactory.setupAdNetworkIDs();

            // In RTB mode the network order comes from the server later, so every known network is
            // created up front. RTBManager is initialized and per-scene interstitial fetches start
            // whether or not building the table succeeded.
            if (isRTB)
            {
                if (createAdNetworkHashTableForRTB())
                {
                    inititalizeAdNetworks();
                    status = true;
                }

                RTBManager.Instance.initialize(scenesArray);
                // Starts one interstitial fetch per scene only after RTBManager.initialize has
                // received the scenes.
                loadInterstitialsForAllScenes();
            }
            else
            {
                // create an instance of ad network
                if (createAdNetworkHashTable())
                {
                    inititalizeAdNetworks();
                    status = true;
                }
            }

            ObveRia.Instance.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            return status;
        }

        /// <summary>
        /// Requests an interstitial from each stored interstitial network that has no initialize
        /// callback; networks with one are skipped here.
        /// </summary>
        public void loadAllInterstitials()
        {
            ObveRia.Instance.myProfiler.Start(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            foreach (DictionaryEntry element in adNetworksObjHashTable)
            {
                AdNetwork element_AdNetwork = (AdNetwork)element.Value;

                // With isHideAds true only REWARDED entries pass this test, but the inner test
                // needs INTERSTITIAL, so nothing is requested while ads are hidden.
                if (isHideAds == false || element_AdNetwork.format == AdFormat.REWARDED)
                {
                    if (element_AdNetwork != null && element_AdNetwork.hasInitializeCallback == false && element_AdNetwork.format == AdFormat.INTERSTITIAL)
                    {
                        CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Requesting ad " + element_AdNetwork.networkName);

                        element_AdNetwork.requestAd(PlaceholderName.None);
                    }
                }
            }

            ObveRia.Instance.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }

        #region PRIVATE_METHODS

        /// <summary>
        /// For each scene it adds the banner and native networks if enabled, every interstitial and
        /// rewarded list entry, and both failover networks. The first scene to name a network
        /// creates it and later scenes reuse it. If one name is a banner in scene 0 and an
        /// interstitial in scene 1, the banner instance is kept. When the factory returns null the
        /// key stays absent.
        /// </summary>
        public bool createAdNetworkHashTable()
        {
            // Create hash table of adtype class with adtype enum name
            bool returnBool = true;

            foreach (CAScene element in scenesArray)
            {
                // mapping banner ad network
                if (element.bannerDetails.enabled == true)
                {
                    // Banner names are cast numerically into the shared AdNetworkName key space.
                    AdNetworkName adNetwork = (AdNetworkName)element.bannerDetails.adType;
                    if (!adNetworksObjHashTable.ContainsKey(adNetwork))
                    {
                        AdNetwork adNetworkBanner = adNetworkFactory.getBannerInstance(adNetwork);
                        if (adNetworkBanner != null)
                        {
                            adNetworksObjHashTable[adNetwork] = adNetworkBanner;
                        }
                    }
                }

                // mapping native ad network
                if (element.nativeDetails.enabled == true)
                {
                    AdNetworkName adNetwork = (AdNetworkName)element.nativeDetails.adType;
                    if (!adNetworksObjHashTable.ContainsKey(adNetwork))
                    {
                        AdNetwork adNetworkNative = adNetworkFactory.getNativeAdInstance(adNetwork);
                        if (adNetworkNative != null)
                        {
                            adNetworksObjHashTable[adNetwork] = adNetworkNative;
                        }
                    }
                }

                // Entries are created with getAdNetworkInstance, unlike banners and natives, which
                // use their own factory methods.
                foreach (AdNetworkNameInterstitial element2 in element.interstitialAndVideoDetails.networkList)
                {
                    if (!adNetworksObjHashTable.ContainsKey((AdNetworkName)element2))
                    {
                        AdNetwork adNetworkInter = adNetworkFactory.getAdNetworkInstance((AdNetworkName)element2);
                        if (adNetworkInter != null)
                        {
                            adNetworksObjHashTable[(AdNetworkName)element2] = adNetworkInter;
                        }
                    }
                }

                foreach (AdNetworkNameRewardedVideo element2 in element.rewardedVideoDetails.networkList)
                {
                    if (!adNetworksObjHashTable.ContainsKey((AdNetworkName)element2))
                    {
                        AdNetwork adNetworkInter = adNetworkFactory.getAdNetworkInstance((AdNetworkName)element2);
                        if (adNetworkInter != null)
                        {
                            adNetworksObjHashTable[(AdNetworkName)element2] = adNetworkInter;
                        }
                    }
                }

                // The failover network is added even when it does not appear in the scene's
                // interstitial list.
                AdNetworkNameInterstitial failOverAdNetwork_inter = element.interstitialAndVideoDetails.failOver;
                if (!adNetworksObjHashTable.ContainsKey((AdNetworkName)failOverAdNetwork_inter))
                {
                    AdNetwork adNetworkInter = adNetworkFactory.getAdNetworkInstance((AdNetworkName)failOverAdNetwork_inter);
                    if (adNetworkInter != null)
                    {
                        adNetworksObjHashTable[(AdNetworkName)failOverAdNetwork_inter] = adNetworkInter;
                    }
                }

                // Same for the rewarded failover network.
                AdNetworkNameRewardedVideo failOverAdNetwork_video = element.rewardedVideoDetails.failOver;
                if (!adNetworksObjHashTable.ContainsKey((AdNetworkName)failOverAdNetwork_video))
                {
                    AdNetwork adNetworkInter = adNetworkFactory.getAdNetworkInstance((AdNetworkName)failOverAdNetwork_video);
                    if (adNetworkInter != null)
                    {
                        adNetworksObjHashTable[(AdNetworkName)failOverAdNetwork_video] = adNetworkInter;
                    }
                }
            }
            return returnBool;
        }

        /// <summary>
        /// Adds enabled banner and native networks per scene first, so those names keep their
        /// banner or native instance. Every other AdNetworkName value is then added through
        /// getAdNetworkInstance, whatever the scenes list.
        /// </summary>
        public bool createAdNetworkHashTableForRTB()
        {
            // Create hash table of adtype class with adtype enum name
            bool returnBool = true;

            foreach (CAScene element in scenesArray)
            {
                // mapping banner ad network
                if (element.bannerDetails.enabled == true)
                {
                    AdNetworkName adNetwork = (AdNetworkName)element.bannerDetails.adType;
                    if (!adNetworksObjHashTable.ContainsKey(adNetwork))
                    {
                        AdNetwork adNetworkBanner = adNetworkFactory.getBannerInstance(adNetwork);
                        if (adNetworkBanner != null)
                        {
                            adNetworksObjHashTable[adNetwork] = adNetworkBanner;
                        }
                    }
                }

                // mapping native ad network
                if (element.nativeDetails.enabled == true)
                {
                    AdNetworkName adNetwork = (AdNetworkName)element.nativeDetails.adType;
                    if (!adNetworksObjHashTable.ContainsKey(adNetwork))
                    {
                        AdNetwork adNetworkNative = adNetworkFactory.getNativeAdInstance(adNetwork);
                        if (adNetworkNative != null)
                        {
                            adNetworksObjHashTable[adNetwork] = adNetworkNative;
                        }
                    }
                }
            }

            // Enum.GetValues returns every declared AdNetworkName member, so names the factory
            // cannot build are simply skipped below.
            AdNetworkName[] enumArray = (AdNetworkName[])System.Enum.GetValues(typeof(AdNetworkName));

            foreach (AdNetworkName element in enumArray)
            {
                if (!adNetworksObjHashTable.ContainsKey(element))
                {
                    AdNetwork adNetworkInter = adNetworkFactory.getAdNetworkInstance(element);
                    if (adNetworkInter != null)
                    {
                        adNetworksObjHashTable[element] = adNetworkInter;
                    }
                }
            }

            return returnBool;

        }

        /// <summary>
        /// Starts each stored network's initialize coroutine on the ObveRia instance, then adds and
        /// starts an OBVERIA network when neither OBVERIA nor OBVERIAREWARDEDVIDEO is present. That
        /// insert happens after the loop because a Hashtable must not change while it is being
        /// enumerated.
        /// </summary>
        public void inititalizeAdNetworks()
        {
            foreach (DictionaryEntry element in adNetworksObjHashTable)
            {
                AdNetwork element_AdNetwork = (AdNetwork)element.Value;

                // With isHideAds true only REWARDED-format networks get started; the others stay
                // in the table with isInitialized left as it is.
                if (isHideAds == false || (element_AdNetwork.format == AdFormat.REWARDED))
                {
                    if (element_AdNetwork != null)
                    {
                        CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Initializing ad " + element_AdNetwork.networkName);

                        // The coroutine runs over later frames; isInitialized is set when the
                        // network reports back through onAdNetworkInitialized.
                        ObveRia.Instance.StartCoroutine(element_AdNetwork.initialize(listenerObjectName, uniqueDeviceID, userConsent));
                    }
                    else
                    {
                        CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "NULL ad " + element_AdNetwork.networkName);
                    }
                }
            }

            // Checked after the loop, so an OBVERIA entry already created from scene config is
            // neither replaced nor started twice.
            if (!adNetworksObjHashTable.ContainsKey(AdNetworkName.OBVERIA) && !adNetworksObjHashTable.ContainsKey(AdNetworkName.OBVERIAREWARDEDVIDEO))
            {
                AdNetwork obveRiaAdNetwork = adNetworkFactory.getAdNetworkInstance(AdNetworkName.OBVERIA);
                if (obveRiaAdNetwork != null)
                {
                    adNetworksObjHashTable[AdNetworkName.OBVERIA] = obveRiaAdNetwork;
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Initializing ad " + obveRiaAdNetwork.networkName);
                    ObveRia.Instance.StartCoroutine(obveRiaAdNetwork.initialize(listenerObjectName, uniqueDeviceID, userConsent));
                }
                else
                {
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "NULL ad " + AdNetworkName.OBVERIA);
                }
            }
        }

        /// <summary>
        /// Asks RTBManager for the interstitial network of each scene index from 0 to Length - 1.
        /// </summary>
        private void loadInterstitialsForAllScenes()
        {
            for (int i = 0; i < scenesArray.Length; i++)
            {
                RTBManager.Instance.fetchAdNetworkFromAPI(i, AdFormat.INTERSTITIAL);
            }
        }

        /// <summary>
        /// Shows the scene's configured banner. Example: if banner A is tracked and the scene also
        /// wants A, nothing is requested again and only the scene tracking is updated. If it wants
        /// B, A is hidden, then B is requested and shown.
        /// </summary>
        public void showBanner(int sceneIndex)
        {
            if (isHideAds == false)
            {
                // Only the upper bound is checked here.
                if (sceneIndex < scenesArray.Length)
                {
                    if (scenesArray[sceneIndex].bannerDetails.enabled == true)
                    {
                        CAScene currentScene = scenesArray[sceneIndex];

                        AdNetwork currentNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.bannerDetails.adType];

                        // With no banner tracked, the scene's network is requested and shown
                        // directly.
                        if (currentVisibleBanner != AdNetworkNameBanner.NONE)
                        {
                            if ((AdNetworkName)currentVisibleBanner != currentNetwork.networkName)
                            {
                                AdNetwork visibleNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentVisibleBanner];

                                if (visibleNetwork != null)
                                {
                                    visibleNetwork.hideBanner();
                                }

                                currentNetwork.requestBanner(currentScene.bannerDetails.size, currentScene.bannerDetails.position);
                                currentNetwork.showBanner();
                            }
                        }
                        else
                        {
                            currentNetwork.requestBanner(currentScene.bannerDetails.size, currentScene.bannerDetails.position);
                            currentNetwork.showBanner();
                        }

                        // Recorded even when the same banner stays up, so later impression and
                        // click callbacks report against the latest scene.
                        currentNetwork.shownForPlaceholder = currentScene.placeholderName;
                        currentNetwork.shownForSceneIndex = sceneIndex;

                        // The tracked banner is updated whichever branch ran.
                        currentVisibleBanner = currentScene.bannerDetails.adType;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the tracked banner and clears its scene tracking. The tracked value is reset to
        /// NONE even when the lookup fails, so a later showBanner starts fresh.
        /// </summary>
        public void hideBanner()
        {
            if (currentVisibleBanner != AdNetworkNameBanner.NONE)
            {
                AdNetwork currentNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentVisibleBanner];

                if (currentNetwork != null)
                {
                    currentNetwork.hideBanner();
                    currentNetwork.shownForPlaceholder = PlaceholderName.None;
                    currentNetwork.shownForSceneIndex = -1;
                }
                else
                {
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "unable to hide Banner");
                }
            }

            currentVisibleBanner = AdNetworkNameBanner.NONE;
        }

        /// <summary>
        /// RTB waterfall over the scene's interstitial list, using the order onGetRTBSuccess copied
        /// in. It works like showInterstitialWithPriority but leaves IsSessionStart unchanged.
        /// Example with list [A, B, C]: A is tried, then B if A fails; C is flagged as failover
        /// before its attempt.
        /// </summary>
        public void showAdForRTB(AdFormat adType, int index)
        {
            AdNetworkName adName = AdNetworkName.EMPTY;

            CAScene currentScene = scenesArray[index];

            int networkListCount = currentScene.interstitialAndVideoDetails.networkList.Length;

            for (int i = 0; i < networkListCount; i++)
            {
                // skipFirst and IsFirst do not change inside the loop, so either every entry
                // passes or the first pass logs and stops without showing anything.
                if (!currentScene.interstitialAndVideoDetails.skipFirst || ! currentScene.interstitialAndVideoDetails.IsFirst)
                {


                    adName = ((AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[i]);
                    if (!adName.Equals(AdNetworkName.EMPTY))
                    {
                        AdNetwork currentNetwork = (AdNetwork)adNetworksObjHashTable[adName];

                        if (currentNetwork != null)
                        {
                            // Only the last entry is flagged, so onAdShowFailed can tell when the
                            // whole waterfall has failed.
                            if (i == networkListCount - 1)
                            {
                                currentNetwork.isFailOver = true;
                            }

                            // A true result from showAd ends the waterfall; EMPTY names and names
                            // missing from the table are passed over.
                            if (showAd(adName, index))
                            {
                                break;
                            }
                        }
                    }
                }
                else {
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "showAdForRTB", "skipping Ad due to skip first is true and is first Ad", "");
                    break;
                }
            }
        }

        /// <summary>
        /// Shows one network for one scene and returns whether it worked. Networks with a request
        /// callback must already hold a Completed load; the others are asked to show directly. On
        /// any failure it reports through ObveRia.Instance.onAdShowFailed.
        /// </summary>
        public bool showAd(AdNetworkName networkName, int sceneIndex)
        {
            bool status = true;

            CAScene currentScene = scenesArray[sceneIndex];

            AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[networkName];

            CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "showAd", "Start");
           
            // Set before any check so that show, click, close and failure callbacks can find the
            // scene later.
            adNetwork.shownForPlaceholder = currentScene.placeholderName;
            adNetwork.shownForSceneIndex = sceneIndex;

            if (adNetwork.hasRequestCallback == true)
            {
                if (adNetwork.isInitialized == true)
                {


                    // Under the Priority mechanism the failover flag is cleared while the request
                    // is saved, so it is saved as a normal request, and set again right after.
                    bool IsPriorityMechanism = false;
                    if (adNetwork.isFailOver)
                    {
                        if (ObveRia.Instance.getShowAdMechanism() == ObveRiaShowAdMechanism.Priority)
                        {
                            adNetwork.isFailOver = false;
                            IsPriorityMechanism = true;
                        }
                    }

                    //save session request here
                    CAAdnetworkUtils.saveAdNetworkRequest(adNetwork, currentScene.IsSessionStart);

                    if (IsPriorityMechanism)
                    {
                        if (ObveRia.Instance.getShowAdMechanism() == ObveRiaShowAdMechanism.Priority)
                        {
                            adNetwork.isFailOver = true;
                        }
                    }

                    // Only the first request after showInterstitial or showRewardedVideo is saved
                    // as a session start; later waterfall entries are saved without it.
                    currentScene.IsSessionStart = false;

                    // The load state goes back to Idle even if showAd fails, so each loaded ad is
                    // used for one attempt and the next show needs a new load.
                    if (adNetwork.isAdLoaded == RequestState.Completed)
                    {
                        if (adNetwork.showAd() == false)
                        {
                            status = false;
                        }

                        adNetwork.isAdLoaded = RequestState.Idle;
                    }
                    else
                    {
                        status = false;

                        // Starts a new load unless one is already running. Rewarded networks are
                        // left alone because their loads go through loadRewardedVideo and the
                        // onAdLoadFailed chain.
                        if (adNetwork.isAdLoaded != RequestState.Requested && adNetwork.format != AdFormat.REWARDED)
                        {
                            adNetwork.requestAd(PlaceholderName.None);
                        }
                    }
                }
                else
                {
                    status = false;
                }
            }
            else
            {
                // Networks without a request callback are only required to be initialized; their
                // load state is not checked.
                if (adNetwork.isInitialized == true)
                {
                    bool IsPriorityMechanism = false;
                    if (adNetwork.isFailOver)
                    {
                        if (ObveRia.Instance.getShowAdMechanism() == ObveRiaShowAdMechanism.Priority)
                        {
                            adNetwork.isFailOver = false;
                            IsPriorityMechanism = true;
                        }
                    }

                    //save session request here
                    CAAdnetworkUtils.saveAdNetworkRequest(adNetwork, currentScene.IsSessionStart);

                    if (IsPriorityMechanism)
                    {
                        if (ObveRia.Instance.getShowAdMechanism() == ObveRiaShowAdMechanism.Priority)
                        {
                            adNetwork.isFailOver = true;
                        }
                    }


                    currentScene.IsSessionStart = false;

                    status = adNetwork.showAd();
                }
                else
                {
                    status = false;
                }
            }
            // Reached for every false result, including not initialized or not loaded, so each
            // failed waterfall entry is reported once.
            if (!status)
            {
                ObveRia.Instance.onAdShowFailed(adNetwork.networkName, adNetwork.format);
            }

            CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "showAd", "End");
            return status;
        }

        /// <summary>
        /// Applies a server-ordered network list to one scene. The list is copied into a new array
        /// so the scene does not share scene_new's array. For rewarded it then loads the first
        /// entry. A null scene or any other format changes nothing.
        /// </summary>
        public void onGetRTBSuccess(AdFormat adType, int index, CAScene scene_new)
        {
            if (scene_new == null)
                return;


            if (adType == AdFormat.INTERSTITIAL)
            {
                int count = scene_new.interstitialAndVideoDetails.networkList.Length;
                scenesArray[index].interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[count];

                for (int i = 0; i < count; i++)
                {
                    scenesArray[index].interstitialAndVideoDetails.networkList[i] = scene_new.interstitialAndVideoDetails.networkList[i];
                }
            }
            else if (adType == AdFormat.REWARDED)
            {
                int count = scene_new.rewardedVideoDetails.networkList.Length;
                scenesArray[index].rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[count];

                for (int i = 0; i < count; i++)
                {
                    scenesArray[index].rewardedVideoDetails.networkList[i] = scene_new.rewardedVideoDetails.networkList[i];
                }

                loadRewardAdForRTB(index);
            }
        }

        /// <summary>
        /// A failed interstitial fetch keeps the current list; a failed rewarded fetch still starts
        /// a load from the list the scene already has.
        /// </summary>
        public void onGetRTBFail(AdFormat adType, int index)
        {
            if (adType == AdFormat.REWARDED)
            {
                loadRewardAdForRTB(index);
            }
        }

        /// <summary>
        /// Restarts the scene's rewarded chain at entry 0 and records the scene on that network, so
        /// a failure callback can continue the chain. The load is requested only when the network
        /// is initialized and not already Completed or Requested.
        /// </summary>
        public void loadRewardAdForRTB(int index)
        {
            // get first ad unit for ad network & request ad

            CAScene currentScene = scenesArray[index];

            // An empty list would make index 0 out of range, so it returns first.
            if (currentScene.rewardedVideoDetails.networkList.Length == 0)
            {
                return;
            }

            currentScene.rewardedVideoDetails.Count = 0;

            // Count was just reset, so this is always the first entry.
            AdNetworkName rewardedNetwork = ((AdNetworkName)currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count]);

            if (rewardedNetwork.Equals(AdNetworkName.EMPTY))
            {
                return;
            }

            AdNetwork network = (AdNetwork)adNetworksObjHashTable[rewardedNetwork];

            // The scene index is recorded even when the network is not yet initialized and no
            // request is made.
            if (network != null)
            {
                network.loadedForPlaceholderIndex = index;
            }

            if (network != null && network.isInitialized == true && network.isAdLoaded != RequestState.Completed && network.isAdLoaded != RequestState.Requested)
            {
                network.requestAd(currentScene.placeholderName);
            }
        }

        /// <summary>
        /// Clearing the scene index ends the rewarded fallback chain, because onAdLoadFailed only
        /// continues when the index is not -1.
        /// </summary>
        public void onAdLoadSuccess(AdNetworkName type)
        {
            AdNetwork network = (AdNetwork)adNetworksObjHashTable[type];

            network.loadedForPlaceholderIndex = -1;

            network.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, network.networkName.ToString());
        }

        /// <summary>
        /// Clears scene tracking on close. For non-banner formats it also clears the failover flag,
        /// and non-rewarded networks request their next ad at once so an interstitial is ready
        /// again.
        /// </summary>
        public void onAdClosed(AdNetworkName type, AdFormat format)
        {
            AdNetwork network = (AdNetwork)adNetworksObjHashTable[type];
            network.shownForPlaceholder = PlaceholderName.None;
            network.shownForSceneIndex = -1;

            if (format != AdFormat.BANNER)
            {
                network.isFailOver = false;
                if (network.format != AdFormat.REWARDED)
                {
                    AdNetwork adNetwork = getAdNetworkFromHashTable(type);

                    if (adNetwork != null)
                    {
                        adNetwork.requestAd(PlaceholderName.None);
                    }
                }
            }
        }

        /// <summary>
        /// Click recording, scene lookup and clearing of tracking are done in saveAdNetworkClick.
        /// </summary>
        public void onAdClick(AdNetworkName type, AdFormat format)
        {
            saveAdNetworkClick(type, format);
        }

        /// <summary>
        /// Records an impression for the scene the network was shown for, which showAd, showBanner
        /// or showNativeAd must have set. IsSessionStart is forced true for the save, so every
        /// impression is saved with it, and then cleared.
        /// </summary>
        public void onAdShowSuccess(AdNetworkName name, AdFormat format)
        {
            AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[name];

            CAScene currentScene = scenesArray[adNetwork.shownForSceneIndex];

            currentScene.IsSessionStart = true;
            saveAdNetworkImpression(adNetwork, currentScene.IsSessionStart);
            currentScene.IsSessionStart = false;
            adNetwork.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, adNetwork.networkName.ToString());
        }

        /// <summary>
        /// When the failing network was the last waterfall entry, mediation stats are sent with
        /// argument 2. For non-banner formats the network's scene tracking and failover flag are
        /// cleared.
        /// </summary>
        public void onAdShowFailed(AdNetworkName networkName, AdFormat format)
        {
            AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[networkName];

            if (adNetwork.isFailOver)
            {
                ObveRia.Instance.StartCoroutine(ServerConfig.Instance.sendMediationStats(2));
            }
            if (format != AdFormat.BANNER)
            {
                adNetwork.shownForPlaceholder = PlaceholderName.None;
                adNetwork.shownForSceneIndex = -1;
                adNetwork.isFailOver = false;
            }

            adNetwork.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, adNetwork.networkName.ToString());
        }

        #endregion

        /// <summary>
        /// Passes the scene's native ad views to its configured native network. Unlike the AdMob
        /// variant it does not check isHideAds.
        /// </summary>
        public void ConfigureFacebookNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName,
            Text socialContext, Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage,
            Button callToActionButton)
        {
            if (sceneIndex < scenesArray.Length)
            {
                if (scenesArray[sceneIndex].nativeDetails.enabled == true)
                {
                    CAScene currentScene = scenesArray[sceneIndex];

                    AdNetwork nativeAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.nativeDetails.adType];

                    if (nativeAdNetwork != null)
                    {
                        nativeAdNetwork.configureNativeAd(sceneIndex, unityGameObject, advertiserName, socialContext,
                            body, sponsored, status, mediaView, iconImage, callToActionButton);
                    }
                    else
                    {
                        CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "configureFacebookNativeAd",
                            "Native Ad NULL");
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the Facebook variant, but it passes two image strings, and it does
        /// nothing while ads are hidden.
        /// </summary>
        public void configureAdmobNativeAd(int sceneIndex, GameObject unityGameObject, string img1, string img2)
        {
            if (isHideAds == false)
            {
                if (sceneIndex < scenesArray.Length)
                {
                    if (scenesArray[sceneIndex].nativeDetails.enabled == true)
                    {
                        CAScene currentScene = scenesArray[sceneIndex];

                        AdNetwork nativeAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.nativeDetails.adType];

                        if (nativeAdNetwork != null)
                        {
                            nativeAdNetwork.configureNativeAd(unityGameObject, img1, img2);
                        }
                        else
                        {
                            CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name,
                                "configureAdmobNativeAd", "Native Ad NULL");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the GUI call to the scene's native network while ads are not hidden.
        /// </summary>
        public void onGUIForNativeAd(int sceneIndex)
        {
            if (isHideAds == false)
            {
                if (sceneIndex < scenesArray.Length)
                {
                    if (scenesArray[sceneIndex].nativeDetails.enabled == true)
                    {
                        CAScene currentScene = scenesArray[sceneIndex];

                        AdNetwork currentNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.nativeDetails.adType];

                        if (currentNetwork != null)
                        {
                            currentNetwork.onGUIForNativeAd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Not gated by isHideAds, so native cleanup still runs when ads are hidden.
        /// </summary>
        public void onDestroyForNativeAd(int sceneIndex)
        {
            if (sceneIndex < scenesArray.Length)
            {
                if (scenesArray[sceneIndex].nativeDetails.enabled == true)
                {
                    CAScene currentScene = scenesArray[sceneIndex];

                    AdNetwork nativeAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.nativeDetails.adType];

                    if (nativeAdNetwork != null)
                    {
                        nativeAdNetwork.onDestroyForNativeAd();
                    }
                    else
                    {
                        CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "onDestroyForNativeAd",
                            "Native Ad not configured");
                    }
                }
            }
        }

        /// <summary>
        /// Records the scene on the native network, then shows it; the result of showAd is ignored
        /// and nothing is reported on failure.
        /// </summary>
        public void showNativeAd(int index)
        {
            // show configured native ad through script at the time when this index used
            if (isHideAds == false)
            {
                if (index < scenesArray.Length)
                {
                    if (scenesArray[index].nativeDetails.enabled == true)
                    {
                        CAScene currentScene = scenesArray[index];

                        AdNetwork nativeAdNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)currentScene.nativeDetails.adType];

                        if (nativeAdNetwork != null)
                        {
                            nativeAdNetwork.shownForPlaceholder = currentScene.placeholderName;
                            nativeAdNetwork.shownForSceneIndex = index;

                            nativeAdNetwork.showAd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the network's reported init status and, when asked, requests its first ad right
        /// away. Names missing from the table are ignored.
        /// </summary>
        public void onAdNetworkInitialized(AdNetworkName networkName, bool status, bool requestAd)
        {
            AdNetwork adNetwork = getAdNetworkFromHashTable(networkName);

            if (adNetwork != null)
            {
                adNetwork.isInitialized = status;
                adNetwork.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, adNetwork.networkName.ToString());

                if (requestAd)
                {
                    adNetwork.requestAd(PlaceholderName.None);
                }
            }
        }

        /// <summary>
        /// Returns null for a name that is not in the table, where a direct indexer cast would have
        /// been used by other methods.
        /// </summary>
        public AdNetwork getAdNetworkFromHashTable(AdNetworkName type)
        {
            if (adNetworksObjHashTable.ContainsKey(type))
            {
                return (AdNetwork)adNetworksObjHashTable[type];
            }

            return null;
        }

        /// <summary>
        /// Forwards to CAAdnetworkUtils with the scene session flag the caller chose.
        /// </summary>
        private void saveAdNetworkImpression(AdNetwork adNetwork, bool isSceneSession)
        {
            CAAdnetworkUtils.saveAdNetworkImpression(adNetwork, isSceneSession);
        }

        /// <summary>
        /// Records a click against the scene the network was shown for. It returns early when
        /// shownForSceneIndex is -1, so after a non-banner click has cleared it, a second click on
        /// the same ad is not recorded.
        /// </summary>
        private void saveAdNetworkClick(AdNetworkName type, AdFormat format)
        {
            AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[type];

            if (adNetwork.shownForSceneIndex == -1)
            {
                return;
            }

            CAScene currentScene = scenesArray[adNetwork.shownForSceneIndex];

            // As with impressions, clicks are always saved with the session flag set, and the flag
            // is cleared afterwards.
            currentScene.IsSessionStart = true;
            CAAdnetworkUtils.saveAdNetworkClick(adNetwork, currentScene.IsSessionStart);
            currentScene.IsSessionStart = false;

            if (format != AdFormat.BANNER)
            {
                adNetwork.shownForPlaceholder = PlaceholderName.None;
                adNetwork.shownForSceneIndex = -1;
                adNetwork.isFailOver = false;
            }
        }

        /// <summary>
        /// Returns the integer value of the scene's placeholderName enum.
        /// </summary>
        private int getSceneIDFromScene(int sceneIndex)
        {
            return (int)scenesArray[sceneIndex].placeholderName;
        }

        /// <summary>
        /// Sets isAdLoaded, which showAd, loadRewardedVideo and onAdLoadFailed read to decide
        /// whether to show or request. Unknown names are ignored.
        /// </summary>
        public void changeAdNetworkLoadState(AdNetworkName name, RequestState state)
        {
            AdNetwork adNetwork = getAdNetworkFromHashTable(name);

            if (adNetwork != null)
            {
                adNetwork.isAdLoaded = state;
            }
        }
    }

    /// <summary>
    /// Waterfall mediation: shows try each scene's network list in order, and rewarded loads move
    /// along the list when one fails.
    /// </summary>
    public class PriorityMediationManager : MediationManager
    {
        /// <summary>
        /// Only copies configuration; isRTB stays false and the table stays empty until initialize
        /// is called.
        /// </summary>
        public PriorityMediationManager(string gameObjectName, string uniqueDeviceID, CAScene[] scenesArray, bool isHideAds
            , bool isCOPPA, bool userConsent)
        {
            listenerObjectName = gameObjectName;
            this.uniqueDeviceID = uniqueDeviceID;
            this.scenesArray = scenesArray;
            this.isHideAds = isHideAds;
            this.isCOPPA = isCOPPA;
            this.userConsent = userConsent;
        }

        #region OVERRIDE_METHODS

        /// <summary>
        /// Returns without action when ads are hidden, the index is past the end, or the scene's
        /// interstitial list is empty. Otherwise it marks the scene as a session start so the first
        /// request showAd saves carries that flag.
        /// </summary>
        public override void showInterstitial(int index)
        {
            if (isHideAds == false)
            {
                if (index < scenesArray.Length)
                {
                    CAScene currentScene = scenesArray[index];

                    if (currentScene.interstitialAndVideoDetails.networkList.Length == 0)
                    {
                        return;
                    }

                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name,
                        "called for scene " + currentScene.placeholderName);

                    currentScene.IsSessionStart = true;

                    showInterstitialWithPriority(currentScene, index);
                }
            }
        }

        /// <summary>
        /// Tries list entries in order and stops at the first showAd that returns true. Example
        /// with [A, EMPTY, C]: A is tried, EMPTY is passed over, and C is flagged as failover and
        /// then tried.
        /// </summary>
        private void showInterstitialWithPriority(CAScene currentScene ,int index)
        {
            AdNetworkName adName = AdNetworkName.EMPTY;

            int networkListCount = currentScene.interstitialAndVideoDetails.networkList.Length;

            for (int i = 0; i < networkListCount; i++)
            {
                // When skipFirst and IsFirst are both true the first pass logs and breaks, so no
                // interstitial is shown for this call.
                if (!currentScene.interstitialAndVideoDetails.skipFirst || !currentScene.interstitialAndVideoDetails.IsFirst)
                {
                    adName = ((AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[i]);

                    if (!adName.Equals(AdNetworkName.EMPTY))
                    {
                        AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[adName];

                        if (adNetwork != null)
                        {

                            if (i == networkListCount - 1)
                            {
                                adNetwork.isFailOver = true;
                            }
                            if (showAd(adName, index))
                            {
                                break;
                            }
                        }
                    }
                }
                else {
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "showInterstitialWithPriority", "skipping Ad due to skip first is true and is first Ad", "");
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true when any network before the first EMPTY entry reports an ad available for
        /// the scene's placeholder. isHideAds is not checked here.
        /// </summary>
        public override bool isInterstitialAvailable(int index)
        {
            bool status = false;

            if (index < scenesArray.Length)
            {
                CAScene currentScene = scenesArray[index];

                PlaceholderName placeholderName = currentScene.placeholderName;


                if (currentScene.interstitialAndVideoDetails.networkList.Length != 0)
                {
                    for (int i = 0; i < currentScene.interstitialAndVideoDetails.networkList.Length; i++)
                    {
                        AdNetworkName adName = ((AdNetworkName)currentScene.interstitialAndVideoDetails.networkList[i]);

                        // EMPTY ends the scan: with [A, EMPTY, B], B is never checked.
                        if (adName == AdNetworkName.EMPTY)
                        {
                            break;
                        }

                        AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[adName];

                        if (adNetwork != null)
                        {
                            if (adNetwork.isAdAvailable(placeholderName) == true)
                            {
                                status = true;
                            }
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Same scan over the rewarded list; EMPTY is compared in the rewarded enum before the cast
        /// to a table key.
        /// </summary>
        public override bool isRewardedVideoAvailable(int index)
        {
            bool status = false;

            if (index < scenesArray.Length)
            {
                CAScene currentScene = scenesArray[index];

                PlaceholderName placeholderName = currentScene.placeholderName;

                if (currentScene.rewardedVideoDetails.networkList.Length != 0)
                {
                    for (int i = 0; i < currentScene.rewardedVideoDetails.networkList.Length; i++)
                    {
                        AdNetworkNameRewardedVideo adName = currentScene.rewardedVideoDetails.networkList[i];

                        if (adName == AdNetworkNameRewardedVideo.EMPTY)
                        {
                            break;
                        }

                        AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[(AdNetworkName)adName];

                        if (adNetwork != null)
                        {
                            if (adNetwork.isAdAvailable(placeholderName) == true)
                            {
                                status = true;
                            }
                        }
                    }
                }
            }
            return status;
        }
        /// <summary>
        /// For rewarded networks it advances the scene's Count modulo the list length and requests
        /// that entry, stopping once Count wraps to 0. Example with three entries: a failure at 0
        /// requests 1, a failure at 1 requests 2, and a failure at 2 wraps to 0, clears the index
        /// on entry 0 and stops.
        /// </summary>
        public override void onAdLoadFailed(AdNetworkName networkName)
        {
            AdNetwork adNetwork = (AdNetwork)adNetworksObjHashTable[networkName];

            adNetwork.myProfiler.Stop(GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, adNetwork.networkName.ToString());

            if (adNetwork.format == AdFormat.REWARDED)
            {
                // load second ad unit in case of failure
                int index = adNetwork.loadedForPlaceholderIndex;

                // -1 means the load was not started for a scene, or onAdLoadSuccess already
                // cleared it, so no fallback runs.
                if (index != -1)
                {
                    CAScene currentScene = scenesArray[index];

                    PlaceholderName placeholderName = currentScene.placeholderName;

                    AdNetworkName rewardedNetwork;

                    int rewardedCount = 0;
                    int rewardedTotalCount = 0;

                    currentScene.rewardedVideoDetails.Count = (currentScene.rewardedVideoDetails.Count + 1) % currentScene.rewardedVideoDetails.networkList.Length;

                    rewardedCount = currentScene.rewardedVideoDetails.Count;
                    rewardedTotalCount = currentScene.rewardedVideoDetails.networkList.Length - 1;

                    rewardedNetwork = ((AdNetworkName)currentScene.rewardedVideoDetails.networkList[rewardedCount]);



                    AdNetwork network = (AdNetwork)adNetworksObjHashTable[rewardedNetwork];

                    // An EMPTY entry or a name missing from the table ends the chain without a
                    // request.
                    if (network != null && rewardedNetwork != AdNetworkName.EMPTY)
                    {
                        if (rewardedCount > rewardedTotalCount || rewardedCount == 0)
                        {
                            network.loadedForPlaceholderIndex = -1;
                            return;
                        }

                        // If the next network is already loaded or loading, it is tied to this
                        // scene only by its earlier index, and the chain stops here.
                        if (network.isAdLoaded != RequestState.Completed && network.isAdLoaded != RequestState.Requested)
                        {
                            network.loadedForPlaceholderIndex = index;

                            network.requestAd(placeholderName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a scene's rewarded chain at entry 0. Failures then continue through
        /// onAdLoadFailed using loadedForPlaceholderIndex. Out-of-range indexes, empty lists and an
        /// EMPTY first entry do nothing.
        /// </summary>
        public override void loadRewardedVideo(int index)
        {
            // get first ad unit for ad network & request ad
            if (index < scenesArray.Length)
            {
                CAScene currentScene = scenesArray[index];

                PlaceholderName placeholderName = currentScene.placeholderName;

                if (currentScene.rewardedVideoDetails.networkList.Length == 0)
                {
                    return;
                }

                currentScene.rewardedVideoDetails.Count = 0;

                AdNetworkName rewardedNetwork = ((AdNetworkName)currentScene.rewardedVideoDetails.networkList[currentScene.rewardedVideoDetails.Count]);

                if (rewardedNetwork.Equals(AdNetworkName.EMPTY))
                {
                    return;
                }

                AdNetwork network = (AdNetwork)adNetworksObjHashTable[rewardedNetwork];

                // Recorded before the readiness check, so it is set even when no request follows.
                if (network != null)
                {
                    network.loadedForPlaceholderIndex = index;
                }

                if (network != null && network.isInitialized == true && network.isAdLoaded != RequestState.Completed && network.isAdLoaded != RequestState.Requested)
                {
                    network.requestAd(placeholderName);
                }
            }
        }

        /// <summary>
        /// Not gated by isHideAds, which matches rewarded networks being the only ones initialized
        /// while ads are hidden. It marks the scene as a session start before the waterfall.
        /// </summary>
        public override void showRewardedVideo(int index)
        {
            if (index < scenesArray.Length)
            {
                CAScene currentScene = scenesArray[index];

                if (currentScene.rewardedVideoDetails.networkList.Length == 0)
                {
                    return;
                }

                CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "called for scene " + currentScene.placeholderName);
                currentScene.IsSessionStart = true;

                showRewardedVideoWithPriority(currentScene, index);
            }
        }

        /// <summary>
        /// Same waterfall as interstitials but over the rewarded list and its own skipFirst and
        /// IsFirst flags; the last entry is flagged as failover before its showAd attempt.
        /// </summary>
        private void showRewardedVideoWithPriority(CAScene currentScene, int index)
        {
            int networkListCount = currentScene.rewardedVideoDetails.networkList.Length;

            for (int i = 0; i < networkListCount; i++)
            {
                if (!currentScene.rewardedVideoDetails.skipFirst || !currentScene.rewardedVideoDetails.IsFirst)
                {
                    AdNetworkName rewardedNetwork = (AdNetworkName)currentScene.rewardedVideoDetails.networkList[i];

                    if (!rewardedNetwork.Equals(AdNetworkName.EMPTY))
                    {
                        AdNetwork network = (AdNetwork)adNetworksObjHashTable[rewardedNetwork];

                        if (network != null)
                        {
                            if (i == networkListCount - 1)
                            {
                                network.isFailOver = true;
                            }

                            if (showAd(rewardedNetwork, index))
                            {
                                break;
                            }
                        }
                    }
                }
                else {
                    CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "showRewardedVideoWithPriority", "skipping Ad due to skip first is true and is first Ad", "");
                    break;
                }
            }
        }

        #endregion
    }
}
