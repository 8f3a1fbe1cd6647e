/*
 * Loads Main without the extra first step and without disarming, so the turret keeps its flashes.
 * Each test then places the ship and runs long stretches before measuring the gun's aim and
 * counting lasers.
 */
using UnityEngine;
using Xunit;

public class TurretTests
{
    /// <summary>
    /// The angle is taken from the gun's -up axis to the target. Under 1 degree means that axis
    /// points at it.
    /// </summary>
    static float Aim(Turret turret, Vector3 target) => Vector3.Angle(-turret.gun.transform.up, target - turret.gun.transform.position);

    [Fact]
    public void TurretTurnsToTheShipInSightAndFiresThenTurnsBackToIdle()
    {
        var ship = Play.Load();
        ship.transform.position = new Vector3(20, 0, 0);
        Play.Run("500 0 0 0 0 0");
        var turret = Object.FindObjectOfType<Turret>();
        Assert.InRange(Aim(turret, ship.transform.position), 0, 1);
        // Health below 5 shows the turret's shots reached the ship.
        Assert.True(ship.GetComponent<Destructible>().GetHealth() < 5);

        ship.transform.position = new Vector3(0, 0, 200);
        Play.Run("500 0 0 0 0 0");
        // With the ship at z 200, the gun swings back to aim at the origin and fires no more.
        Assert.InRange(Aim(turret, Vector3.zero), 0, 1);
        Assert.Empty(Object.FindObjectsOfType<Laser>());
    }

    [Fact]
    public void TurretHoldsFireOutsideItsRotationFreedomOrBehindAWall()
    {
        var ship = Play.Load();
        ship.transform.position = new Vector3(70, 0, 0);
        // From x 70 no laser is spawned over 100 steps.
        Play.Run("100 0 0 0 0 0");
        Assert.Empty(Object.FindObjectsOfType<Laser>());

        ship.transform.position = new Vector3(20, 0, 0);
        // The wall moved to (10, 0, 30) stops the fire from x 20 that reached the ship in the
        // first test.
        Play.Find<Collider>("Wall").transform.position = new Vector3(10, 0, 30);
        Play.Run("100 0 0 0 0 0");
        Assert.Empty(Object.FindObjectsOfType<Laser>());
    }
}
