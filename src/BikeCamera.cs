/*
 * The race camera: follows its target from behind and above, looking at it. lap_manager is the
 * race's LapManager.
 */
using UnityEngine;

public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public LapManager lap_manager;
    public float distance = 6f;
    public float height = 2.5f;

    void Update()
    {
        if (target != null)
        {
            transform.position = target.position - target.forward * distance + Vector3.up * height;
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
        }
    }
}
