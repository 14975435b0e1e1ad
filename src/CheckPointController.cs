/*
 * Reports a bike's race progress and crashes the player once. getCounter copies the waypoint index
 * and position counter from the player's DirectionController, or for an opponent from
 * OpponentController and TriggerDetector. On the first collision with an object tagged obstacles,
 * a bike that has a DirectionController has its BikeAnimation crash played.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour
{
    public int current_check_point;
    public int total_check_point;
    bool check;

    void Start()
    {
        check = false;
    }

    public int getCounter()
    {
        if (gameObject.GetComponent<DirectionController>())
        {
            current_check_point = gameObject.GetComponent<DirectionController>().currWaypointIndex;
            total_check_point = gameObject.GetComponent<DirectionController>().position_counter;
        }
        else
            if (gameObject.GetComponent<OpponentController>())
        {
            current_check_point = gameObject.GetComponent<OpponentController>().currWaypointIndex;
            total_check_point = gameObject.GetComponent<TriggerDetector>().position_counter;
        }


        // If neither controller is present, the last cached total is returned, which is 0 before
        // any update.
        return total_check_point;
    }

    void OnCollisionEnter(Collision other)
    {
        // The check flag lets only the first obstacle hit crash the bike, and only the player bike
        // has a DirectionController.
        if (!check && other.transform.tag == "obstacles" && gameObject.GetComponent<DirectionController>())
        {
            gameObject.GetComponentInChildren<BikeAnimation>().crashBike();
            check = true;
        }
    }



}
