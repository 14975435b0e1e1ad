/*
 * Drives the bike from player input: each frame the vertical axis sets rear-wheel torque and the
 * horizontal axis sets front-wheel steering.
 */
using UnityEngine;
using UnityEngine.UI;

public class m_BikePhysics : MonoBehaviour
{  
    public Rigidbody rigid;
    public GameObject centerOfMass;
    public WheelCollider front, rear;
    public float maxSpeed;
    public float maxSteerAngle;
    void OnEnable()
    {
        SetupRigidbody();
    }
    /// <summary>
    /// Moves the centre of mass, freezes Z rotation and caps spin at 2 radians per second.
    /// </summary>
    void SetupRigidbody()
    {
        rigid = GetComponent<Rigidbody>();
        rigid.centerOfMass = transform.InverseTransformPoint(centerOfMass.transform.position);
        rigid.constraints = RigidbodyConstraints.FreezeRotationZ;
        //Air resistance ((less==more speed))
        rigid.drag = 0.01f;


        rigid.angularDrag = 0.0f;
        rigid.maxAngularVelocity = 2;
    }

    void Update()
    {
        // Torque scales with frame time: maxSpeed 3000 at 0.016 s and full throttle gives 48;
        // reverse input gives negative torque.
        rear.motorTorque = maxSpeed * Time.deltaTime * Input.GetAxis("Vertical");

        // The axis spans -1 to 1, so the angle spans ±maxSteerAngle.
        front.steerAngle = Input.GetAxis("Horizontal") * maxSteerAngle;
    }

}
