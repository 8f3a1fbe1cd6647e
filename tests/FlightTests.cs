/*
 * Drives the player ship with control lines and reads back the rigidbody's velocity and spin, the
 * camera's Perlin shake amplitude and the first exhaust particle system's start speed. The second
 * test holds input for 100-step runs to reach the caps: 20 forward with shake 1, and -5 in reverse
 * with the exhaust at 0.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class FlightTests
{
    [Fact]
    public void MoveThrustsAndRollsLookYawsAndPitchesWithEffectsFollowingSpeed()
    {
        var ship = Play.Main(armed: false);
        var body = ship.GetComponent<Rigidbody>();
        var shake = ship.cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        var exhaust = ship.GetComponent<PlayerShipExhaust>().particleSystems[0];
        Assert.Equal(0, shake.m_AmplitudeGain);

        Play.Run("10 0 1 0 0 0");
        // After 10 steps of forward input, speed is 4 of the 20 cap, and the shake amplitude sits
        // strictly between 0 and the 1 it reaches at the cap.
        Assert.Equal(4, body.velocity.z, 3);
        Assert.InRange(shake.m_AmplitudeGain, 0.01f, 0.99f);
        Assert.Equal(5, exhaust.main.startSpeed.constant, 3);
        Play.Run("1 0 0 0 0 0");
        // A single step without thrust input already sets the exhaust start speed to 0.
        Assert.Equal(0, exhaust.main.startSpeed.constant);

        Play.Run("5 1 0 0 0 0");
        Assert.True(body.angularVelocity.z < 0 && ship.transform.up.x > 0);
        // Clearing the roll spin keeps it out of the yaw-and-pitch check that follows.
        body.angularVelocity = Vector3.zero;
        Play.Run("10 0 0 1 1 0");
        Assert.True(ship.transform.forward.x > 0.01f && ship.transform.forward.y > 0.01f);
        // Within half a degree of the nose means the turn carries the velocity along with it,
        // instead of leaving the ship sliding on its old heading.
        Assert.InRange(Vector3.Angle(body.velocity, ship.transform.forward), 0, 0.5f);
    }

    [Fact]
    public void SpeedIsCappedForwardAndBackwards()
    {
        var ship = Play.Main(armed: false);
        var body = ship.GetComponent<Rigidbody>();
        Play.Run("100 0 1 0 0 0");
        Assert.Equal(20, body.velocity.magnitude, 3);
        Assert.Equal(1, ship.cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain);

        // Starting reverse from rest keeps the forward cap from feeding into the -5 check.
        body.velocity = Vector3.zero;
        Play.Run("100 0 -1 0 0 0");
        Assert.Equal(-5, body.velocity.z, 3);
        Assert.Equal(0, ship.GetComponent<PlayerShipExhaust>().particleSystems[0].main.startSpeed.constant);
    }
}
