/*
 * Holds an inspector-assigned array of waypoint GameObjects and adds no behaviour of its own.
 */
using UnityEngine;

public class WayPointManager : MonoBehaviour {

	public GameObject[] way_points;
}
