// The ad-mediation SDK as the screens call it, then the Android helpers.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ObveRia_Internal;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// Each test builds its own Launch inside using, so the prefs file and the captured output belong
/// to that test. The asserts read lines such as "[AdMob] unit: loaded" from the captured output,
/// and the ObveRia_ counters from PlayerPrefs.
/// </summary>
public class AdTests
{
    const string AdMobInterstitial = "ca-app-pub-0000000000000000/0000000002";
    const string AdMobBanner = "ca-app-pub-0000000000000000/0000000003";

    /// <summary>
    /// Looked up on each access rather than cached, so it follows whatever ObveRia.Instance is
    /// after the current launch.
    /// </summary>
    static MediationManager Manager { get { return ObveRia.Instance.getMediationManager(); } }

    static AdNetwork Network(AdNetworkName name)
    {
        return Manager.getAdNetworkFromHashTable(name);
    }

    // A first launch up to the consent panel, with the networks in noFill out of fill.
    static void ToConsent(Launch game, params string[] noFill)
    {
        game.Start();
        // Added after game.Start() because Start clears NoFill. The 5.1 s wait then runs the
        // splash, so the consent scene is up when the caller continues.
        AdStandIns.NoFill.UnionWith(noFill);
        Launch.Wait(5.1f);
    }

