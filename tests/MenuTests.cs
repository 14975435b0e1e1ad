// The main menu, the selection screens and the cross promotion.
using System;
using ConsoliDLL;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden panel counts as absent here.
    /// </summary>
    static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void MainMenuButtonsSwitchPanelsSaveTheTogglesAndOpenTheLinks()
    {
        // Each test owns one Launch, disposes it when its using block ends, and reaches the main
        // menu through ToMainMenu before anything is checked.
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            MainMenuController menu = Launch.Get<MainMenuController>("MainMenu");
            // One frame is stepped first, so the panel checks see the menu after its first update.
            Engine.Frame();
            Assert.True(Active("MenuPanel") && !Active("SettingsPanel") && !Active("ExitPanel"));
            // The unlock-all sprite is sampled at 0 s, 1.01 s and 3.01 s and must read UnlockAll1,
            // UnlockAll2, then UnlockAll1 again.
            Assert.Equal("UnlockAll1", menu.unlock_all_btns.sprite.name);
            Launch.Wait(1.01f);
            Assert.Equal("UnlockAll2", menu.unlock_all_btns.sprite.name);
            Launch.Wait(2f);
            Assert.Equal("UnlockAll1", menu.unlock_all_btns.sprite.name);

            // A tap names the scene object, the handler and its string argument; "settings" swaps
            // MenuPanel for SettingsPanel.
            Launch.Tap("MainMenu", "btnEvents", "settings");
            Assert.True(Active("SettingsPanel") && !Active("MenuPanel"));
            // One tap each on music and sound mutes both sources and stores 1 under "music", so 1
            // in that key means music off; the music image and the sound button's pressed sprite
            // change with them.
            Launch.Tap("MainMenu", "btnEvents", "music");
            Launch.Tap("MainMenu", "btnEvents", "sound");
            Assert.Equal(1, PlayerPrefs.GetInt("music"));
            Assert.True(menu.music_source.mute && menu.sound_source.mute);
            Assert.Equal("MusicOff", menu.music_image.sprite.name);
            Assert.Equal("SoundOffPressed", menu.sound_btn.spriteState.pressedSprite.name);
            // A second tap unmutes the music, so the button toggles.
            Launch.Tap("MainMenu", "btnEvents", "music");
            Assert.False(menu.music_source.mute);
            Launch.Tap("MainMenu", "btnEvents", "home");
            Assert.True(Active("MenuPanel"));

            // All link buttons are tapped before any check; "rateUs" sets "rated" to 1, and of the
            // numbered buttons only the link of "3" is checked, by a fragment of its URL.
            foreach (string button in new[] { "rateUs", "moreApps", "1", "2", "3" })
            {
                Launch.Tap("MainMenu", "btnEvents", button);
            }
            Assert.Equal(1, PlayerPrefs.GetInt("rated"));
            Assert.Contains("Application.OpenURL: " + ObveRia.Instance.RateUsURL(), game.Output);
            Assert.Contains("Application.OpenURL: " + ObveRia.Instance.MoreFunURL(), game.Output);
            Assert.Contains("id=com.example.game.three", game.Output);

            // Exit opens ExitPanel and sets "cycle" to 1; quit on that panel asks the engine to
            // quit.
            Launch.Tap("MainMenu", "btnEvents", "exit");
            Assert.True(Active("ExitPanel") && PlayerPrefs.GetInt("cycle") == 1);
            Launch.Tap("MainMenu", "btnEvents", "quit");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void BoughtRemoveAdsAndUnlockAllHideTheirButtonsAndTheSavedMusicSettingHolds()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            Assert.True(Active("RemoveAds") && Active("UnlockAll"));
            // The three values are set before the menu loads a second time, so its start-up reads
            // them: bought items hide their buttons, and a stored music value of 1 mutes the music
            // source.
            PlayerPrefs.SetInt("RemoveAds", 1);
            PlayerPrefs.SetInt("UnlockAll", 1);
            PlayerPrefs.SetInt("music", 1);
            game.ToMainMenu();
            Engine.Frame();
            Assert.False(Active("RemoveAds") || Active("UnlockAll"));
            Assert.True(Launch.Get<MainMenuController>("MainMenu").music_source.mute);
        }
    }

    [Fact]
    public void CrossPromotionPlacesAndShowsTheAdButtonAndHidesItWhenTheMenuCloses()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // The cross-promotion button gets 0.6 s to appear before it is checked.
            Launch.Wait(0.6f);
            RectTransform button = (RectTransform)CPPlugin.instance.adButton.transform;
            Assert.True(CPPlugin.instance.adButton.activeSelf);
            Assert.False(CPPlugin.instance.moreAppsBtn.activeSelf);
            // With pivot (1, 0), the button is placed by its bottom-right corner, which sits at x
            // = 900.
            Assert.Equal(new Vector2(1f, 0f), button.pivot);
            Assert.Equal(900f, button.position.x);

            // MoreGames opens the same URL as the menu's more-apps button, and leaving the menu
            // with play hides the ad button.
            Host.Click("MoreGames");
            Assert.Contains("Application.OpenURL: " + ObveRia.Instance.MoreFunURL(), game.Output);
            Launch.Tap("MainMenu", "btnEvents", "play");
            Assert.False(CPPlugin.instance.adButton.activeSelf);

            // With ads removed only the more-apps button shows.
            PlayerPrefs.SetInt("RemoveAds", 1);
            game.ToMainMenu();
            Launch.Wait(0.6f);
            Assert.True(CPPlugin.instance.moreAppsBtn.activeSelf);
            Assert.False(CPPlugin.instance.adButton.activeSelf);
        }
    }

    [Fact]
    public void BuyingABikeTakesItsPriceFromTheCashAndPlaySavesIt()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // The cash equals the price of bike 1, 15000, so the purchase tests the exact
            // boundary.
            PlayerPrefs.SetInt("playerCash", 15000);
            Launch.Tap("MainMenu", "btnEvents", "play");
            // Back on the vehicle screen returns to the main menu.
            Launch.Tap("VehicleSelection", "btnEvent", "back");
            Assert.Equal("MainMenu", Engine.SceneName);
            Launch.Tap("MainMenu", "btnEvents", "play");
            VehicleSelection screen = Launch.Get<VehicleSelection>("VehicleSelection");

            // Selecting locked bike 1 shows only its model, shows its price in texts[1] and swaps
            // btns[0] for btns[1].
            Launch.Tap("VehicleSelection", "bikeSelectionEvents", "1");
            Assert.True(screen.bikes[1].activeSelf && !screen.bikes[0].activeSelf);
            Assert.Equal("15000", screen.texts[1].text);
            Assert.True(screen.btns[1].activeSelf);
            Assert.False(screen.btns[0].activeSelf);
            Launch.Tap("VehicleSelection", "btnEvent", "buy");
            // Cash equal to the price is enough and leaves nothing.
            Assert.Equal(0, PlayerPrefs.GetInt("playerCash"));
            Assert.Equal("0", screen.texts[0].text);
            Assert.Equal(1, PlayerPrefs.GetInt("unlockBike1"));
            Assert.False(screen.lock_bikes[1].activeSelf);

            // Not enough cash left for the next bike.
            Launch.Tap("VehicleSelection", "bikeSelectionEvents", "2");
            Launch.Tap("VehicleSelection", "btnEvent", "buy");
            // With no cash left, buying bike 2 leaves its unlock key at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("unlockBike2"));

            // Picking the bought bike shows btns[0] again, and play saves its index as
            // currentPlayer.
            Launch.Tap("VehicleSelection", "unlockBikeEvents", "1");
            Assert.True(screen.btns[0].activeSelf);
            Launch.Tap("VehicleSelection", "btnEvent", "play");
            Assert.Equal(1, PlayerPrefs.GetInt("currentPlayer"));
            Assert.Equal("ModeSelection", Engine.SceneName);
        }
    }

    [Fact]
    public void BikesUnlockWithTimeAndCountDownUntilThen()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // The first-play time is stored as a DateTime binary value 2 days and 1 minute in the
            // past.
            PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-2).AddMinutes(-1).ToBinary().ToString());
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Wait(0.1f);
            VehicleSelection screen = Launch.Get<VehicleSelection>("VehicleSelection");
            // That age opens bike 1 only. The text fits bike 2 opening at 14 days: 14 days less 2
            // days 1 minute, less the moments since, leaves 11 days 23:58 and some seconds.
            Assert.Equal(1, PlayerPrefs.GetInt("unlockBike1"));
            Assert.Equal(0, PlayerPrefs.GetInt("unlockBike2"));
            Assert.Equal(0, PlayerPrefs.GetInt("unlockBike3"));
            Assert.StartsWith("11 days : 23:58:", screen.BikeUnlockTime[2].text);
            Assert.StartsWith("27 days", screen.BikeUnlockTime[3].text);
        }
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(5, true)]
    public void ModeTwoOpensAfterFourDaysOrARewardedVideo(int daysPlayed, bool open)
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // The first-play time moves daysPlayed days back: 2 keeps mode 2 locked and 5 opens
            // it.
            PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-daysPlayed).ToBinary().ToString());
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Tap("VehicleSelection", "btnEvent", "play");
            ModeSelection screen = Launch.Get<ModeSelection>("ModeSelection");
            // Tapping mode 1 selects it and makes mode_buttons[1] non-interactable.
            Launch.Tap("ModeSelection", "btnEvents", "1");
            Assert.Equal(1, screen.selected_mode);
            Assert.False(screen.mode_buttons[1].interactable);

            // A locked mode 2 is not selected; the tap shows the video panel and lock image
            // instead, and with 2 days played the day text reads "1".
            Launch.Tap("ModeSelection", "btnEvents", "2");
            Assert.Equal(open, screen.selected_mode == 2);
            Assert.Equal(!open, screen.modeRvPanel.activeSelf);
            Assert.Equal(!open, screen.lock_image.activeSelf);
            if (!open)
            {
                Assert.Equal("1", screen.day_text.text);
                // After the video and 0.2 s the panel closes, and the same tap now selects mode 2.
                Launch.Tap("ModeSelection", "showRewardedVideo");
                Launch.Wait(0.2f);
                Assert.False(screen.modeRvPanel.activeSelf);
                Launch.Tap("ModeSelection", "btnEvents", "2");
                Assert.Equal(2, screen.selected_mode);
            }
            // Select saves currentMode 2 and opens track selection; each return then steps back
            // one screen.
            Launch.Tap("ModeSelection", "btnEvents", "select");
            Assert.Equal(2, PlayerPrefs.GetInt("currentMode"));
            Assert.Equal("TrackSelection", Engine.SceneName);
            Launch.Tap("TrackSelection", "btnEvents", "return");
            Assert.Equal("ModeSelection", Engine.SceneName);
            Launch.Tap("ModeSelection", "btnEvents", "return");
            Assert.Equal("VehicleSelection", Engine.SceneName);
        }
    }

    [Fact]
    public void LevelsLockByProgressShowEarnedPlacesAndTheNextOneUnlocksWithAVideo()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // Progress 2 in mode 1, with saved places 1 and 3 for levels 0 and 1, is set before
            // the screens load.
            PlayerPrefs.SetInt("mode1Level", 2);
            PlayerPrefs.SetInt("mode1Level0", 1);
            PlayerPrefs.SetInt("mode1Level1", 3);
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Tap("VehicleSelection", "btnEvent", "play");
            // With no mode tapped, select opens level selection, where mode 2 above opened track
            // selection.
            Launch.Tap("ModeSelection", "btnEvents", "select");
            Launch.Tap("LevelSelection", "btnEvent", "exit");
            Assert.Equal("ModeSelection", Engine.SceneName);
            Launch.Tap("ModeSelection", "btnEvents", "select");
            Engine.Frame();
            LevelSelection screen = Launch.Get<LevelSelection>("LevelSelection");
            Assert.Contains("Level_Selection_Screen:Screen_Open", game.Output);

            // With progress 2, levels 0 to 2 show neither child, level 3 shows only child 1, and
            // levels 4 to 9 show only the lock child 0.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(i > 3, screen.levels[i].transform.GetChild(0).gameObject.activeSelf);
                Assert.Equal(i == 3, screen.levels[i].transform.GetChild(1).gameObject.activeSelf);
            }
            // Place 1 on level 0 shows reward child 0, and place 3 on level 1 shows child 2.
            Assert.True(screen.rewards[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.True(screen.rewards[1].transform.GetChild(2).gameObject.activeSelf);
            // A locked level's tap swaps panels[0] for panels[1], and ok swaps them back.
            Launch.Tap("LevelSelection", "levelLocked");
            Assert.True(screen.panels[1].activeSelf && !screen.panels[0].activeSelf);
            Launch.Tap("LevelSelection", "btnEvent", "ok");
            Assert.True(screen.panels[0].activeSelf);

            // The unlock text names level 4, index 3 plus one; after the video and 0.2 s progress
            // rises from 2 to 3, and level 3 loses its lock child.
            Launch.Tap("LevelRewardedVideo", "LockLevelRVPanel", "true");
            Assert.Equal("WATCH A SHORT VIDEO AD TO UNLOCK LEVEL 4", LevelRewardedVideo.instance.levelRvPanelText.text);
            Launch.Tap("LevelRewardedVideo", "showVideo");
            Launch.Wait(0.2f);
            Assert.Equal(3, PlayerPrefs.GetInt("mode1Level"));
            Assert.False(Launch.Get<LevelSelection>("LevelSelection").levels[3].transform.GetChild(0).gameObject.activeSelf);

            // Choosing level 2 saves it as currentLevel, opens track selection and logs the
            // screen's closed event.
            Launch.Tap("LevelSelection", "selectedLevel", "2");
            Launch.Tap("LevelSelection", "btnEvent", "select");
            Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
            Assert.Equal("TrackSelection", Engine.SceneName);
            Assert.Contains("Level_Selection_Screen:Screen_Closed", game.Output);
        }
    }

    [Fact]
    public void TrackZeroIsFreeAndTheOthersOpenWithARewardedVideo()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            Launch.Tap("MainMenu", "btnEvents", "play");
            Launch.Tap("VehicleSelection", "btnEvent", "play");
            Launch.Tap("ModeSelection", "btnEvents", "select");
            Launch.Tap("LevelSelection", "btnEvent", "select");
            Launch.Tap("TrackSelection", "btnEvents", "return");
            Assert.Equal("LevelSelection", Engine.SceneName);
            Launch.Tap("LevelSelection", "btnEvent", "select");
            TrackSelection screen = Launch.Get<TrackSelection>("TrackSelection");

            // While track 1 is locked its tap leaves mode_buttons[0] non-interactable;
            // setTempTrack opens the video panel, whose text counts from one, so index 1 reads
            // "TRACK - 2".
            Launch.Tap("TrackSelection", "btnEvents", "1");
            Assert.False(screen.mode_buttons[0].interactable);
            Launch.Tap("TrackSelection", "setTempTrack", "1");
            Assert.True(screen.trackRvPanel.activeSelf);
            Assert.Equal("WATCH A SHORT VIDEO AD TO UNLOCK TRACK - 2", screen.trackRvPanelText.text);
            // After the video and 0.2 s, the panel and track1Img hide, and the same tap now
            // disables mode_buttons[1].
            Launch.Tap("TrackSelection", "showRewardedVideo");
            Launch.Wait(0.2f);
            Assert.False(screen.trackRvPanel.activeSelf || screen.track1Img.activeSelf);
            Launch.Tap("TrackSelection", "btnEvents", "1");
            Assert.False(screen.mode_buttons[1].interactable);
            // Select saves selectedTrack 1, and one frame later Track1 is active and Track0 is
            // not.
            Launch.Tap("TrackSelection", "btnEvents", "select");
            Engine.Frame();
            Assert.Equal(1, PlayerPrefs.GetInt("selectedTrack"));
            Assert.True(Active("Track1") && !Active("Track0"));
        }
    }
}
