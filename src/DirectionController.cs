/*
 * Tracks the player's progress around the track and warns about wrong-way riding. Start caches the
 * waypoint container's children in order. Each checkpoint trigger sets the current waypoint from
 * the checkpoint's sibling index and runs directionDetector, which toggles the wrong_direction
 * warning. It then raises or lowers lap_counter and position_counter. A Finish trigger sets
 * finish_check and advances lap once enough checkpoints were counted. LapManager polls and resets
 * finish_check and lap_counter.
 */
using UnityEngine;

public class DirectionController : MonoBehaviour
{
    public GameObject waypoint_container;
    public GameObject[] waypoints;
    public GameObject current_waypoint;
    public int lap_counter;
    public int position_counter;
    public bool wrong_direction_check;
    public float distance_debugger;
    public float acceleration;
    public int last_visit_waypoint;
    public int currWaypointIndex;
    BikeControl bike_control;
    public GameObject wrong_direction;
    public bool reset_press;
    public bool finish_check;
    public Transform currentTransform;
    public int actual_position;
    int lap;


    void Start()
    {
        lap = 0;
        reset_press = false;
        wrong_direction_check = false;
        waypoints = new GameObject[waypoint_container.transform.childCount];
        bike_control = gameObject.GetComponent<BikeControl>();
        getWayPoints();


    }
    void getWayPoints()
    {
        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i] = waypoint_container.transform.GetChild(i).gameObject;
        }
    }


    public void directionDetector()
    {

        // Out-of-range indices wrap, so index Length goes to 0 and -1 goes to the last waypoint.
        if (currWaypointIndex >= waypoints.Length)
        {
            currWaypointIndex = 0;
        }
        if (currWaypointIndex < 0)
        {
            currWaypointIndex = waypoints.Length - 1;
        }

        // A dot product below -0.8 means the bike faces roughly against the waypoint's forward,
        // more than about 143 degrees off. This shows the warning once.
        if (Vector3.Dot(transform.forward, waypoints[currWaypointIndex].transform.forward.normalized) < -0.8f && !wrong_direction_check)
        {
            wrong_direction.SetActive(true);
            wrong_direction_check = true;
        }

        // The warning clears only when the dot product is above 0, within 90 degrees. The gap
        // between -0.8 and 0 keeps the warning from flickering.
        if (Vector3.Dot(transform.forward, waypoints[currWaypointIndex].transform.forward.normalized) > (0f) && wrong_direction_check)
        {
            wrong_direction.SetActive(false);
            wrong_direction_check = false;
        }


    }


    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "checkpoints")
        {
            // The trigger's sibling index is used directly as the waypoint index, so checkpoints
            // must be ordered like the waypoint children.
            currWaypointIndex = other.transform.GetSiblingIndex();
            directionDetector();

            if (!wrong_direction_check)
            {

                if (bike_control.crash == false)
                {

                    if (bike_control.Backward == false)
                    {
                        lap_counter++;
                        // Progress counts through the laps. For example, with 10 waypoints on lap
                        // 1 at index 3, the result is 1*9+3+1 = 13.
                        actual_position = lap*(waypoints.Length - 1) + currWaypointIndex  + 1;
                        position_counter =actual_position;
                    }

                    if (bike_control.Backward == true)
                    {
                        lap_counter--;
                        position_counter--;
                    }



                }

            }
            else if (wrong_direction_check == true && bike_control.crash == false)
            {
                lap_counter--;

                position_counter--;
            }


        }



        if (other.gameObject.tag == "Finish")
        {
            // Integer division sets the threshold. With 10 waypoints, lap_counter must reach at
            // least 6 before a finish crossing counts, so a short cut across the line is ignored.
            if (lap_counter > waypoints.Length / 2)
            {
                finish_check = true;
                lap++;
                position_counter++;

            }

        }
    }
}
