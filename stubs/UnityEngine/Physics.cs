// Stand-in for the Unity engine (UnityEngine): a small physics stand-in. Colliders are spheres;
// each frame the runtime moves non-kinematic rigidbodies by their velocity and sends trigger and
// collision messages for overlapping colliders (Runtime.cs).
namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        bool kinematic;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;
        public float drag;
        public float angularDrag;
        public float maxAngularVelocity;

        // A kinematic body is moved by scripts only and keeps no velocity.
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                }
            }
        }

        // A force acts for one physics step, as Unity's ForceMode.Force does.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force / mass * UnityStandIn.Engine.Step;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    // Fields only: nothing reads them back in the stand-in.
    public class WheelCollider : Component
    {
        public float motorTorque;
        public float steerAngle;
    }
}
