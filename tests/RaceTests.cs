// Races on the GamePlay scene, ridden as a player rides them, and the bikes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// These getters search again on every access, so they refer to the scene loaded at that
    /// moment.
    /// </summary>
    static UIManager Ui { get { return Launch.Get<UIManager>("GameManager"); } }
    static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    static Transform[] Opponents { get { return GameObject.FindWithTag("Enemy").GetComponentsInChildren<OpponentController>().Select(o => o.transform).ToArray(); } }

    /// <summary>
    /// Goes through the main menu, then straight into a race with the given level, mode and track;
    /// the caller disposes the returned Launch.
    /// </summary>
    static Launch Race(int level = 0, int mode = 0, int track = 0)
    {
        Launch game = new Launch();
        game.ToMainMenu();
        Launch.ToRace(level, mode, track);
        return game;
    }

    // Rides checkpoint after checkpoint until the race ends.
    static void RideToTheEnd()
    {
        // At most 60 rides; the loop also ends once a result pauses time, LevelComplete1 shows, or
        // Host.Ride returns false.
        for (int i = 0; i < 60 && Time.timeScale > 0 && !Ui.LevelComplete1.activeSelf && Host.Ride(); i++)
        {
        }
        Launch.Wait(0.6f);
    }

    static string RowName(GameObject rows, int place)
    {
        // Places are 1-based: place 4 reads the Text under child 3.
        return rows.transform.GetChild(place - 1).GetComponentInChildren<Text>().text;
    }

    /// <summary>
    /// A win raises progress 0 to 1 but leaves 3 unchanged, and only the second case shows
    /// RatePanel.
    /// </summary>
    [Theory]
    [InlineData(0, 1, false)]
    [InlineData(3, 3, true)]
    public void ARaceWonOnLevelZeroPays10000AndSavesThePlace(int progress, int progressAfter, bool ratingPanel)
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            PlayerPrefs.SetInt("mode1Level", progress);
            Launch.ToRace(0);
            Assert.True(GameObject.Find("Track0").activeSelf);
            // Level 0 has three opponents, the first at SpawnPoint0, a countdown starting at "3"
            // and one lap.
            Assert.Equal(3, Opponents.Length);
            Assert.Equal(Opponents[0].position, GameObject.Find("SpawnPoint0").transform.position);
            Assert.Equal("3", GameObject.Find("Countdown").GetComponentInChildren<Text>().text);
            Assert.Equal("1/1", Ui.lap_text.text);
            RideToTheEnd();
            Assert.True(Ui.LevelComplete.activeSelf);
            // The win pays 10000 to empty cash, saves place 1 under mode1Level0, shows the HUD
            // time on the result and pauses time.
            Assert.Equal(10000, PlayerPrefs.GetInt("playerCash"));
            Assert.Equal("10000", Ui.cash_text.text);
            Assert.Equal(1, PlayerPrefs.GetInt("mode1Level0"));
            Assert.Equal(progressAfter, PlayerPrefs.GetInt("mode1Level"));
            Assert.Equal("You", RowName(Ui.complete_positions, 1));
            Assert.Equal(Ui.time_text.text, Ui.complete_level_text.text);
            Assert.Equal(ratingPanel, GameObject.Find("RatePanel") != null);
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void ARaceInWhichThreeOpponentsFinishFirstFails()
    {
        using (Launch game = Race())
        {
            // Without the player riding, 45 s lets all three opponents finish and lose bike
            // control.
            Launch.Wait(45f);
            Assert.Equal(3, TriggerDetector.lap_counter_check);
            Assert.All(Opponents, o => Assert.False(o.GetComponent<BikeControl>().activeControl));
            RideToTheEnd();
            Assert.True(Ui.LevelFail.activeSelf);
            Assert.False(Ui.LevelComplete.activeSelf);
            // The player ends fourth, with no cash, progress 0 and a logged fail event.
            Assert.Equal("You", RowName(Ui.fail_positions, 4));
            Assert.Equal(0, PlayerPrefs.GetInt("playerCash"));
            Assert.Equal(0, PlayerPrefs.GetInt("mode1Level"));
            Assert.Contains("[GameAnalytics] progression Fail Mode: 0:Level: 0:Track: 0", game.Output);
        }
    }

    [Fact]
    public void ModeTwoIsOneLapPastTheTracksObstacles()
    {
        using (Launch game = Race(0, 2, 1))
        {
            Assert.NotNull(GameObject.Find("Track1"));
            Assert.NotNull(GameObject.Find("Obstacle3"));
            Assert.Equal("1/1", Ui.lap_text.text);
            BikeControl bike = Player.GetComponent<BikeControl>();
            // After three full rides, short 0.25 rides repeat, at most 40, until the bike reports
            // a crash.
            Assert.True(Host.Ride() && Host.Ride() && Host.Ride());
            bool crashed = false;
            for (int i = 0; i < 40 && !crashed; i++)
            {
                Host.Ride(0.25f);
                crashed = bike.crash;
            }
            Assert.True(crashed);
            Assert.Contains("In On Collision Enter !!!", game.Output);
            // Mode 2 ends on LevelComplete1 and still pays 10000.
            RideToTheEnd();
            Assert.True(Ui.LevelComplete1.activeSelf);
            Assert.Equal(10000, PlayerPrefs.GetInt("playerCash"));
        }
    }

    [Fact]
    public void TheBikeMovesUnderThrottleAfterTheCountdownAndStandsStillWhileCrashed()
    {
        using (Launch game = Race())
        {
            Transform bike = Player.transform;
            Vector3 start = bike.position;
            // Under full throttle the bike stays still for the first 2.5 s, then moves more than
            // 10 units forward by 5.5 s.
            Engine.SetAxis("Vertical", 1f);
            Launch.Wait(2.5f);
            Assert.Equal(start, bike.position);
            Launch.Wait(3f);
            Assert.True(Vector3.Dot(bike.position - start, bike.forward) > 10f);

            // After a crash the bike holds its place for 2.5 s, then its position changes within a
            // second.
            bike.GetComponentInChildren<BikeAnimation>().crashBike();
            Launch.Wait(0.1f);
            Vector3 crashed = bike.position;
            Launch.Wait(2.5f);
            Assert.Equal(crashed, bike.position);
            Launch.Wait(1f);
            Assert.NotEqual(crashed, bike.position);
        }
    }

    [Fact]
    public void AFinishCrossingCountsALapOnlyAfterMoreThanHalfTheCheckpoints()
    {
        using (Launch game = Race(2))
        {
            // Level 2 has two laps.
            Assert.Equal("1/2", Ui.lap_text.text);
            Launch.Wait(22f);
            Assert.True(Host.Ride() && Host.Ride() && Host.Ride());
            // A short cut onto the finish line after three of twelve checkpoints.
            Player.transform.position = GameObject.Find("FinishPoint").transform.position;
            Launch.Wait(3f);
            // Reaching the finish after 3 of 12 checkpoints, a quarter and not more than half,
            // leaves the lap at "1/2".
            Assert.Equal("1/2", Ui.lap_text.text);
            // Ten more rides and a second bring the lap to "2/2" without ending the race.
            for (int i = 0; i < 10; i++)
            {
                Assert.True(Host.Ride());
            }
            Launch.Wait(1f);
            Assert.Equal("2/2", Ui.lap_text.text);
            Assert.False(Ui.LevelComplete.activeSelf || Ui.LevelFail.activeSelf);
        }
    }

    [Fact]
    public void RidingBackThroughACheckpointWarnsOfTheWrongWayUntilTheBikeTurnsAgain()
    {
        using (Launch game = Race())
        {
            Assert.True(Host.Ride() && Host.Ride());
            DirectionController direction = Player.GetComponent<DirectionController>();
            int counted = direction.lap_counter;
            // Full throttle and full right steer run for at most 100 frames, until the bike faces
            // within about 26 degrees of straight against waypoint 1, a dot product below -0.9.
            Engine.SetAxis("Vertical", 1f);
            Engine.SetAxis("Horizontal", 1f);
            for (int i = 0; i < 100 && Vector3.Dot(Player.transform.forward, direction.waypoints[1].transform.forward) > -0.9f; i++)
            {
                Engine.Frame();
            }
            Engine.SetAxis("Horizontal", 0f);
            // Riding back through a checkpoint shows the warning within 300 frames and lowers
            // lap_counter below its recorded value.
            for (int i = 0; i < 300 && !Ui.wrong_direction.activeSelf; i++)
            {
                Engine.Frame();
            }
            Assert.True(Ui.wrong_direction.activeSelf);
            Assert.True(direction.lap_counter < counted);

            // Turning again for 0.4 s and one ride forward clear the warning.
            Engine.SetAxis("Horizontal", 1f);
            Launch.Wait(0.4f);
            Assert.True(Host.Ride());
            Assert.False(Ui.wrong_direction.activeSelf);
        }
    }

    [Fact]
    public void PlacesFollowTheCheckpointsEachBikeHasPassed()
    {
        using (Launch game = Race())
        {
            // Five rides put the player first; after 10 s without riding the opponents pass and it
            // reads "4/4".
            for (int i = 0; i < 5; i++)
            {
                Assert.True(Host.Ride());
            }
            Launch.Wait(0.2f);
            Assert.Equal("1/4", Ui.position_text.text);
            Launch.Wait(10f);
            Assert.Equal("4/4", Ui.position_text.text);
        }
    }

    [Fact]
    public void OpponentsFollowTheWaypointsBrakeUseNitroGetUnstuckAndFinish()
    {
        using (Launch game = Race())
        {
            Transform stuck = Opponents[0];
            bool braked = false, boosted = false, reset = false;
            for (float t = 0; t < 45f; t += Engine.Step)
            {
                // Between 10 s and 11 s the first opponent's speed limit drops to 0 and is never
                // restored, so it stays stuck.
                if (t > 10f && t < 11f)
                {
                    stuck.GetComponent<BikeControl>().bikeSetting.LimitForwardSpeed = 0f;
                }
                Vector3 before = stuck.position;
                Engine.Frame();
                // A jump of more than 5 units in one frame counts as a reset; braking and nitro
                // count for any opponent.
                reset |= Vector3.Distance(before, stuck.position) > 5f;
                braked |= Opponents.Any(o => o.GetComponent<BikeControl>().brake);
                boosted |= Opponents.Any(o => o.GetComponent<BikeControl>().shift);
            }
            OpponentController stuckDriver = stuck.GetComponent<OpponentController>();
            Assert.True(braked && boosted && reset);
            // The stuck opponent ends exactly on its last passed waypoint, and only the other two
            // finish.
            Assert.Equal(stuckDriver.waypoints[stuckDriver.wayPointIndex - 1].transform.position, stuck.position);
            Assert.Equal(2, TriggerDetector.lap_counter_check);
        }
    }

    [Fact]
    public void AnOpponentHitByAThrownStickCrashesAndIsPutBackOnTheTrack()
    {
        using (Launch game = Race(0, 1))
        {
            // After 8 s in mode 1, the player is placed 4 units behind the second opponent, facing
            // the same way.
            Launch.Wait(8f);
            Transform target = Opponents[1];
            Player.transform.position = target.position - target.forward * 4f;
            Player.transform.rotation = target.rotation;
            // One frame of LeftControl starts an attack, and 0.5 s later the target has crashed.
            Engine.SetKey(KeyCode.LeftControl, true);
            Engine.Frame();
            Assert.True(Player.GetComponentInChildren<BikeAnimation>().attacking);
            Engine.SetKey(KeyCode.LeftControl, false);
            Launch.Wait(0.5f);
            BikeControl bike = target.GetComponent<BikeControl>();
            Assert.True(bike.crash);
            // Within 200 frames the crash ends and the opponent stands within 0.5 units of its
            // last passed waypoint.
            for (int i = 0; i < 200 && bike.crash; i++)
            {
                Engine.Frame();
            }
            OpponentController driver = target.GetComponent<OpponentController>();
            Assert.False(bike.crash);
            Assert.True(Vector3.Distance(driver.waypoints[driver.wayPointIndex - 1].transform.position, target.position) < 0.5f);
        }
    }

    [Fact]
    public void TenSticksThrownEmptyTheStickAndAVideoRefillsIt()
    {
        using (Launch game = Race(0, 1))
        {
            // Stick controls exist in mode 1; the mode 0 pause test finds none.
            Launch.Wait(8.1f);
            Assert.NotNull(GameObject.Find("StickControls"));
            // Each throw is a press frame and a release frame; ten throws pause time and show the
            // refill panel.
            for (int i = 0; i < 10; i++)
            {
                Engine.SetKey(KeyCode.LeftControl, true);
                Engine.Frame();
                Engine.SetKey(KeyCode.LeftControl, false);
                Engine.Frame();
            }
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(GameObject.Find("StickRefillPanel"));
            // The watch-video button resumes time within 0.2 s and brings back the first stick and
            // the HUD.
            Launch.Tap("GameManager", "btnEvents", "watchVideo");
            Launch.Wait(0.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.NotNull(GameObject.Find("Sticks0"));
            Assert.NotNull(GameObject.Find("HUD"));
        }
    }

    [Fact]
    public void PauseMutesTheBikesAndResumeBringsTheSoundBack()
    {
        using (Launch game = Race())
        {
            Launch.Wait(8f);
            Assert.Null(GameObject.Find("StickControls"));
            // Every AudioSource under the opponents and the player counts as an engine sound.
            AudioSource[] engines = Object.FindObjectOfType<PlayersSpawnManager>().opponents.GetComponentsInChildren<AudioSource>()
                .Concat(Player.GetComponentsInChildren<AudioSource>()).ToArray();
            Launch.Tap("GameManager", "btnEvents", "pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(GameObject.Find("PausePanel"));
            Assert.All(engines, a => Assert.True(a.mute));
            Launch.Tap("GameManager", "btnEvents", "music");
            // Tilt replaces the button controls and saves 1 under "controls".
            Launch.Tap("GameManager", "btnEvents", "tilt");
            Assert.True(Launch.Get<UIController>("GameManager").music_source.mute);
            Assert.True(Ui.tilt_control.activeSelf && !Ui.buttons_control.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("controls"));
            // Resume restarts time and unmutes the same sources.
            Launch.Tap("GameManager", "btnEvents", "resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.All(engines, a => Assert.False(a.mute));
        }
    }

    [Theory]
    [InlineData("retry", "GamePlay")]
    [InlineData("home", "MainMenu")]
    [InlineData("continue", "LevelSelection")]
    [InlineData("vehicle", "VehicleSelection")]
    [InlineData("mode", "ModeSelection")]
    public void ResultAndPauseButtonsLeaveForTheirScreen(string button, string scene)
    {
        using (Launch game = Race())
        {
            // newGame shows no PopUpAd, and likeRate sets "rated" to 1 with ResultPanel shown.
            Launch.Tap("GameManager", "btnEvents", "newGame");
            Assert.Null(GameObject.Find("PopUpAd"));
            Launch.Tap("GameManager", "btnEvents", "likeRate");
            Assert.Equal(1, PlayerPrefs.GetInt("rated"));
            Assert.NotNull(GameObject.Find("ResultPanel"));
            // Each button opens its scene with timeScale back at 1.
            Launch.Tap("GameManager", "btnEvents", button);
            Assert.Equal(scene, Engine.SceneName);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
