/*
 * Ranks racers live for the position display. Start gathers the current track's waypoints from the
 * parent TrackManager; one second later getObjects finds the Player- and Enemy-tagged objects and
 * lists the enemy's children followed by the player. A coroutine then sorts that list every 0.1
 * seconds by each racer's CheckPointController counter and writes the player's place over the
 * racer count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PositionManager : MonoBehaviour
{
    public GameObject player;
    public GameObject enemy;
    public GameObject[] bike_positioning;
    public GameObject[] bike_new_positions;
    public GameObject waypoints;
    public GameObject[] waypoint_container;
    public int current_position;
    public GameObject new_position;

    private Text position_text;
    private TrackManager tracks_manager;
    private int curr;
    private int i;
    private int j;
    private int size;
    private int total_waypoint;
    private int total_count;
    private bool check_position;

    // Start is called before the first frame update
    void Start()
    {
        total_count = 0;
        i = 0;

        tracks_manager = gameObject.GetComponentInParent<TrackManager>();
        position_text = gameObject.GetComponentInParent<UIManager>().position_text;

        waypoints = tracks_manager.waypoints[tracks_manager.track];

        waypoint_container = new GameObject[waypoints.transform.childCount];

        for (int i = 0; i < waypoints.transform.childCount; i++)
        {
            waypoint_container[i] = waypoints.transform.GetChild(i).gameObject;
        }

        total_waypoint = waypoint_container.Length - 1;

        // getObjects runs one second later; if either tagged object is missing at that moment, no
        // ranking coroutine is ever started.
        Invoke("getObjects", 1f);
    }

    IEnumerator setPosition()
    {


        // Highest counter first; LINQ ordering is stable, so tied racers keep their list order,
        // which puts the player behind any opponent with the same counter.
        bike_new_positions = bike_positioning.OrderByDescending(bike => bike.GetComponent<CheckPointController>().getCounter()).ToArray();


        for (int j = 0; j < bike_new_positions.Length; j++)
        {
            // The racer carrying a DirectionController is treated as the player; its index plus
            // one is its place, e.g. index 1 among 4 racers shows 2/4.
            if (bike_new_positions[j].GetComponent<DirectionController>())
            {
                current_position = j + 1;
                position_text.text = current_position.ToString()
                                    + "/" + total_count.ToString();
            }
        }

        yield return new WaitForSeconds(0.1f);

        // Restarts itself by name after each wait, so ranking keeps repeating while this object is
        // active.
        StartCoroutine("setPosition");
    }

    private void getObjects()
    {
        player = GameObject.FindWithTag("Player");
        enemy = GameObject.FindWithTag("Enemy");

        Debug.Log("player:" + player);
        Debug.Log("enemy:" + enemy);

        if (player != null && enemy != null)
        {
            Debug.Log("enemy.transform.childCount:" + enemy.transform.childCount);
            size = enemy.transform.childCount + 1;
            bike_positioning = new GameObject[size];

            bike_new_positions = new GameObject[size];

            for (i = 0; i < enemy.transform.childCount; i++)
            {
                total_count++;
                bike_positioning[i] = enemy.transform.GetChild(i).gameObject;
            }

            // After the loop i equals the enemy child count, so the player fills the last slot of
            // the array sized child count plus one.
            bike_positioning[i] = player;
            total_count++;
            StartCoroutine("setPosition");
        }

    }


}
