/*
 * The rider, on a child of the bike. crashBike knocks the player's bike over and lifts it again
 * after crashTime, so the rider can go on. destroyEnemyBike knocks an opponent over; after
 * crashTime its TriggerDetector's resetBike calls resetEnemyBike, which lifts it and puts it back
 * on the track at its last checkpoint. tryAttack raises or lowers the rider's stick.
 */
using UnityEngine;

public class BikeAnimation : MonoBehaviour
{
    public Transform stick;
    public float crashTime = 3f;
    public bool attacking;

    private BikeControl bikeControl;

    void Awake()
    {
        bikeControl = GetComponentInParent<BikeControl>();
    }

    public void crashBike()
    {
        bikeControl.crash = true;
        Invoke("liftBike", crashTime);
    }

    void liftBike()
    {
        bikeControl.crash = false;
    }

    public void destroyEnemyBike()
    {
        bikeControl.crash = true;
        GetComponentInParent<TriggerDetector>().Invoke("resetBike", crashTime);
    }

    public void resetEnemyBike()
    {
        bikeControl.crash = false;
        GetComponentInParent<OpponentController>().resetCrashOpponent();
    }

    public void tryAttack(bool attack)
    {
        attacking = attack;
        stick.localRotation = Quaternion.Euler(attack ? -60f : 0f, 0f, 0f);
    }
}
