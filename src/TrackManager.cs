/*
 * Holds per-track waypoints, spawn points, track roots and finish points, indexed by track.
 */
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public int track;
    public GameObject[] waypoints;
    public GameObject[] spawnpoints;
    public GameObject[] tracks;
    public GameObject[] finish_points;
}
