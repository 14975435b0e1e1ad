/*
 * Handles an opponent bike's trigger and collision events: brake zones, nitro zones, checkpoints,
 * the finish line and stick hits. Entering a checkpoint sets the OpponentController's next
 * waypoint and a progress counter, and time spent inside checkpoint triggers adds up until it
 * triggers a reset of the bike. Brake zones brake and back off at first, then push forward again.
 * Finishing total_laps laps stops the bike and adds to a finisher count shared by every opponent.
 */
using UnityEngine;

public class TriggerDetector : MonoBehaviour
{
    private OpponentController opponent_controller;
    private float trigger_timer;
    public int position_counter;
    public GameObject spawn_points;
    public GameObject[] spawnPoints;
    public int total_laps;
    /// <summary>
    /// Static, so all opponents share one finisher count; every opponent's Start sets it back to 0.
    /// </summary>
    public static int lap_counter_check;
    public int curr_index;
    private BikeAnimation bike_animation;
    private int lap;
    private BikeControl bike_control;
    public bool check;

    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        lap = 0;
        check = false;
        position_counter = 0;
        lap_counter_check = 0;
        opponent_controller = gameObject.GetComponent<OpponentController>();
        bike_animation = gameObject.GetComponentInChildren<BikeAnimation>();
        bike_control = gameObject.GetComponent<BikeControl>();
    }

    private void Update()
    {
        if (check)
        {
            timer += Time.deltaTime;
            // The cast truncates, so the reset fires once timer reaches 6 seconds, not 5, and
            // timer restarts from 0.
            if ((int)timer > 5)
            {
                position_counter++;
                gameObject.GetComponent<OpponentController>().resetOpponent();
                timer = 0;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "brake")
        {
            trigger_timer += Time.deltaTime;

            // During the first two whole seconds in a brake zone the bike brakes and reverses
            // throttle; after that it releases the brake and moves forward at low throttle,
            // steering the whole time.
            if ((int)trigger_timer > 1)
            {
                opponent_controller.moveForward(0.1f);
                opponent_controller.bike_controller.brake = false;
                opponent_controller.steeringMovement(opponent_controller.newSteer);
            }

            else
            {
                opponent_controller.throttle_check = true;
                opponent_controller.moveForward(-0.15f);
                opponent_controller.bike_controller.brake = true;
                opponent_controller.steeringMovement(opponent_controller.newSteer);
                opponent_controller.check_brake = true;
            }

        }
        else if (other.gameObject.tag == "Nitro")
        {
            opponent_controller.bike_controller.shift = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "checkpoints")
        {
            check = false;
        }
        if (other.gameObject.tag == "brake")
        {
            // Cleared on exit so the next brake zone starts its timing fresh.
            trigger_timer = 0;
            opponent_controller.check_brake = false;
            opponent_controller.bike_controller.brake = false;
        }
        else if (other.gameObject.tag == "Nitro")
        {
            opponent_controller.bike_controller.shift = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
       if (other.gameObject.tag == "checkpoints")
        {
            check = true;
            // A crashed bike ignores checkpoints, keeping its previous waypoint and progress
            // counter.
            if(!bike_control.crash)
            {
                gameObject.GetComponent<OpponentController>().currWaypointIndex = other.transform.GetSiblingIndex() + 1;
                gameObject.GetComponent<OpponentController>().wayPointIndex = other.transform.GetSiblingIndex() + 1;

                // Passing the last checkpoint wraps the target back to waypoint 0.
                if (gameObject.GetComponent<OpponentController>().currWaypointIndex >= gameObject.GetComponent<OpponentController>().waypoints.Length)
                {
                    gameObject.GetComponent<OpponentController>().currWaypointIndex = 0;
                }

                // Progress equals lap times (waypoints minus 1) plus checkpoint index plus 1, e.g.
                // 10 waypoints, lap 2 and checkpoint index 3 give 2 × 9 + 4 = 22.
                position_counter = lap * (gameObject.GetComponent<OpponentController>().waypoints.Length - 1) + other.transform.GetSiblingIndex() + 1;
            }
        }

        if (other.gameObject.tag == "Finish")
        {
            lap++;
            // The finish line adds one more to progress; the equality check means only the lap
            // that reaches total_laps stops the bike and counts a finisher.
            position_counter++;

            if (lap == total_laps)
            {
                lap_counter_check++;
                gameObject.GetComponent<BikeControl>().activeControl = false;
            }
        }

       
    }

    private void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "stick")
        {
            bike_animation.destroyEnemyBike();
        }
    }

    void resetBike()
    {
        bike_animation.resetEnemyBike();
    }
}
