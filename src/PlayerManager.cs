/*
 * Spawns the player bike at the current track's spawn point, read from a PointsManager on the same
 * object, and links it to the follow camera and that track's waypoint set. Start needs that
 * PointsManager, since its track index selects entries from its arrays. After spawning, a tier
 * picked by current_player sets the wheelie, steering and top-speed limits on the bike's
 * BikeControl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    public GameObject player;
    public GameObject bike_camera;
    public int current_player;
    public GameObject waypoints;
    public GameObject player_position;

    private PointsManager points_manager;
    private BikeControl bike_controller;
    public int track;

    void Start()
    {
        points_manager = gameObject.GetComponent<PointsManager>();
        track = points_manager.track;

        // The prefab reference is replaced by the spawned instance, so every later line works on
        // the live bike.
        player = Instantiate(player, points_manager.playerSpawnPoints[track].transform.position, points_manager.playerSpawnPoints[track].transform.rotation);
        waypoints = points_manager.waypoints[track];


        bike_camera.GetComponent<BikeCamera>().target = player.transform;
        player.GetComponent<DirectionController>().waypoint_container = waypoints;
        bike_controller = player.GetComponent<BikeControl>();

        // Tiers 1 to 4 raise every limit in step, e.g. tier 3 gives wheelie 20, steer angle 35 and
        // speed limit 200; any other value leaves the bike's own settings.
        if (current_player == 1)
        {
            bikeSetting(10, 25, 100);
        }
        else if (current_player == 2)
        {
            bikeSetting(15, 30, 150);
        }
        else if (current_player == 3)
        {
            bikeSetting(20, 35, 200);
        }
        else if (current_player == 4)
        {
            bikeSetting(25, 40, 250);
        }
    }

    void bikeSetting(float max_wheelie, float max_steer_angle, float limit_forward_speed)
    {
        bike_controller.bikeSetting.maxWheelie = max_wheelie;
        bike_controller.bikeSetting.maxSteerAngle = max_steer_angle;
        bike_controller.bikeSetting.LimitForwardSpeed = limit_forward_speed;
    }
}
