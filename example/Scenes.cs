/*
 * The game's scenes in build order, as the Unity scenes hold them: the objects, components and
 * field values their scripts read. Sprites and clips are blank placeholders; nothing here plays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ConsoliDLL;
using UnityStandIn;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Ties each scene name to the method that builds its objects; the calls follow the build
    /// order.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Consent", Consent);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("VehicleSelection", VehicleSelection);
        Engine.RegisterScene("ModeSelection", ModeSelection);
        Engine.RegisterScene("LevelSelection", LevelSelection);
        Engine.RegisterScene("TrackSelection", TrackSelection);
        Engine.RegisterScene("GamePlay", GamePlay);
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        // No RectTransform, so Host.Screen lists such an object among the world objects by name
        // and does not describe its children.
        GameObject go = new GameObject(name);
        Place(go, parent, active, tag);
        return go;
    }

    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        // The RectTransform is what makes Host.Screen describe this object and its active children
        // as part of the screen.
        GameObject go = new GameObject(name, typeof(RectTransform));
        Place(go, parent, active, null);
        return go;
    }

    static void Place(GameObject go, GameObject parent, bool active, string tag)
    {
        if (parent != null)
        {
            // With worldPositionStays false the new object keeps its local values, so a fresh
            // object sits at its parent's origin until a position is set.
            go.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            // Untagged objects keep the default tag.
            go.tag = tag;
        }
        // Active state is set last, after parenting; an inactive object is skipped by
        // GameObject.Find, and so by Host.Find, and by Host.Screen.
        go.SetActive(active);
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Add<Text>(UI(name, parent, active));
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, bool active = true)
    {
        return Add<Image>(UI(name, parent, active));
    }

    /// <summary>
    /// The child text must be named "Label": Host.Describe takes the button's caption from its
    /// first child Text and leaves the "Label" child out of the listing.
    /// </summary>
    static Button Btn(string name, GameObject parent, string label, bool active = true)
    {
        GameObject go = UI(name, parent, active);
        Add<Image>(go);
        Label("Label", go, label);
        return Add<Button>(go);
    }

    static GameObject[] Children(GameObject parent, string prefix, int count, bool active)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names run from the prefix plus 0, e.g. "Place0", "Place1", "Place2" for a count of
            // 3.
            children[i] = UI(prefix + i, parent, active);
        }
        return children;
    }

    static Sprite[] Sprites(params string[] names)
    {
        // The sprites carry only a name and keep the order given, so a script that indexes the
        // array gets them by position.
        return Array.ConvertAll(names, n => new Sprite { name = n });
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static AudioSource Audio(string name)
    {
        return Add<AudioSource>(Obj(name));
    }

    static GameObject Canvas()
    {
        // Each scene builder calls this at most once, so a scene has a single root named "Canvas".
        return UI("Canvas", null);
    }

    static GameObject VideoPanel(string name, GameObject parent, out Text message)
    {
        // The panel starts inactive while its message and two buttons are active, so they show and
        // can be found as soon as the panel is switched on.
        GameObject panel = UI(name, parent, false);
        message = Label("Message", panel, "WATCH A SHORT VIDEO AD");
        Btn("Watch", panel, "WATCH");
        Btn("Close", panel, "CLOSE");
        return panel;
    }

    // ---- scenes ----

    static void Splash()
    {
        // Holds the LoadScene that Host.Launch finds by type and calls.
        GameObject splash = UI("Splash", Canvas());
        Add<SplashScreen>(splash);
        Add<LoadScene>(splash);
        Label("Logo", splash, "BIKE RACING");
    }

    static void Consent()
    {
        GameObject obveRia = Obj("ObveRia");
        Add<ObveRia>(obveRia);
        Add<ObveRiaListener>(obveRia);
        Add<NetworkLayer>(obveRia);

        // A screen root with no canvas above it; both of its buttons start inactive and are
        // reachable through the plugin's fields.
        GameObject plugin = UI("CrossPromotion", null);
        CPPlugin cross = Add<CPPlugin>(plugin);
        cross.moreAppsBtn = Btn("MoreAppsBtn", plugin, "MORE GAMES", false).gameObject;
        cross.adButton = Btn("AdButton", plugin, "FREE GAME", false).gameObject;

        Add<PluginsInitialization>(Obj("PluginsInitialization"));

        GameObject panel = UI("UserConsent", Canvas());
        Add<UserConsent>(panel);
        Label("Message", panel, "We show ads that fit you. Do you agree that our partners use your data?");
        Btn("Ok", panel, "OK");
        Btn("No", panel, "NO");
        Btn("PrivacyPolicy", panel, "PRIVACY POLICY");
    }

    static void MainMenu()
    {
        GameObject root = Obj("MainMenu");
        MainMenuController menu = Add<MainMenuController>(root);
        Add<AudioSource>(root);
        RemoveAdsScript removeAds = Add<RemoveAdsScript>(root);
        CounterScript counter = Add<CounterScript>(root);
        // The music plays from a separate world object, apart from the AudioSource on the menu
        // root.
        menu.music_source = Audio("Music");
        menu.button_clip = Clip("ButtonClick");
        menu.music_on_off = Sprites("MusicOn", "MusicOff");
        menu.music_on_off_pressed = Sprites("MusicOnPressed", "MusicOffPressed");
        menu.sound_on_off = Sprites("SoundOn", "SoundOff");
        menu.sound_on_off_pressed = Sprites("SoundOnPressed", "SoundOffPressed");
        menu.unlock_all = Sprites("UnlockAll1", "UnlockAll2", "UnlockAll3");

        GameObject canvas = Canvas();
        GameObject main = UI("MenuPanel", canvas);
        GameObject settings = UI("SettingsPanel", canvas);
        GameObject exit = UI("ExitPanel", canvas);
        // Panel indices: 0 the menu, 1 settings, 2 the exit question.
        menu.panels = new[] { main, settings, exit };

        Add<PlayButtonAnim>(Btn("Play", main, "PLAY").gameObject);
        menu.remove_ad_btn = Btn("RemoveAds", main, "REMOVE ADS").gameObject;
        // The same Button is held both by the menu, through its object, and by the remove-ads
        // script.
        removeAds.RemoveAdButtons = new[] { menu.remove_ad_btn.GetComponent<Button>() };
        menu.unlock_all_btn = Btn("UnlockAll", main, "UNLOCK ALL").gameObject;
        // The Image of the UnlockAll button, not a separate object.
        menu.unlock_all_btns = menu.unlock_all_btn.GetComponent<Image>();
        Btn("Settings", main, "SETTINGS");
        Btn("RateUs", main, "RATE US");
        Btn("Exit", main, "EXIT");
        Btn("Icon1", main, "GAME 1");
        Btn("Icon2", main, "GAME 2");
        Btn("Icon3", main, "GAME 3");
        Add<OpenMoreAppsLink>(Btn("MoreGames", main, "MORE GAMES").gameObject);
        counter.Timer = Label("Timer", main, "");
        CrossPromotionController promo = Add<CrossPromotionController>(UI("CrossPromotionPlace", main));
        RectTransform place = (RectTransform)UI("AdButtonPlace", main).transform;
        // Anchors and pivot at (1, 0) pin the place's bottom-right corner, and its position is
        // then set directly to (900, 120, 0).
        place.anchorMin = place.anchorMax = place.pivot = new Vector2(1f, 0f);
        place.position = new Vector3(900f, 120f, 0f);
        promo.adButtonRectTransform = place;
        promo.shouldShowMoreAppsBtn = true;
        Add<Banner>(Obj("Banner")).isBanner = true;

        menu.music_btn = Btn("Music", settings, "MUSIC");
        menu.music_image = menu.music_btn.GetComponent<Image>();
        menu.sound_btn = Btn("Sound", settings, "SOUND");
        menu.sound_image = menu.sound_btn.GetComponent<Image>();
        // Named "Home" though its caption reads BACK; commands find buttons by object name, not by
        // caption.
        Btn("Home", settings, "BACK");

        Label("Question", exit, "DO YOU WANT TO QUIT?");
        // "Quit" carries the YES caption and "Cross" the NO caption.
        Btn("Quit", exit, "YES");
        Btn("Cross", exit, "NO");
    }

    static void VehicleSelection()
    {
        VehicleSelection screen = Add<VehicleSelection>(Obj("VehicleSelection"));
        screen.music_source = Audio("Music");
        screen.sound_source = Audio("Sound");
        screen.button = Clip("ButtonClick");
        // Index i of prices, specs, bikes, select buttons, locks and unlock-time labels all refer
        // to bike i; bike 0 costs nothing.
        screen.bike_prices = new[] { 0, 15000, 30000, 50000 };
        screen.bike_specs = new[]
        {
            new BikeSpecs { acceleration = 0.4f, braking = 0.3f, handling = 0.5f, suspension = 0.3f },
            new BikeSpecs { acceleration = 0.55f, braking = 0.45f, handling = 0.55f, suspension = 0.45f },
            new BikeSpecs { acceleration = 0.7f, braking = 0.6f, handling = 0.65f, suspension = 0.6f },
            new BikeSpecs { acceleration = 0.9f, braking = 0.8f, handling = 0.75f, suspension = 0.8f }
        };

        GameObject table = Obj("TurnTable");
        // The turntable script points at its own object.
        Add<TurnTableAnimation>(table).turn_table = table;
        screen.bikes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // All four bikes start inactive, as children of the turntable.
            screen.bikes[i] = Obj("Bike" + i, table, false);
        }

        GameObject canvas = Canvas();
        // texts[0] is the cash label, texts[1] the price label.
        screen.texts = new[] { Label("Cash", canvas, ""), Label("Price", canvas, "") };
        // Play and Buy both start inactive.
        screen.btns = new[] { Btn("Play", canvas, "PLAY", false).gameObject, Btn("Buy", canvas, "BUY", false).gameObject };
        screen.bike_selection_btns = new Button[4];
        screen.lock_bikes = new GameObject[4];
        screen.BikeUnlockTime = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            screen.bike_selection_btns[i] = Btn("SelectBike" + i, canvas, "BIKE " + (i + 1));
            // Each select button gets a child named "Lock", so GameObject.Find("Lock") cannot pick
            // a particular one; the lock_bikes array holds them by bike index.
            screen.lock_bikes[i] = UI("Lock", screen.bike_selection_btns[i].gameObject);
            // The unlock-time labels hang on the canvas, not on their buttons, and start inactive.
            screen.BikeUnlockTime[i] = Label("UnlockTime" + i, canvas, "", false);
        }
        screen.unlockText = Label("UnlockText", canvas, "");
        GameObject specs = UI("Specs", canvas);
        screen.bike_properties = new[]
        {
            Picture("Acceleration", specs).gameObject, Picture("Braking", specs).gameObject,
            Picture("Handling", specs).gameObject, Picture("Suspension", specs).gameObject
        };
        screen.unlock_all_bikes_btn = Btn("UnlockAllBikes", canvas, "UNLOCK ALL BIKES").gameObject;
        Text message;
        screen.VS_RvPanel = VideoPanel("VideoPanel", canvas, out message);
        message.text = "WATCH A SHORT VIDEO AD TO GET 3000 CASH";
        Btn("Back", canvas, "BACK");
    }

    static void ModeSelection()
    {
        ModeSelection screen = Add<ModeSelection>(Obj("ModeSelection"));
        screen.music_source = Audio("Music");
        screen.sound_source = Audio("Sound");
        screen.button = Clip("ButtonClick");

        GameObject canvas = Canvas();
        GameObject modes = UI("ModePanel", canvas);
        // panels[0] is the mode list, panels[1] an info panel that starts inactive.
        screen.panels = new[] { modes, UI("InfoPanel", canvas, false) };
        screen.mode_buttons = new[] { Btn("Mode0", modes, "RACE"), Btn("Mode1", modes, "STICK FIGHT"), Btn("Mode2", modes, "OBSTACLE RUN") };
        // Only the third mode button carries the lock, buy, video and countdown children; the
        // first two have none.
        GameObject mode2 = screen.mode_buttons[2].gameObject;
        screen.lock_image = UI("Lock", mode2);
        screen.buy_image = UI("Buy", mode2);
        screen.rewardImage = UI("Video", mode2);
        screen.day_text = Label("Days", mode2, "");
        screen.time_text = Label("Time", mode2, "");
        Text message;
        screen.modeRvPanel = VideoPanel("VideoPanel", canvas, out message);
        message.text = "WATCH A SHORT VIDEO AD TO UNLOCK THIS MODE";
        Btn("Select", canvas, "SELECT");
        Btn("Return", canvas, "BACK");
    }

    static void LevelSelection()
    {
        LevelSelection screen = Add<LevelSelection>(Obj("LevelSelection"));
        LevelRewardedVideo video = Add<LevelRewardedVideo>(Obj("LevelRewardedVideo"));
        screen.music_source = Audio("Music");
        screen.sound_source = Audio("Sound");
        screen.button = Clip("ButtonClick");

        GameObject canvas = Canvas();
        GameObject levels = UI("LevelPanel", canvas);
        // panels[0] is the level list, panels[1] the locked notice, which starts inactive.
        screen.panels = new[] { levels, UI("LockedPanel", canvas, false) };
        Label("Message", screen.panels[1], "THIS LEVEL IS LOCKED");
        screen.content = UI("Content", levels);
        // Ten levels here, matching the ten entries of the level table built for the race.
        screen.levels = new GameObject[10];
        screen.rewards = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Child 0 is the lock, child 1 the video sign on the next level to unlock.
            GameObject level = screen.levels[i] = UI("Level" + i, screen.content);
            Add<Image>(level);
            Add<Button>(level);
            UI("Lock", level);
            UI("Video", level, false);
            Label("Label", level, "LEVEL " + (i + 1));
            // rewards[i] is the "Places" child of level i, holding three inactive marks Place0 to
            // Place2.
            screen.rewards[i] = UI("Places", level);
            Children(screen.rewards[i], "Place", 3, false);
        }

        // Starts inactive; its "Message" child shares that name with the locked notice's message.
        video.video_not_available = UI("VideoNotAvailable", canvas, false);
        Label("Message", video.video_not_available, "VIDEO NOT AVAILABLE");
        // The out argument stores the panel's message label straight into the script's field.
        video.levelRvPanel = VideoPanel("LevelVideoPanel", canvas, out video.levelRvPanelText);
        Btn("Select", canvas, "SELECT");
        Btn("Exit", canvas, "BACK");
    }

    static void TrackSelection()
    {
        TrackSelection screen = Add<TrackSelection>(Obj("TrackSelection"));
        screen.music_source = Audio("Music");
        screen.sound_source = Audio("Sound");
        screen.button = Clip("ButtonClick");

        GameObject canvas = Canvas();
        // The track buttons go into a field named mode_buttons.
        screen.mode_buttons = new[] { Btn("Track0", canvas, "TRACK 1"), Btn("Track1", canvas, "TRACK 2"), Btn("Track2", canvas, "TRACK 3") };
        // Only the second and third tracks get a "Lock" child; Track0 has none.
        screen.track1Img = UI("Lock", screen.mode_buttons[1].gameObject);
        screen.track2Img = UI("Lock", screen.mode_buttons[2].gameObject);
        screen.trackRvPanel = VideoPanel("TrackVideoPanel", canvas, out screen.trackRvPanelText);
        Btn("Select", canvas, "SELECT");
        Btn("Return", canvas, "BACK");
    }

    // ---- the race ----

    static void GamePlay()
    {
        // Every race manager sits on the one GameManager object.
        GameObject manager = Obj("GameManager");
        PlayersSpawnManager spawner = Add<PlayersSpawnManager>(manager);
        TrackManager tracks = Add<TrackManager>(manager);
        LevelManager levels = Add<LevelManager>(manager);
        UIManager ui = Add<UIManager>(manager);
        UIController controller = Add<UIController>(manager);
        RaceManager race = Add<RaceManager>(manager);
        Add<TimeManager>(manager);
        ModeManager modes = Add<ModeManager>(manager);
        // The spawner enables these once the bikes are on the track.
        controller.enabled = false;
        race.enabled = false;

        // The lap manager lives on its own child object, together with its AudioSource.
        LapManager laps = Add<LapManager>(Obj("LapManager", manager));
        Add<AudioSource>(laps.gameObject);
        laps.position_manager = Obj("PositionManager", manager);
        Add<PositionManager>(laps.position_manager);
        laps.green_image = new Sprite { name = "GreenRow" };
        laps.red_image = new Sprite { name = "RedRow" };
        laps.level_complete_clip = Clip("LevelComplete");
        laps.level_fail_clip = Clip("LevelFail");
        // One Music source is shared by the lap manager and the UI controller through the chained
        // assignment.
        laps.music_source = controller.music_source = Audio("Music");
        controller.sound_source = Audio("Sound");
        controller.btnSound = Clip("ButtonClick");

        levels.levels = new Levels[10];
        for (int i = 0; i < 10; i++)
        {
            // Traced: levels 0 and 1 get opponent 0 and 1 lap; levels 2 to 4 opponent 0 and 2
            // laps; level 5 opponent 1 and 2 laps; levels 6 to 9 opponent 1 and 3 laps.
            levels.levels[i] = new Levels { opponent = i < 5 ? 0 : 1, laps = i < 2 ? 1 : i < 6 ? 2 : 3 };
        }

        Hud(manager, ui, controller, race, modes);

        // Four arrays with one slot per track; Track(t) fills slot t of each, and also the
        // spawner's obstacles slot t.
        tracks.tracks = new GameObject[3];
        tracks.waypoints = new GameObject[3];
        tracks.spawnpoints = new GameObject[3];
        tracks.finish_points = new GameObject[3];
        spawner.obstacles = new GameObject[3];
        for (int t = 0; t < 3; t++)
        {
            Track(t, tracks, spawner);
        }

        // Three opponent groups of three bikes each, with the top speeds given in order for
        // Opponent1 to Opponent3.
        spawner.opponent_prefabs = new[]
        {
            Opponents(0, 75f, 78f, 80f), Opponents(1, 88f, 92f, 95f), Opponents(2, 80f, 82f, 85f)
        };
        // Four player bikes, with top speeds rising by 10 from 90 to 120.
        spawner.player_prefabs = new[] { Player(0, 90f), Player(1, 100f), Player(2, 110f), Player(3, 120f) };
        spawner.bike_camera = Obj("BikeCamera");
        Add<BikeCamera>(spawner.bike_camera);

        // The thrown stick starts inactive with the tag "stick", a kinematic body of mass 20 and a
        // collider of radius 0.5.
        controller.stick = Obj("Stick", null, false, "stick");
        Add<Rigidbody>(controller.stick).isKinematic = true;
        controller.stick.GetComponent<Rigidbody>().mass = 20f;
        Add<Collider>(controller.stick).radius = 0.5f;

        GameObject water = Obj("Water");
        Add<Renderer>(water);
        Add<WaterAnimation>(water);
    }

    static void Hud(GameObject manager, UIManager ui, UIController controller, RaceManager race, ModeManager modes)
    {
        GameObject canvas = Canvas();
        GameObject hud = UI("HUD", canvas);
        ui.position_text = Label("Position", hud, "");
        ui.lap_text = Label("Lap", hud, "");
        // The clock label starts at "00:00"; the position and lap labels start empty.
        ui.time_text = Label("Time", hud, "00:00");
        Btn("Pause", hud, "PAUSE");
        ui.wrong_direction = UI("WrongWay", hud, false);
        Label("Message", ui.wrong_direction, "WRONG WAY!");
        // The countdown holds four inactive labels, each named after the text it shows.
        race.ready_start = UI("Countdown", hud);
        foreach (string count in new[] { "3", "2", "1", "GO!" })
        {
            Label(count, race.ready_start, count, false);
        }
        // Button controls start shown and tilt controls hidden.
        ui.buttons_control = UI("ButtonControls", hud);
        ui.tilt_control = UI("TiltControls", hud, false);
        // The stick-fight controls start hidden; they hold the Attack button and the stick
        // counter.
        modes.mode_controls = UI("StickControls", hud, false);
        Btn("Attack", modes.mode_controls, "ATTACK");
        controller.stick_image = UI("Sticks", modes.mode_controls);
        // Eleven inactive marks, Sticks0 to Sticks10.
        Children(controller.stick_image, "Sticks", 11, false);

        GameObject rate = UI("RatePanel", canvas);
        Label("Message", rate, "ENJOYING THE GAME? RATE US!");
        Btn("LikeRate", rate, "RATE");
        Btn("DismissRate", rate, "LATER");
        GameObject pause = UI("PausePanel", canvas);
        controller.music_btn = Btn("Music", pause, "MUSIC");
        controller.music_image = controller.music_btn.GetComponent<Image>();
        controller.sound_btn = Btn("Sound", pause, "SOUND");
        controller.sound_image = controller.sound_btn.GetComponent<Image>();
        controller.button_image = Btn("ButtonControl", pause, "BUTTONS").GetComponent<Image>();
        controller.tilt_image = Btn("TiltControl", pause, "TILT").GetComponent<Image>();
        Btn("Resume", pause, "RESUME");
        Btn("Home", pause, "HOME");
        Btn("Retry", pause, "RETRY");
        GameObject refill = UI("StickRefillPanel", canvas);
        Label("Message", refill, "OUT OF STICKS! WATCH A VIDEO FOR TEN MORE");
        Btn("WatchVideo", refill, "WATCH");
        Btn("Cross", refill, "CLOSE");
        controller.video_not_available = UI("VideoNotAvailable", canvas);
        Label("Message", controller.video_not_available, "VIDEO NOT AVAILABLE");
        Btn("NotAvailable", controller.video_not_available, "OK");
        // Panel indices: 0 HUD, 1 result, 2 info, 3 rate, 4 pause, 5 stick refill, 6 video not
        // available. All of them are built active.
        controller.panels = new[] { hud, UI("ResultPanel", canvas), UI("InfoPanel", canvas), rate, pause, refill, controller.video_not_available };
        controller.music_on_off = Sprites("MusicOn", "MusicOff");
        controller.music_on_off_pressed = Sprites("MusicOnPressed", "MusicOffPressed");
        controller.sound_on_off = Sprites("SoundOn", "SoundOff");
        controller.sound_on_off_pressed = Sprites("SoundOnPressed", "SoundOffPressed");
        // Index 0 of each pair is the buttons picture and index 1 the tilt picture, following the
        // order given.
        controller.controllers = Sprites("Buttons", "Tilt");
        controller.controllers_pressed = Sprites("ButtonsPressed", "TiltPressed");

        ui.popUpAd = UI("PopUpAd", canvas);
        Label("Message", ui.popUpAd, "TRY OUR NEW BIKE GAME!");
        Btn("NewGame", ui.popUpAd, "PLAY NOW");
        Btn("CrossAd", ui.popUpAd, "CLOSE");

        // The out arguments store the panel's cash label, time label and places object straight
        // into the UI manager's fields.
        ui.LevelComplete = Result("LevelComplete", canvas, "LEVEL COMPLETE", out ui.cash_text, out ui.complete_level_text, out ui.complete_positions);
        ui.game_complete_reward = UI("Rewards", ui.LevelComplete);
        // The three reward labels start inactive inside the "Rewards" group.
        Label("Reward1", ui.game_complete_reward, "+10000", false);
        Label("Reward2", ui.game_complete_reward, "+7000", false);
        Label("Reward3", ui.game_complete_reward, "+5000", false);
        Btn("Continue", ui.LevelComplete, "CONTINUE");
        ui.LevelFail = Result("LevelFail", canvas, "LEVEL FAILED", out ui.fail_cash_text, out ui.fail_level_text, out ui.fail_positions);
        // The run panels discard their labels and places; only the panel itself is stored.
        ui.LevelComplete1 = Result("LevelComplete1", canvas, "RUN COMPLETE", out _, out _, out _);
        ui.LevelFail1 = Result("LevelFail1", canvas, "RUN FAILED", out _, out _, out _);
    }

    // A result panel: it shows the pop-up interstitial (slot 5) as it opens.
    static GameObject Result(string name, GameObject canvas, string title, out Text cash, out Text time, out GameObject places)
    {
        // Every result panel starts inactive.
        GameObject panel = UI(name, canvas, false);
        Add<ShowAds>(panel).index = 5;
        Label("Title", panel, title);
        cash = Label("Cash", panel, "");
        time = Label("Time", panel, "");
        places = UI("Places", panel);
        // Four rows, Place1 to Place4, all inactive; the captions are traced as i = 0 gives "1ST"
        // up to i = 3 giving "4TH".
        for (int i = 0; i < 4; i++)
        {
            // Each row: child 0 is the row's image, and its child 0 the rider's name.
            Image row = Picture("Badge", UI("Place" + (i + 1), places, false));
            Label("Name", row.gameObject, i == 0 ? "1ST" : i == 1 ? "2ND" : i == 2 ? "3RD" : "4TH");
        }
        // These four buttons repeat by name on every result panel. Only active objects can be
        // found by name, so a command reaches the one on the panel that is showing.
        Btn("Retry", panel, "RETRY");
        Btn("Home", panel, "HOME");
        Btn("Vehicle", panel, "GARAGE");
        Btn("Mode", panel, "MODES");
        return panel;
    }

    // A loop of waypoints on a circle; each waypoint is a checkpoint facing the next one. The
    // finish line sits half a waypoint before the first, the spawn points a little behind it.
    static void Track(int t, TrackManager tracks, PlayersSpawnManager spawner)
    {
        // Track 0 has radius 120 and 12 checkpoints, track 1 radius 135 and 13, track 2 radius 150
        // and 14.
        float radius = 120f + 15f * t;
        int count = 12 + t;
        Func<float, Vector3> at = s =>
        {
            // s counts waypoint spacings around the circle: s = 0 is (0, 0, radius), and with
            // count 12, s = 3 gives a = π/2 and so (radius, 0, 0); s = count comes back to the
            // start.
            double a = 2 * Math.PI * s / count;
            return new Vector3((float)(radius * Math.Sin(a)), 0f, (float)(radius * Math.Cos(a)));
        };
        // Facing is the direction to a point 0.01 further along, so it points along the circle in
        // the direction of rising s.
        Func<float, Quaternion> facing = s => Quaternion.LookRotation(at(s + 0.01f) - at(s));

        // Every track starts inactive.
        GameObject track = tracks.tracks[t] = Obj("Track" + t, null, false);
        GameObject waypoints = tracks.waypoints[t] = Obj("Waypoints", track);
        WayPointManager manager = Add<WayPointManager>(waypoints);
        manager.way_points = new GameObject[count];
        for (int k = 0; k < count; k++)
        {
            // Checkpoint k sits at s = k + 0.5 and faces checkpoint k + 1; the last one faces
            // at(count + 0.5), which equals at(0.5) because sine and cosine repeat, so the loop
            // closes on checkpoint 0.
            GameObject point = manager.way_points[k] = Obj("Checkpoint" + k, waypoints, true, "checkpoints");
            point.transform.position = at(k + 0.5f);
            point.transform.rotation = Quaternion.LookRotation(at(k + 1.5f) - at(k + 0.5f));
            Collider trigger = Add<Collider>(point);
            trigger.isTrigger = true;
            // Host.Ride treats its target's collider radius as the arrival distance, so a bike
            // riding there counts as arrived within 12 units.
            trigger.radius = 12f;
            Add<MyGizmos>(point).size = 1f;
        }

        GameObject finish = tracks.finish_points[t] = Obj("FinishPoint", track);
        // The finish sits at s = 0, half a spacing before checkpoint 0 at s = 0.5.
        finish.transform.position = at(0f);
        finish.transform.rotation = facing(0f);
        Collider line = Add<Collider>(finish);
        line.isTrigger = true;
        line.radius = 12f;

        GameObject spawns = tracks.spawnpoints[t] = Obj("SpawnPoints", track);
        for (int i = 0; i < 4; i++)
        {
            GameObject spawn = Obj("SpawnPoint" + i, spawns);
            // at() is measured from the circle's centre, so its normalized value points outwards;
            // offsets of 3i − 4.5 give −4.5, −1.5, 1.5 and 4.5, placing four bikes 3 units apart
            // across the track and centred on the circle.
            spawn.transform.position = at(-0.25f) + at(-0.25f).normalized * (3f * i - 4.5f);
            spawn.transform.rotation = facing(-0.25f);
            Add<SpawningGizmos>(spawn).size = 1f;
        }

        // The brake zone sits at s = 4 and the nitro zone at s = 8, each with the tag given.
        Zone("BrakeZone", track, "brake", at(4f));
        Zone("NitroZone", track, "Nitro", at(8f));

        // The obstacles group starts inactive, while its obstacles are active inside it.
        GameObject obstacles = spawner.obstacles[t] = Obj("Obstacles", track, false);
        // k takes the values 3, 6 and 9 for 12 or 13 checkpoints, and 3, 6, 9 and 12 for 14.
        for (int k = 3; k < count; k += 3)
        {
            // On the straight between two checkpoints, where bikes ride.
            GameObject obstacle = Obj("Obstacle" + k, obstacles, true, "obstacles");
            // Checkpoint k − 1 is at s = k − 0.5 and checkpoint k at s = k + 0.5, so this point
            // lies three quarters of the way along the chord from the first to the second.
            obstacle.transform.position = at(k - 0.5f) * 0.25f + at(k + 0.5f) * 0.75f;
            Add<Collider>(obstacle).radius = 2f;
            Add<HurdleDetector>(obstacle);
        }
    }

    static void Zone(string name, GameObject track, string tag, Vector3 position)
    {
        GameObject zone = Obj(name, track, true, tag);
        zone.transform.position = position;
        Collider trigger = Add<Collider>(zone);
        trigger.isTrigger = true;
        // Zones have radius 5, smaller than the checkpoints' 12.
        trigger.radius = 5f;
    }

    // The parts every bike has: its drive, a solid body, an engine sound and a rider with a stick.
    static GameObject Bike(string name, string tag, float topSpeed)
    {
        GameObject bike = Obj(name, null, true, tag);
        BikeControl drive = Add<BikeControl>(bike);
        drive.bikeSetting.LimitForwardSpeed = topSpeed;
        drive.bikeSetting.maxSteerAngle = 30f;
        // The body is kinematic.
        Add<Rigidbody>(bike).isKinematic = true;
        Add<Collider>(bike).radius = 1f;
        Add<AudioSource>(bike);
        Add<CheckPointController>(bike);
        BikeAnimation rider = Add<BikeAnimation>(Obj("Rider", bike));
        rider.transform.localPosition = new Vector3(0f, 1f, 0.2f);
        // The rider's stick is an empty child whose transform the rider script holds.
        rider.stick = Obj("Stick", rider.gameObject).transform;
        return bike;
    }

    static GameObject Opponents(int group, params float[] topSpeeds)
    {
        // Only the group carries the "Enemy" tag; its bikes are passed a null tag and keep the
        // default.
        GameObject opponents = Obj("Opponents" + group, null, true, "Enemy");
        for (int i = 0; i < topSpeeds.Length; i++)
        {
            // Bikes in each group are named Opponent1 to Opponent3.
            GameObject bike = Bike("Opponent" + (i + 1), null, topSpeeds[i]);
            bike.transform.SetParent(opponents.transform);
            Add<OpponentController>(bike);
            Add<TriggerDetector>(bike);
        }
        Engine.Prefab(opponents);
        return opponents;
    }

    static GameObject Player(int index, float topSpeed)
    {
        // The "Player" tag is what Host.Ride finds with FindWithTag.
        GameObject bike = Bike("Player" + index, "Player", topSpeed);
        // Host.Ride steers towards the waypoints held by this component.
        Add<DirectionController>(bike);
        m_BikePhysics physics = Add<m_BikePhysics>(bike);
        physics.centerOfMass = Obj("CenterOfMass", bike);
        physics.front = Add<WheelCollider>(Obj("FrontWheel", bike));
        physics.rear = Add<WheelCollider>(Obj("RearWheel", bike));
        physics.maxSpeed = 3000f;
        physics.maxSteerAngle = 30f;
        GameObject stickPosition = Obj("StickPosition", bike);
        // The stick position sits 0.5 up and 2 ahead of the bike.
        stickPosition.transform.localPosition = new Vector3(0f, 0.5f, 2f);
        Add<StickPosition>(stickPosition);
        GameObject holder = Obj("StickHolder", bike);
        Add<StickBehavior>(holder);
        Add<Rigidbody>(Obj("HeldStick", holder)).isKinematic = true;
        RearLookAt mirror = Add<RearLookAt>(Obj("RearView", bike));
        mirror.transform.localPosition = new Vector3(0f, 1.2f, -0.5f);
        // Bike() has already added the rider, so GetComponentInChildren finds it; moving this line
        // before the Bike call would leave no rider to find.
        mirror.target = bike.GetComponentInChildren<BikeAnimation>().transform;
        mirror.position = new Vector3(0f, 0.5f, 0f);
        Engine.Prefab(bike);
        return bike;
    }
}
