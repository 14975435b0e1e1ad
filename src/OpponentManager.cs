/*
 * Spawns the opponents for the current track by instantiating the first opponent prefab. Each
 * child bike of that group gets the track's waypoint container and copies its position and
 * rotation from the matching child of the track's spawn object. The track index comes from
 * PointsManager on this object.
 */
using UnityEngine;

public class OpponentManager : MonoBehaviour
{
    public int level;
    public int track;
    public GameObject opponents, bike_camera;
    public GameObject[] opponent_prefabs;
    public GameObject[] spawnpoints;
    LevelManager level_manager;
    PointsManager points_manager;
   
    void Start()
    {
        points_manager = gameObject.GetComponent<PointsManager>();
        level_manager = gameObject.GetComponent<LevelManager>();
        track = points_manager.track;
        opponentPlayerSetting();
    }

    void opponentPlayerSetting()
    {
        opponents = Instantiate(opponent_prefabs[0]);
        for (int i = 0; i < opponents.transform.childCount; i++)
        {
            opponents.transform.GetChild(i).gameObject.GetComponent<OpponentController>().waypoint_container = points_manager.waypoints[track];
            // Child i uses spawn child i, so the spawn object needs at least as many children as
            // the group.
            opponents.transform.GetChild(i).gameObject.transform.position = points_manager.opponentSpawnPoints[track].transform.GetChild(i).gameObject.transform.position;
            opponents.transform.GetChild(i).gameObject.transform.rotation = points_manager.opponentSpawnPoints[track].transform.GetChild(i).gameObject.transform.rotation;
        }
    }
}
