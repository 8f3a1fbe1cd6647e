/*
 * Fires the unarmed ship's gun with the nose pitched straight up. It checks that each fire spawns
 * two lasers, which rise, shrink and vanish. Only a fire value of exactly 1 shoots.
 */
using UnityEngine;
using Xunit;

public class ShootingTests
{
    [Fact]
    public void FireShootsOneLaserPerFlashAndLasersShrinkAwayAtTheEndOfTheirRange()
    {
        var ship = Play.Main(armed: false);
        // A pitch of -90 about x points the nose up, so the lasers travel along +y.
        ship.transform.rotation = Quaternion.Euler(-90, 0, 0);
        Play.Run("10 0 0 0 0 0");
        Play.Run("1 0 0 0 0 1");
        Assert.Equal(2, Object.FindObjectsOfType<Laser>().Length);
        Assert.All(ship.gun.flashes, f => Assert.True(f.isPlaying));
        // The plain cursor dims below full opacity while firing.
        Assert.True(ship.ui.cursor.color.a < 1);

        Play.Run("45 0 0 0 0 0");
        var laser = Object.FindObjectsOfType<Laser>()[0];
        // After 45 more steps a laser sits 85 to 92 up. Three steps later it is shrinking, and
        // four after that it is destroyed.
        Assert.InRange(laser.transform.position.y, 85, 92);
        Play.Run("3 0 0 0 0 0");
        Assert.True(laser && laser.transform.localScale.x < 1);
        Play.Run("4 0 0 0 0 0");
        Assert.False(laser);
    }

    [Fact]
    public void GunKeepsItsCooldownAndOnlyAnExactOneFires()
    {
        var ship = Play.Main(armed: false);
        ship.transform.rotation = Quaternion.Euler(-90, 0, 0);
        // 0.99 for 20 steps spawns nothing.
        Play.Run("20 0 0 0 0 0.99");
        Assert.Empty(Object.FindObjectsOfType<Laser>());
        Play.Run("10 0 0 0 0 1");
        Assert.Equal(2, Object.FindObjectsOfType<Laser>().Length);
        // Two more steps of fire add a second pair, for four lasers.
        Play.Run("2 0 0 0 0 1");
        Assert.Equal(4, Object.FindObjectsOfType<Laser>().Length);
    }
}
