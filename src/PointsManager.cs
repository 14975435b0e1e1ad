/*
 * Holds per-track waypoint sets and spawn points, indexed by the track field.
 */
using UnityEngine;

public class PointsManager : MonoBehaviour
{
    public int track;
    public GameObject[] waypoints;
    public GameObject[] playerSpawnPoints;
    public GameObject[] opponentSpawnPoints;
}
