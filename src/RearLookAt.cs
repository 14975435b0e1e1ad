/*
 * Each frame, turns this object in local space to look away from target, along that offset plus
 * position.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour
{
    public Transform target;
    public Vector3 position;

    // Update is called once per frame
    void Update()
    {
        Quaternion rotate = Quaternion.LookRotation((transform.localPosition - target.localPosition) + position);

        transform.localRotation = rotate;
    }
}
