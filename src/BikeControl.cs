/*
 * Drives a bike. While activeControl is on and the bike has not crashed, the throttle (the
 * player's accel from the Vertical axis, or the accelFwd an AI driver sets) speeds it along its
 * forward up to bikeSetting.LimitForwardSpeed (km/h), and steerAmount (the player's from the
 * Horizontal axis) turns it with the front wheel at up to maxSteerAngle. brake slows it down,
 * shift (nitro) raises its top speed, and Backward is true while it rolls backwards. A crashed or
 * held bike stands still.
 */
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    [System.Serializable]
    public class BikeSetting
    {
        public float maxWheelie = 10f;
        public float maxSteerAngle = 25f;
        public float LimitForwardSpeed = 100f;
    }

    public BikeSetting bikeSetting = new BikeSetting();
    public bool activeControl = true;
    public bool crash;
    public bool brake;
    public bool shift;
    public bool Backward;
    public float accel;
    public float accelFwd;
    public float steerAmount;
    public float speed;
    public float acceleration = 8f;
    public float brakePower = 10f;
    public float nitroBoost = 1.3f;
    public float wheelBase = 1.5f;

    private bool isAI;

    void Start()
    {
        isAI = GetComponent<OpponentController>() != null;
    }

    void Update()
    {
        if (!isAI)
        {
            accel = Input.GetAxis("Vertical");
            steerAmount = Input.GetAxis("Horizontal");
        }

        if (!activeControl || crash)
        {
            speed = 0f;
            Backward = false;
            return;
        }

        float throttle = Mathf.Clamp(isAI ? accelFwd : accel, -1f, 1f);
        float topSpeed = bikeSetting.LimitForwardSpeed / 3.6f * (shift ? nitroBoost : 1f);
        float targetSpeed = brake ? 0f : throttle * topSpeed;
        float change = (brake ? brakePower : acceleration) * Time.deltaTime;
        speed = speed < targetSpeed ? Mathf.Min(speed + change, targetSpeed) : Mathf.Max(speed - change, targetSpeed);
        Backward = speed < 0f;

        // The front wheel turns the bike around its rear wheel: the faster, the quicker it turns.
        float steerAngle = Mathf.Clamp(steerAmount, -1f, 1f) * bikeSetting.maxSteerAngle;
        transform.Rotate(0f, speed * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * Time.deltaTime, 0f);
        transform.position = transform.position + transform.forward * speed * Time.deltaTime;
    }
}
