/*
 * Builds the race from saved choices. It reads the selected track and mode from PlayerPrefs,
 * activates that track, instantiates an opponent group, places each opponent on the track's spawn
 * points and then spawns the player in the next free slot. It links the camera, direction
 * checking, lap counts and audio mute to the spawned bikes, then enables RaceManager, whose Start
 * reads the opponents and player fields set here. Twenty-five seconds later the finish point is
 * rotated and tagged so laps can count, and a finishing-position UI entry is shown for every
 * racer.
 */
using UnityEngine;

public class PlayersSpawnManager : MonoBehaviour
{
    public int level;
    private int track;
    public GameObject[] opponent_prefabs;
    public GameObject[] spawnpoints;
    public GameObject[] player_prefabs;
    public GameObject[] obstacles;
    public GameObject opponents;
    public GameObject bike_camera;
    public GameObject player;
    public int current_player;
    public GameObject waypoints;

    public BikeAnimation bikeAnim;

    private LevelManager level_manager;
    private TrackManager track_manager;
    private UIManager ui_manager;
    private BikeControl bike_controller;
    private LapManager lap_manager;
    private AudioSource[] audio_source;
    private AudioSource[] opponent_audio_source;
    /// <summary>
    /// A field rather than a loop local, so the spawn loop's final value, the opponent count,
    /// outlives the loop: it picks the player's spawn slot and bounds the UI loop in
    /// activeFinishPoint.
    /// </summary>
    private int i;

    // Start is called before the first frame update
    void Start()
    {
        track_manager = gameObject.GetComponent<TrackManager>();
        level_manager = gameObject.GetComponent<LevelManager>();
        ui_manager = gameObject.GetComponent<UIManager>();
        lap_manager = gameObject.GetComponentInChildren<LapManager>();
        level = LevelSelection.selected_level;

        // This index selects entries in tracks, obstacles, waypoints, spawnpoints and
        // finish_points, so each array needs an entry for every selectable track.
        track = PlayerPrefs.GetInt("selectedTrack");

        track_manager.track = PlayerPrefs.GetInt("selectedTrack");
        track_manager.tracks[track].SetActive(true);

        // Mode 2 turns on the track's obstacles and always uses the third opponent prefab; other
        // modes take the opponent group named by the chosen level.
        if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            obstacles[track].SetActive(true);
            opponents = Instantiate(opponent_prefabs[2]);
        }
        else
        {
            opponents = Instantiate(opponent_prefabs[level_manager.levels[level].opponent]);
        }

        spawnBikers();
    }

    void spawnBikers()
    {
        // Opponent child k takes spawn point child k, so the track's spawn point object needs at
        // least one more child than the opponent group, the extra one being the player's.
        for (i = 0; i < opponents.transform.childCount; i++)
        {
            opponents.transform.GetChild(i).gameObject.GetComponent<OpponentController>().waypoint_container = track_manager.waypoints[track];
            opponents.transform.GetChild(i).gameObject.transform.position = track_manager.spawnpoints[track].transform.GetChild(i).gameObject.transform.position;
            opponents.transform.GetChild(i).gameObject.transform.rotation = track_manager.spawnpoints[track].transform.GetChild(i).gameObject.transform.rotation;
            opponents.transform.GetChild(i).gameObject.GetComponent<TriggerDetector>().total_laps = level_manager.levels[level].laps;

            musicSetting(i);
        }

        waypoints = track_manager.waypoints[track];

        // After the loop i equals the opponent count, e.g. three opponents put the player at spawn
        // child 3.
        player = Instantiate(player_prefabs[PlayerPrefs.GetInt("currentPlayer")], track_manager.spawnpoints[track].transform.GetChild(i).position, track_manager.spawnpoints[track].transform.GetChild(i).rotation);
        bike_camera.GetComponent<BikeCamera>().target = player.transform;
        bike_camera.GetComponent<BikeCamera>().lap_manager = lap_manager;
        player.GetComponent<DirectionController>().waypoint_container = waypoints;
        player.GetComponent<DirectionController>().wrong_direction = gameObject.GetComponent<UIManager>().wrong_direction;
        bike_controller = player.GetComponent<BikeControl>();
        playerMusicSetting();
        // Enabled only now, after opponents and player exist, because RaceManager's Start reads
        // both fields from this component.
        gameObject.GetComponent<RaceManager>().enabled = true;
        gameObject.GetComponent<UIController>().enabled = true;
        bikeAnim = player.GetComponentInChildren<BikeAnimation>();
        // Invoke finds the method by its name, so renaming activeFinishPoint silently stops this
        // delayed call.
        Invoke("activeFinishPoint", 25);
    }

    private void activeFinishPoint()
    {
        int j = 0;

        // Tracks 0, 1 and 2 each get their own yaw for the finish point; any other track keeps its
        // current rotation but is still tagged.
        if (track == 0)
        {
            track_manager.finish_points[track].gameObject.GetComponent<Transform>().eulerAngles = new Vector3(0, 0, 0);
        }
        else if (track == 1)
        {
            track_manager.finish_points[track].gameObject.GetComponent<Transform>().eulerAngles = new Vector3(0, -260, 0);
        }
        else if (track == 2)
        {
            track_manager.finish_points[track].gameObject.GetComponent<Transform>().eulerAngles = new Vector3(0, -445, 0);
        }
        // TriggerDetector counts a lap only on objects tagged Finish, so no lap can register
        // before this runs.
        track_manager.finish_points[track].gameObject.tag = "Finish";

        // j runs up to i inclusive, giving opponent count plus one entries, one per racer
        // including the player.
        for (j = 0; j <= i; j++)
        {
            ui_manager.complete_positions.transform.GetChild(j).gameObject.SetActive(true);
            ui_manager.fail_positions.transform.GetChild(j).gameObject.SetActive(true);
        }
    }

    void musicSetting(int index)
    {
        opponent_audio_source = opponents.transform.GetChild(index).gameObject.GetComponentsInChildren<AudioSource>();

        // Sound setting 0 unmutes and 1 mutes; any other value leaves the sources as they are.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            for (int i = 0; i < opponent_audio_source.Length; i++)
            {
                opponent_audio_source[i].mute = false;
            }
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            for (int i = 0; i < opponent_audio_source.Length; i++)
            {
                opponent_audio_source[i].mute = true;
            }
        }
    }

    void playerMusicSetting()
    {
        audio_source = player.GetComponentsInChildren<AudioSource>();

        // Same mapping as for opponents, applied to every AudioSource under the player bike.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            for (int i = 0; i < audio_source.Length; i++)
            {
                audio_source[i].mute = false;
            }
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            for (int i = 0; i < audio_source.Length; i++)
            {
                audio_source[i].mute = true;
            }
        }
    }
}
