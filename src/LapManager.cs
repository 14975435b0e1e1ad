/*
 * Drives a race from start to result screen. Start finds the parent managers and sets the lap
 * display. Three seconds later, getPlayer finds the tagged player and enemy and starts polling
 * lapInfo every half second. lapInfo counts completed laps from the player's DirectionController.
 * When all laps are done, it picks levelComplete1 for mode 2 and otherwise levelComplete or
 * levelFail from the player's place. The result methods freeze time, pay cash, save level progress
 * in PlayerPrefs, mute the bikes, fill the result panels and send GameAnalytics events.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class LapManager : MonoBehaviour
{
    LevelManager level_manager;
    PlayersSpawnManager player_spawn_manager;
    GameObject player;
    GameObject enemy;
    DirectionController direction_controller;
    int laps;
    Text lap_text;
    public Sprite green_image;
    public Sprite red_image;
    int lap_counter;
    public GameObject position_manager;
    UIManager ui_manager;
    UIController ui_controller;
    public AudioSource music_source;
    AudioSource[] audio_source;
    AudioSource[] enemy_audio_source;
    public AudioClip level_complete_clip;
    public AudioClip level_fail_clip;
    GameObject changing_sprite;
    int player_position;
    PositionManager bike_position;

    // Start is called before the first frame update
    void Start()
    {
        level_manager = gameObject.GetComponentInParent<LevelManager>();
        player_spawn_manager = gameObject.GetComponentInParent<PlayersSpawnManager>();
        ui_manager = gameObject.GetComponentInParent<UIManager>();
        ui_controller = gameObject.GetComponentInParent<UIController>();
        lap_counter = 0;
        bike_position = position_manager.gameObject.GetComponent<PositionManager>();
        lapSetting();
        // The player, enemy and direction_controller stay null until getPlayer runs. Polling
        // starts two seconds after that.
        Invoke("getPlayer", 3f);

    }

    void lapInfo()
    {
        // A finish crossing resets the player's checkpoint count, so the next lap must count its
        // checkpoints again. For example, with 3 laps, the first finish makes lap_counter 1 and
        // shows "2/3".
        if (direction_controller.finish_check)
        {
            direction_controller.lap_counter = 0;
            lap_counter++;
            lap_text.text = (lap_counter + 1).ToString() + "/" + laps.ToString();
            direction_controller.finish_check = false;

        }

        // In mode 2, laps is 1, so the first valid finish ends the race.
        if (lap_counter == laps)
        {

            // Stops the repeating lapInfo, so the result handling runs only once.
            CancelInvoke();

            if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                levelComplete1();
            }
            else
            if (TriggerDetector.lap_counter_check + 1 <= 3)
            {
                levelComplete();
            }
            else
            {
                levelFail();
            }

        }


    }


    void getPlayer()
    {
        player = GameObject.FindWithTag("Player");
        enemy = GameObject.FindWithTag("Enemy");
        if (player != null)
        {
            direction_controller = player.GetComponent<DirectionController>();
            InvokeRepeating("lapInfo", 2f, 0.5f);
        }

        if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            laps = 1;
        }
        else
            laps = level_manager.levels[player_spawn_manager.level].laps;




    }


    void levelComplete()
    {
        // A time scale of zero freezes physics and scaled time for the result screen.
        Time.timeScale = 0f;
        player.GetComponent<BikeControl>().accel = 0f;
        player_position = TriggerDetector.lap_counter_check + 1;


        bike_position.current_position = player_position;

        // Positions are 1-based and rows are 0-based, so first place uses child 0.
        // complete_positions needs a child for each place up to 3.
        changing_sprite = ui_manager.complete_positions.transform.GetChild(bike_position.current_position - 1).gameObject;
        changing_sprite.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = green_image;
        changing_sprite.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = "You";
        ui_manager.game_complete_reward.transform.GetChild(bike_position.current_position - 1).gameObject.SetActive(true);
        // The cash reward is 10000 for first place, 7000 for second and 5000 for third, added to
        // the stored playerCash.
        if (bike_position.current_position == 1)
        {
            PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash") + 10000);
        }
        else if (bike_position.current_position == 2)
        {
            PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash") + 7000);
        }
        else if (bike_position.current_position == 3)
        {
            PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash") + 5000);
        }



        // The rating panel opens when either mode's progress value equals 3 and the player has not
        // rated yet.
        if (PlayerPrefs.GetInt("mode2Level") == 3 || PlayerPrefs.GetInt("mode1Level") == 3)
        {
            if (PlayerPrefs.GetInt("rated") == 0)
            {
                ui_controller.activatingPanels(3);

            }
        }


        // Mode 0 writes under mode1Level keys and mode 1 under mode2Level keys. The place is
        // stored per level, for example under "mode1Level2" for level 2. Progress advances by one
        // only when the completed level is the latest unlocked one.
        if (PlayerPrefs.GetInt("currentMode") == 0)
        {
            PlayerPrefs.SetInt("mode1Level" + LevelSelection.selected_level, bike_position.current_position);

            if (PlayerPrefs.GetInt("mode1Level") == LevelSelection.selected_level)
            {
                PlayerPrefs.SetInt("mode1Level", PlayerPrefs.GetInt("mode1Level") + 1);

            }

        }

        else if (PlayerPrefs.GetInt("currentMode") == 1)
        {
            PlayerPrefs.SetInt("mode2Level" + LevelSelection.selected_level, bike_position.current_position);

            if (PlayerPrefs.GetInt("mode2Level") == LevelSelection.selected_level)
            {
                PlayerPrefs.SetInt("mode2Level", PlayerPrefs.GetInt("mode2Level") + 1);
            }

        }
        music_source.mute = true;
        ui_manager.cash_text.text = PlayerPrefs.GetInt("playerCash").ToString();


        // Stops the race timer so the time shown below stays fixed.
        gameObject.GetComponentInParent<RaceManager>().start_timer = false;
        
        ui_manager.LevelComplete.SetActive(true);


        // Formats the race time as two-digit minutes and seconds, so 3 and 7 become "03:07".
        ui_manager.complete_level_text.text = gameObject.GetComponentInParent<TimeManager>().minutes.ToString("00") + ":" + gameObject.GetComponentInParent<TimeManager>().seconds.ToString("00");
        gameObject.GetComponent<AudioSource>().PlayOneShot(level_complete_clip);
        soundOff();

        GameAnalytics.NewDesignEvent("LevelNo" + LevelSelection.selected_level + "End");
    }

    /// <summary>
    /// Mode 2 pays a flat 10000 and shows its own panel. It does not change the time scale, level
    /// progress or bike audio.
    /// </summary>
    void levelComplete1()
    {
        PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash") + 10000);
        ui_manager.LevelComplete1.SetActive(true);
        music_source.mute = true;
        gameObject.GetComponent<AudioSource>().PlayOneShot(level_complete_clip);
    }

    /// <summary>
    /// The fail panel uses the same place as levelComplete, so fail_positions needs a row for every
    /// place that can fail.
    /// </summary>
    public void levelFail()
    {
        Time.timeScale = 0f;
        player_position = TriggerDetector.lap_counter_check + 1;
        bike_position.current_position = player_position;
        gameObject.GetComponentInParent<RaceManager>().start_timer = false;

        music_source.mute = true;

        // Mode 2 has its own fail panel with no time or place row.
        if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            ui_manager.LevelFail1.SetActive(true);
        }
        else
        {
            ui_manager.LevelFail.SetActive(true);
            ui_manager.fail_level_text.text = gameObject.GetComponentInParent<TimeManager>().minutes.ToString("00") + ":" + gameObject.GetComponentInParent<TimeManager>().seconds.ToString("00");
            changing_sprite = ui_manager.fail_positions.transform.GetChild(bike_position.current_position - 1).gameObject;
            changing_sprite.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = red_image;
            changing_sprite.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = "You";
        }



        gameObject.GetComponent<AudioSource>().PlayOneShot(level_fail_clip);
        ui_manager.fail_cash_text.text = PlayerPrefs.GetInt("playerCash").ToString();
        soundOff();
        // The progression event carries the mode, level and track as readable strings.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Mode: " + PlayerPrefs.GetInt("currentMode").ToString(), "Level: " + LevelSelection.selected_level.ToString(), "Track: " + PlayerPrefs.GetInt("selectedTrack").ToString());

    }




    /// <summary>
    /// Mutes every AudioSource under the player and under each direct child of the first
    /// Enemy-tagged object. soundOn reverses this. Both need getPlayer to have found both objects.
    /// </summary>
    public void soundOff()
    {
        audio_source = player.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audio_source.Length; i++)
        {
            audio_source[i].mute = true;
        }

        for (int j = 0; j < enemy.transform.childCount; j++)
        {
            enemy_audio_source = enemy.transform.GetChild(j).gameObject.GetComponentsInChildren<AudioSource>();
            for (int k = 0; k < enemy_audio_source.Length; k++)
            {
                enemy_audio_source[k].mute = true;
            }
        }
    }

    public void soundOn()
    {
        audio_source = player.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audio_source.Length; i++)
        {
            audio_source[i].mute = false;
        }

        for (int j = 0; j < enemy.transform.childCount; j++)
        {
            enemy_audio_source = enemy.transform.GetChild(j).gameObject.GetComponentsInChildren<AudioSource>();
            for (int k = 0; k < enemy_audio_source.Length; k++)
            {
                enemy_audio_source[k].mute = false;
            }
        }
    }

    /// <summary>
    /// Reads laps for the selected level and shows "1/laps" at the start. Mode 2 always uses one
    /// lap.
    /// </summary>
    void lapSetting()
    {

        laps = level_manager.levels[LevelSelection.selected_level].laps;
        lap_text = gameObject.GetComponentInParent<UIManager>().lap_text;


        if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            laps = 1;
            lap_text.text = (lap_counter + 1).ToString() + "/" + laps.ToString();
        }
        else
            lap_text.text = (lap_counter + 1).ToString() + "/" + laps.ToString();


    }

}