    static void Ok()
    {
        // Runs the UserConsent object's Ok method as a button would. The wait lets the scene load
        // finish before the main menu is required.
        Host.Call("UserConsent", "Ok");
        Launch.Wait(5.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    // The mechanism is set on the SDK before the consent initializes it.
    static void ToMainMenu(Launch game, ObveRiaShowAdMechanism mechanism, params string[] noFill)
    {
        ToConsent(game, noFill);
        ObveRia.Instance.showAdMechanism = mechanism;
        Ok();
    }

    static int Stat(string stat, object name)
    {
        // Keys have the form ObveRia_<stat>_<name>, and an enum is concatenated as its member
        // name. For example, Stat("requests", AdNetworkName.ADCOLONY) reads
        // ObveRia_requests_ADCOLONY. A key that is absent reads as 0.
        return PlayerPrefs.GetInt("ObveRia_" + stat + "_" + name);
    }

    [Fact]
    public void ConsentOkInitializesEveryConfiguredNetworkAndPreloadsTheInterstitials()
    {
        using (Launch game = new Launch())
        {
            ToConsent(game);
            Host.Call("UserConsent", "Ok");
            // Checked right after the call with no frame run, so the consent must set the plugin
            // flag synchronously.
            Assert.True(PluginsInitialization.isPluginInitialized);
            // One 0.1 s run lets the networks' loads complete before their states are read.
            Launch.Wait(0.1f);
            AdNetworkName[] configured =
            {
                AdNetworkName.ADMOBINTERSTITIAL, AdNetworkName.FACEBOOKINTERSTITIAL, AdNetworkName.FACEBOOKREWARDEDVIDEO,
                AdNetworkName.FACEBOOKNATIVE, AdNetworkName.ADCOLONY, AdNetworkName.ADCOLONYREWARDEDVIDEO,
                AdNetworkName.APPLOVININTERSTITIAL, AdNetworkName.APPLOVINREWARDEDVIDEO
            };
            Assert.All(configured, name => Assert.True(Network(name).isInitialized, name + " initialized"));
            // The banner is left out of the configured list and checked only for its format. The
            // load-state check below is filtered to INTERSTITIAL networks only.
            Assert.Equal(AdFormat.BANNER, Network(AdNetworkName.ADMOBBANNER).format);
            Assert.All(configured.Where(name => Network(name).format == AdFormat.INTERSTITIAL),
                name => Assert.Equal(RequestState.Completed, Network(name).isAdLoaded));
            Assert.Contains("[AdMob] " + AdMobInterstitial + ": loaded", game.Output);
            Assert.Contains("[AdColony] vz0000000000000000001: loaded", game.Output);
            Assert.Contains("[AppLovin] interstitial: loaded", game.Output);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheMainMenuBannerShowsSlotZeroUnlessAdsAreRemovedAndTheRaceHidesIt(bool removeAds)
    {
        using (Launch game = new Launch())
        {
            ToConsent(game);
            // Set after ToConsent, whose Start resets the game's static fields, and before Ok, so
            // the main menu is built with the flag already set.
            PluginsInitialization.isRemoveAds = removeAds;
            Ok();
            Launch.Wait(0.1f);
            Assert.Equal(!removeAds, game.Output.Contains("[AdMob] " + AdMobBanner + ": shown (Bottom, SmartBanner)"));
            Launch.ToRace();
            // The same flag governs both asserts. With ads removed, neither the shown line nor the
            // hidden line may appear.
            Assert.Equal(!removeAds, game.Output.Contains("[AdMob] " + AdMobBanner + ": hidden"));
        }
    }

    // The failed race's panel shows slot 5 (GamePlay): AdMob first, Audience Network when AdMob
    // has no fill.
    [Theory]
    [InlineData("", "AdMob", AdMobInterstitial, AdNetworkName.ADMOBINTERSTITIAL)]
    [InlineData("AdMob", "AudienceNetwork", "000000000000001_000000000000002", AdNetworkName.FACEBOOKINTERSTITIAL)]
    public void AFailedRaceShowsTheInterstitialByPriorityCountsItAndRequestsItAgain(string noFill, string shownBy, string unit, AdNetworkName shown)
    {
        using (Launch game = new Launch())
        {
            ToMainMenu(game, ObveRiaShowAdMechanism.Priority, noFill);
            Launch.ToRace();
            Launch.Wait(3.5f);
            Launch.Tap("LapManager", "levelFail");
            Launch.Wait(0.1f);
            string output = game.Output;
            Assert.Contains("[" + shownBy + "] " + unit + ": opened", output);
            // The loaded line is searched only in the output after the closed line. This proves
            // the network was requested again after the show, not just at startup.
            Assert.Contains("[" + shownBy + "] " + unit + ": loaded", output.Substring(output.IndexOf("[" + shownBy + "] " + unit + ": closed")));
            Assert.Equal(RequestState.Completed, Network(shown).isAdLoaded);
            Assert.Equal(1, Stat("requests", shown));
            // When AdMob has no fill, the shown network is Audience Network, yet AdMob still
            // counts one request. In the first case both lines read the AdMob counter, and it must
            // be 1.
            Assert.Equal(1, Stat("requests", AdNetworkName.ADMOBINTERSTITIAL));
            Assert.Equal(1, Stat("impressions", shown));
            // Summed over every network, so exactly one impression is counted for the single show.
            Assert.Equal(1, Enum.GetValues<AdNetworkName>().Sum(name => Stat("impressions", name)));
            Assert.Equal(1, Stat("sessions", PlaceholderName.GamePlay));
        }
    }

    // The garage's video (slot 3), watched twice: each reward pays 3000 and reloads the garage,
    // and each show loads the slot again. Priority starts with AdColony and moves on to AppLovin
    // when AdColony has no fill; round robin falls back on Audience Network; RTB takes the order
    // from the server (AppLovin first). AppLovin hiding a video it approved no reward for (one
    // skipped early) pays nothing.
    [Theory]
    [InlineData(ObveRiaShowAdMechanism.Priority, "", "[AdColony] vz0000000000000000002: opened")]
    [InlineData(ObveRiaShowAdMechanism.Priority, "AdColony", "[AppLovin] rewarded: opened")]
    [InlineData(ObveRiaShowAdMechanism.RoundRobin, "AdColony", "[AudienceNetwork] 000000000000001_000000000000003: opened")]
    [InlineData(ObveRiaShowAdMechanism.RTB, "", "[AppLovin] rewarded: opened")]
    public void EachGarageVideoPays3000ThroughTheFirstRewardedNetworkThatLoaded(ObveRiaShowAdMechanism mechanism, string noFill, string firstShow)
    {
        using (Launch game = new Launch())
        {
            ToMainMenu(game, mechanism, noFill);
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Wait(0.1f);
            int cash = PlayerPrefs.GetInt("playerCash");
            // Sent before any video opens. The cash read just before it must not change, so a hide
            // without an approved reward pays nothing.
            Host.Find("ObveRia").SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
            Assert.Equal(cash, PlayerPrefs.GetInt("playerCash"));
            for (int watched = 1; watched <= 2; watched++)
            {
                Launch.Tap("VehicleSelection", "ShowVid");
                Launch.Wait(0.2f);
                // First takes the earliest opened line in the whole output, so both rounds check
                // the first show. The second show is checked only through the cash.
                Assert.Equal(firstShow, game.Output.Split('\n').First(line => line.EndsWith(": opened")));
                // With starting cash c, the first round expects c + 3000 and the second expects c
                // + 6000.
                Assert.Equal(cash + 3000 * watched, PlayerPrefs.GetInt("playerCash"));
                // The reward reloads the garage, so the next ShowVid tap still finds the
                // VehicleSelection screen.
                Assert.Equal("VehicleSelection", Engine.SceneName);
            }
        }
    }

    [Fact]
    public void WithNoRewardedFillTheLevelVideoOpensVideoNotAvailable()
    {
        using (Launch game = new Launch())
        {
            ToMainMenu(game, ObveRiaShowAdMechanism.Priority, AdStandIns.AdColony, AdStandIns.AppLovin, AdStandIns.AudienceNetwork);
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Tap("VehicleSelection", "btnEvent", "play");
            Launch.Tap("ModeSelection", "btnEvents", "0");
            // These taps follow ToRace up to the mode select and stop before the level-selection
            // taps.
            Launch.Tap("ModeSelection", "btnEvents", "select");
            Launch.Wait(0.1f);
            GameObject notAvailable = Launch.Get<LevelRewardedVideo>("LevelRewardedVideo").video_not_available;
            // The panel must start hidden, so the later true can only come from showVideo.
            Assert.False(notAvailable.activeSelf);
            Launch.Tap("LevelRewardedVideo", "showVideo");
            Assert.True(notAvailable.activeSelf);
        }
    }

    // Without the server (nothing listens on port 1) the settings' orders stay and the rewarded
    // video still loads from them.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RtbTakesEachSlotsOrderFromTheMediationServer(bool serverUp)
    {
        using (Launch game = new Launch())
        {
            ToConsent(game);
            ObveRia.Instance.showAdMechanism = ObveRiaShowAdMechanism.RTB;
            if (!serverUp)
            {
                ObveRia.Instance.serverURL = "http://127.0.0.1:1/";
            }
            // Copied as ints before Ok, because under RTB the orders may be replaced once the
            // server answers. The copies are what must remain when the server is down.
            int[][] settings = ObveRia.Instance.scenesArray.Select(s => s.interstitialAndVideoDetails.networkList.Select(n => (int)n).ToArray()).ToArray();
            int[] settingsRewarded = ObveRia.Instance.scenesArray[3].rewardedVideoDetails.networkList.Select(n => (int)n).ToArray();
            Ok();
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Wait(0.1f);
            // The expected server orders, keyed by slot plus one and then by ad type: "1" compares
            // with the interstitial-and-video list and "2" with the rewarded list. Comments in the
            // file are skipped.
            JsonNode rtb = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MediationServer", "rtb.json")),
                null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            for (int slot = 0; slot < 6; slot++)
            {
                // Slot numbers shift by one in both the JSON key and the server log line. For
                // example, slot 3 reads rtb["4"]["1"] and expects "/3 sceneID=4 adType=1: " in the
                // output.
                int[] order = rtb[(slot + 1).ToString()]["1"].AsArray().Select(n => (int)n).ToArray();
                Assert.Equal(serverUp ? order : settings[slot], Manager.scenesArray[slot].interstitialAndVideoDetails.networkList.Select(n => (int)n));
                Assert.Equal(serverUp, game.Output.Contains("[MediationServer] /3 sceneID=" + (slot + 1) + " adType=1: "));
            }
            int[] rewarded = rtb["4"]["2"].AsArray().Select(n => (int)n).ToArray();
            Assert.Equal(serverUp ? rewarded : settingsRewarded, Manager.scenesArray[3].rewardedVideoDetails.networkList.Select(n => (int)n));
            Assert.True(Manager.isRewardedVideoAvailable(3));
            // Slot 0 has no rewarded networks in the settings.
            ObveRia.Instance.LoadRewarded(0);
            Launch.Wait(0.1f);
            // An exception from the empty rewarded list would appear in the captured output.
            Assert.DoesNotContain("Exception", game.Output);
        }
    }

    [Fact]
    public void AFailedFailoverShowPostsTheStatsAndClearsThemOnceAccepted()
    {
        using (Launch game = new Launch())
        {
            ToMainMenu(game, ObveRiaShowAdMechanism.Priority, AdStandIns.AdMob, AdStandIns.AudienceNetwork, AdStandIns.AdColony, AdStandIns.AppLovin);
            Launch.ToRace();
            Launch.Wait(3.5f);
            Launch.Tap("LapManager", "levelFail");
            Launch.Wait(0.5f);
            // Single requires exactly one "/2 stats" line, so the stats must be posted once for
            // the failed show.
            string stats = game.Output.Split('\n').Single(line => line.StartsWith("[MediationServer] /2 stats "));
            JsonNode posted = JsonNode.Parse(stats.Substring("[MediationServer] /2 stats ".Length));
            // The posted keys are the prefs counters without the ObveRia_ prefix. For example,
            // requests_ADCOLONY stands for ObveRia_requests_ADCOLONY, which the last two asserts
            // require to be deleted.
            Assert.Equal(1, (int)posted["requests_ADCOLONY"]);
            Assert.Equal(1, (int)posted["sessions_GamePlay"]);
            Assert.Equal("com.example.bikegame", (string)posted["package"]);
            Assert.False(PlayerPrefs.HasKey("ObveRia_requests_ADCOLONY"));
            Assert.False(PlayerPrefs.HasKey("ObveRia_sessions_GamePlay"));
        }
    }

    static GameObject UI(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Parented without keeping world position, so the child keeps its zero local values under
        // its parent. A null parent leaves the object at the root.
        go.transform.SetParent(parent == null ? null : parent.transform, false);
        return go;
    }

    [Fact]
    public void ShowNativeAdFillsTheConfiguredTextsOnceItLoads()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            GameObject ad = UI("NativeAd", null);
            Text[] texts = new[] { "Advertiser", "Social", "Body", "Sponsored", "Status" }.Select(name => UI(name, ad).AddComponent<Text>()).ToArray();
            Button action = UI("Action", ad).AddComponent<Button>();
            Text actionLabel = UI("Label", action.gameObject).AddComponent<Text>();
            // The five texts are passed in the order of their names, then the media and icon
            // objects and the button. The call-to-action is read later from the button's child
            // Label.
            Manager.ConfigureFacebookNativeAd(0, ad, texts[0], texts[1], texts[2], texts[3], texts[4], UI("Media", ad), UI("Icon", ad), action);
            Manager.showNativeAd(0);
            // Checked before any frame runs: the body stays empty until a frame lets the native ad
            // load.
            Assert.True(string.IsNullOrEmpty(texts[2].text));
            Launch.Wait(0.1f);
            Assert.Contains("000000000000001_000000000000004", texts[0].text);
            Assert.False(string.IsNullOrEmpty(texts[1].text));
            Assert.Contains("000000000000001_000000000000004", texts[2].text);
            Assert.Equal("Sponsored", texts[3].text);
            Assert.False(string.IsNullOrEmpty(actionLabel.text));
            Assert.Equal(RequestState.Completed, Network(AdNetworkName.FACEBOOKNATIVE).isAdLoaded);
        }
    }

    // Three shows in a row on slot 1 (ModeSelection: AdMob, Audience Network, AdColony; failover
    // AppLovin): Priority shows the first loaded network each time, round robin takes turns and
    // falls back on the failover when its turn's network has nothing loaded.
    [Theory]
    [InlineData(ObveRiaShowAdMechanism.Priority, "", "ADMOBINTERSTITIAL ADMOBINTERSTITIAL ADMOBINTERSTITIAL")]
    [InlineData(ObveRiaShowAdMechanism.RoundRobin, "", "ADMOBINTERSTITIAL FACEBOOKINTERSTITIAL ADCOLONY")]
    [InlineData(ObveRiaShowAdMechanism.RoundRobin, "AdMob", "APPLOVININTERSTITIAL FACEBOOKINTERSTITIAL ADCOLONY")]
    public void ConsecutiveShowsOnASlotFollowTheMechanism(ObveRiaShowAdMechanism mechanism, string noFill, string shown)
    {
        using (Launch game = new Launch())
        {
            ToMainMenu(game, mechanism, noFill);
            AdNetworkName[] networks = Enum.GetValues<AdNetworkName>();
            string order = "";
            for (int i = 0; i < 3; i++)
            {
                // The impression counters of every network are snapshotted before each show. Each
                // name whose counter grew is then appended, so the names in order follow the
                // shows.
                int[] before = networks.Select(name => Stat("impressions", name)).ToArray();
                ObveRia.Instance.ShowInterstitial(1);
                Launch.Wait(0.1f);
                // Round robin with AdMob out of fill: on the first turn AdMob has nothing loaded,
                // so the failover AppLovin is counted. The next two turns give Audience Network
                // and then AdColony.
                order += " " + string.Join(" ", networks.Where((name, k) => Stat("impressions", name) > before[k]));
            }
            Assert.Equal(shown, order.Trim());
        }
    }

    #region Android helpers

    [Fact]
    public void ZipThenUnzipGivesBackTheFiles()
    {
        // A fresh folder under the temp path for each run. The finally deletes it with its
        // contents even when an assert fails.
        string dir = Path.Combine(Path.GetTempPath(), "zip-" + Guid.NewGuid());
        try
        {
            Directory.CreateDirectory(Path.Combine(dir, "in", "saves"));
            File.WriteAllText(Path.Combine(dir, "in", "a.txt"), "first");
            File.WriteAllText(Path.Combine(dir, "in", "saves", "b.txt"), "second");
            string zip = Path.Combine(dir, "files.zip");
            // One file and one folder are zipped. Unzipping must put the file at the root and the
            // folder's file under saves, so the folder keeps its name inside the archive.
            ZipUtil.Zip(zip, Path.Combine(dir, "in", "a.txt"), Path.Combine(dir, "in", "saves"));
            ZipUtil.Unzip(zip, Path.Combine(dir, "out"));
            Assert.Equal("first", File.ReadAllText(Path.Combine(dir, "out", "a.txt")));
            Assert.Equal("second", File.ReadAllText(Path.Combine(dir, "out", "saves", "b.txt")));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void TheAdvertisingIdWrapperInitializes()
    {
        // Given the same object name that the garage test sends AppLovin events to through
        // Host.Find; init must report success.
        Assert.True(AdvertisementIdentifierWrapper.init("ObveRia"));
    }

    #endregion
}
