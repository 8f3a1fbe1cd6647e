/*
 * Checks Destructible. Each Damage call costs one point, and the ship regenerates toward 5 while
 * its shield bar scales as health over 5. Three hits remove the turret. The ship is only
 * deactivated at below zero, and is then re-enabled at the origin.
 */
using UnityEngine;
using Xunit;

public class HealthTests
{
    [Fact]
    public void HitsCostAPointHealthRegeneratesUpToMaxAndOnlyAutoDestroyRemoves()
    {
        var ship = Play.Main(armed: false);
        var health = ship.GetComponent<Destructible>();
        var turret = Play.Find<Destructible>("Turret");
        for (int i = 0; i < 3; i++) turret.Damage();
        health.Damage();
        Play.Run("50 0 0 0 0 0");
        // Assert.False passes on a destroyed Unity object because it compares as null.
        Assert.False(turret);
        // One hit takes 5 to 4, and 50 steps regenerate it to 4.5, so the bar's 0.9 is 4.5 / 5.
        Assert.Equal(4.5f, health.GetHealth(), 3);
        Assert.Equal(0.9f, ship.ui.shieldLevel.transform.localScale.x, 3);
        Play.Run("50 0 0 0 0 0");
        Assert.Equal(5, health.GetHealth());

        for (int i = 0; i < 5; i++) health.Damage();
        Play.Run("50 0 0 0 0 0");
        // Exactly 0 keeps the ship active, and over 50 steps neither health nor the bar
        // regenerates.
        Assert.True(ship && ship.gameObject.activeSelf);
        Assert.Equal((0, 0), (health.GetHealth(), ship.ui.shieldLevel.transform.localScale.x));
    }

    [Fact]
    public void ShipBelowZeroComesBackAtTheSpawnPointASecondLaterAtRest()
    {
        var ship = Play.Main(armed: false);
        var body = ship.GetComponent<Rigidbody>();
        Play.Run("20 0 1 1 0 0");
        // Six hits from 5 leave -1, below zero, unlike the five hits in the other test.
        for (int i = 0; i < 6; i++) ship.GetComponent<Destructible>().Damage();
        Play.Run("50 0 0 0 0 0");
        Assert.False(ship.gameObject.activeSelf);
        Play.Run("1 0 0 0 0 0");
        Assert.True(ship.gameObject.activeSelf);
        // Respawn restores the origin, zero velocity, zero spin and full health of 5.
        Assert.Equal((Vector3.zero, Vector3.zero, Vector3.zero, 5f), (ship.transform.position, body.velocity, body.angularVelocity, ship.GetComponent<Destructible>().GetHealth()));
        Play.Run("10 0 1 0 0 0");
        // Thrust still works after the respawn.
        Assert.True(ship.transform.position.z > 0);
    }
}
