/*
 * Drives an AI bike along a track's waypoints by writing throttle and steering into its
 * BikeControl. Start collects the children of waypoint_container in child order. Each Update
 * targets waypoints[currWaypointIndex] and blends the required speed toward topSpeed ×
 * cautionSpeed by cautionRequired. It turns the speed gap into a throttle with Perlin-noise wander
 * and converts the target's local bearing into a steer value. A stuck timer is cleared while
 * TriggerDetector.check is true. Otherwise, after nine seconds it moves the bike back to the
 * waypoint before wayPointIndex.
 */
using UnityEngine;
public class OpponentController : MonoBehaviour
{
    private AiState aiState = AiState.FollowingPath;
    public GameObject waypoint_container;

    /// <summary>
    /// Filled from waypoint_container's children only in AI mode. Otherwise it keeps its inspector
    /// value, which NavigateAI still indexes.
    /// </summary>
    public GameObject[] waypoints;
    public GameObject currentwaypoint;
    public CharacterMode character_mode = CharacterMode.AI;
    public bool check_brake;
    /// <summary>
    /// Used as top speed in place of the bike's forward limit while brakezone is set.
    /// </summary>
    private float brakeSpeed = 50f;
    public bool throttle_check;

    [Range(0f, 180f)]
    public float cautionAngle = 45f;

