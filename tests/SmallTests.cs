// The small behaviours, where the scenes hold them.
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SmallTests
{
    /// <summary>
    /// Wraps the z turn into 0 to 360: from 350 to 62 gives (62 - 350 + 360) % 360 = 72.
    /// </summary>
    static float TurnedAfterASecond(Transform turned)
    {
        float before = turned.localRotation.eulerAngles.z;
        Launch.Wait(1f);
        return (turned.localRotation.eulerAngles.z - before + 360f) % 360f;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    [Fact]
    public void MenuAnimationsTurnAndTheFirstLaunchTimeIsKept()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            Engine.Frame();
            // Play turns 72 degrees per second and the turntable 36, each checked to one decimal
            // place.
            Assert.Equal(72f, TurnedAfterASecond(Host.Find("Play").transform), 1);
            // The first launch time is stored and survives a second menu load.
            string firstLaunch = PlayerPrefs.GetString("sysTime");
            Assert.NotEmpty(firstLaunch);
            Launch.Tap("MainMenu", "btnEvents", "play");
            Assert.Equal(36f, TurnedAfterASecond(Host.Find("TurnTable").transform), 1);
            game.ToMainMenu();
            Assert.Equal(firstLaunch, PlayerPrefs.GetString("sysTime"));
        }
    }

    [Fact]
    public void TheRaceScenesBehavioursFollowTimeInputAndTheirTargets()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            Launch.ToRace();
            GameObject player = GameObject.FindWithTag("Player");
            Engine.SetAxis("Vertical", 1f);
            Engine.SetAxis("Horizontal", -0.5f);
            Engine.Frame();

            // The water texture scrolls along x at half the game time.
            Assert.Equal(Time.time * 0.5f, Host.Find("Water").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 4);
            RearLookAt mirror = player.GetComponentInChildren<RearLookAt>();
            Vector3 away = mirror.transform.localPosition - mirror.target.localPosition + mirror.position;
            Near(away.normalized, mirror.transform.localRotation * Vector3.forward);
            m_BikePhysics physics = player.GetComponent<m_BikePhysics>();
            // After one full-throttle frame, rear torque is 3000 times Engine.Step, and half-left
            // input steers to -15 degrees.
            Assert.Equal(3000f * Engine.Step, physics.rear.motorTorque, 3);
            Assert.Equal(-15f, physics.front.steerAngle, 3);
            // The rigidbody freezes z rotation and takes its centre of mass from the marker.
            Assert.Equal(RigidbodyConstraints.FreezeRotationZ, physics.rigid.constraints);
            Near(physics.centerOfMass.transform.localPosition, physics.rigid.centerOfMass);

            StickBehavior holder = player.GetComponentInChildren<StickBehavior>();
            Rigidbody held = holder.transform.GetChild(0).GetComponent<Rigidbody>();
            // Throwing hands the held stick to physics; reset makes it kinematic again.
            holder.throwStick();
            Assert.False(held.isKinematic);
            holder.resetStick();
            Assert.True(held.isKinematic);
        }
    }

    [Fact]
    public void PlayerPrefDeleteClearsEverySavedValueAsItStarts()
    {
        using (Launch game = new Launch())
        {
            game.ToMainMenu();
            // Adding PlayerPrefDelete clears the consent key within one frame.
            Assert.True(PlayerPrefs.HasKey("UserConsent"));
            new GameObject("DeletePrefs").AddComponent<PlayerPrefDelete>();
            Engine.Frame();
            Assert.False(PlayerPrefs.HasKey("UserConsent"));
        }
    }
}