    public float cautionAmount = 30f;
    public float maxOvertakeTime = 5f;
    public bool randomBehaviour = true;
    public float timer;
    public float trigger_timer;
    public BikeControl bike_controller;
    [Range(0f, 0.1f)]
    public float steerSensitivity = 0.01f;    
    [Range(0f, 1f)]
    public float cautionSpeed = 0.3f;
    [Range(0f, 1f)]
    public float accelerationSensitivity = 1f;
    [Range(0f, 1f)]
    public float accelerationWander = 0.1f;
    [Range(0f, 1f)]
    private float accelerationFluctationRate = 0.5f;
    [Range(0f, 1f)]
    public float brakeSensitivity = 1f;
    [Range(0f, 0.25f)]
    public float wanderRate = 0.1f;
    [Range(0f, 25f)]
    public float maxWanderDistance = 3f;
    public int wayPointIndex;
    public int wayPoint_distance;
    public int counter;
    public GameObject raceManager;
    public int currWaypointIndex;
    private float angle = 0f;
    private float aproachingAngle = 0f;
    private float spinningAngle = 0f;
    private float cautionRequired = 0f;
    private Vector3 steerVector = Vector3.zero;
    private Vector3 lastStuckPos;
    public float newSteer;
    private Vector3 offsetTargetPos;
    private float targetAngle = 0f;
    private float topSpeed = 0f;
    private float requiredSpeed = 0f;
    private float throttleSensitvity = 0f;
    private float throttle = 0f;
    private float currentSpeed = 0f;
    private float randomValue;
    private float avoidOffset = 0f;
    private Transform target;
    private bool brakezone;
    public enum AiState
    {
        FollowingPath,
        Overtaking
    }
    void Awake()
    {
        bike_controller = gameObject.GetComponent<BikeControl>();

        // wayPoint_distance is fixed at 4 here.
        wayPoint_distance = 4;
    }
    // Use this for initialization
    void Start()
    {
        counter = 0;
        currWaypointIndex = 0;
        getWaypoints();
        // Called once in Start so the bike has inputs before the first Update.
        NavigateAI();
    }
    void getWaypoints()
    {
        if (character_mode == CharacterMode.AI)
        {
            waypoints = new GameObject[waypoint_container.transform.childCount];
            for (int i = 0; i < waypoint_container.transform.childCount; i++)
            {
                waypoints[i] = waypoint_container.transform.GetChild(i).gameObject;
            }
        }
    }
    void setAiCurrentWaypoint()
    {
        // The cast truncates, so a timer of 8.9 gives 8 and does not reset. A timer of 9.0 gives 9
        // and triggers the reset.
        timer = timer + Time.deltaTime;
        if (gameObject.GetComponent<TriggerDetector>().check)
        {
            timer = 0f;
        }
        if ((int)timer > 8)
        {
            resetOpponent();
        }
    }
    // Update is called once per frame
    void Update()
    {
        topSpeed = (!brakezone ? bike_controller.bikeSetting.LimitForwardSpeed : brakeSpeed);
        setAiCurrentWaypoint();
        NavigateAI();
    }
    private void NavigateAI()
    {
        // Wraps back to the first waypoint after the last one.
        if (currWaypointIndex >= waypoints.Length)
        {
            currWaypointIndex = 0;
        }
        target = waypoints[currWaypointIndex].transform;
        requiredSpeed = topSpeed;
        aproachingAngle = Vector3.Angle(target.forward, transform.forward);
        // Replaces the line above. A cautionRequired of 0 gives topSpeed, and 1 gives topSpeed ×
        // cautionSpeed, so 100 × 0.3 gives 30.
        requiredSpeed = Mathf.Lerp(topSpeed, topSpeed * cautionSpeed, cautionRequired);
        offsetTargetPos = target.position;
        // The 3.6 factor converts m/s to km/h to match the speed limits.
        currentSpeed = bike_controller.speed * 3.6f;
        throttleSensitvity = ((requiredSpeed < currentSpeed) ? brakeSensitivity : accelerationSensitivity);
        // With required 100, current 80 and sensitivity 1, the result clamps to 1. Going faster
        // than required switches to brakeSensitivity and gives a negative throttle.
        throttle = Mathf.Clamp((requiredSpeed - currentSpeed) * throttleSensitvity, -1f, 1f);
        // PerlinNoise returns roughly 0 to 1, so with a wander of 0.1 the throttle is scaled by
        // about 0.9 to 1.0.
        throttle *= 1f - accelerationWander + Mathf.PerlinNoise(Time.time * accelerationFluctationRate, randomValue) * accelerationWander;
        steerVector = transform.InverseTransformPoint(offsetTargetPos);
        // The bearing in degrees is 0 straight ahead and positive to the right.
        targetAngle = Mathf.Atan2(steerVector.x, steerVector.z) * Mathf.Rad2Deg;
        // A target more than 150° off, which is nearly behind, is treated as ±0.2°. This gives a
        // tiny steer rather than full lock.
        if (targetAngle > 150f)
        {
            targetAngle = 0.2f;
        }
        else if (targetAngle < -150f)
        {
            targetAngle = -0.2f;
        }
        // With sensitivity 0.01, 45° gives 0.45 and anything past 100° saturates at ±1.
        // Mathf.Sign(1f) is always 1.
        newSteer = Mathf.Clamp(targetAngle * steerSensitivity, -1f, 1f) * Mathf.Sign(1f);
        // While check_brake is true, the previous accelFwd and steerAmount stay as they are.
        if (!check_brake)
        {
            // The 0.5 push is followed in the same call by moveForward(throttle), so accelFwd ends
            // as throttle.
            if (throttle_check)
            {
                moveForward(0.5f);
                throttle_check = false;
            }
            moveForward(throttle);
            steeringMovement(newSteer);
        }
    }
    public void moveForward(float motor)
    {
        // Each throttle write also releases the brake.
        bike_controller.brake = false;
        bike_controller.accelFwd = motor;
    }
    public void steeringMovement(float steer)
    {
        bike_controller.steerAmount = steer;
    }
    public void resetOpponent()
    {
        // Needs wayPointIndex to be at least 1. A value of 0 indexes -1 and throws.
        gameObject.transform.position = waypoints[wayPointIndex - 1].transform.position;
        gameObject.transform.eulerAngles = waypoints[wayPointIndex - 1].transform.eulerAngles;
        // Moves the TriggerDetector's position counter back by one to match the teleport.
        gameObject.GetComponent<TriggerDetector>().position_counter--;
        timer = 0f;
    }
    public void resetCrashOpponent()
    {
        gameObject.transform.position = waypoints[wayPointIndex-1].transform.position;
        gameObject.transform.eulerAngles = waypoints[wayPointIndex-1].transform.eulerAngles;
        gameObject.GetComponent<TriggerDetector>().position_counter--;
        timer = 0f;
    }
}
