/*
 * FireAt reloads Main with an unarmed ship and turns it to a yaw. It lets 10 steps pass, fires for
 * one step, then lets 35 steps pass so the lasers reach what lies that way. The tests count
 * spawned clones by name to tell the impact effects apart: the turret ahead, the map at 90 degrees
 * and a force field at -90.
 */
using UnityEngine;
using Xunit;

public class HitTests
{
    static void FireAt(float yaw)
    {
        var ship = Play.Main(armed: false);
        ship.transform.rotation = Quaternion.Euler(0, yaw, 0);
        Play.Run("10 0 0 0 0 0");
        Play.Run("1 0 0 0 0 1");
        Play.Run("35 0 0 0 0 0");
    }

    [Fact]
    public void LaserDamagesTheTurretWithAnExplosionThatGoesAway()
    {
        FireAt(0);
        var turret = Play.Find<Destructible>("Turret");
        Assert.Equal(1, turret.GetHealth());
        // There is one explosion per laser. Two hits leave 1, so the turret starts at the 3 hits
        // that remove it in the health test.
        Assert.Equal(2, Play.Count("DestructibleExplosion(Clone)"));
        Play.Run("75 0 0 0 0 0");
        Assert.Equal(0, Play.Count("DestructibleExplosion(Clone)"));
    }

    [Fact]
    public void MapExplodesLaserAndForceFieldRipplesAtTheContact()
    {
        FireAt(90);
        Assert.Equal(2, Play.Count("Explosion(Clone)"));
        // No laser survives contact with the map.
        Assert.Empty(Object.FindObjectsOfType<Laser>());

        FireAt(-90);
        // Each FireAt reloads the scene, so the explosions from the first call are gone.
        Assert.Equal(0, Play.Count("Explosion(Clone)"));
        Assert.Equal(2, Play.Count("Ripples(Clone)"));
        // The ripple material's sphere centre at x -62 to -57 puts the contact on the field to the
        // ship's -x side.
        Assert.InRange(Play.Find<Renderer>("Ripples(Clone)").material.GetVector("_SphereCenter").x, -62, -57);
        Play.Run("100 0 0 0 0 0");
        Assert.Equal(0, Play.Count("Ripples(Clone)"));
    }

    [Fact]
    public void LasersIgnoreTheirOwnShipAndForceFieldsIgnoreUnstartedLasers()
    {
        var ship = Play.Main(armed: false);
        var health = ship.GetComponent<Destructible>();
        ship.transform.rotation = Quaternion.Euler(0, -90, 0);
        ship.transform.position = new Vector3(-59, 0, 0);
        Play.Run("10 0 0 0 0 0");
        // Firing from x -59, right where the ripples appeared above, still spawns none.
        Play.Run("2 0 0 0 0 1");
        Assert.Equal(0, Play.Count("Ripples(Clone)"));

        ship.transform.position = new Vector3(-80, 0, 0);
        Play.Run("12 0 0 0 0 0");
        // After 12 steps from x -80 both lasers still exist, and the ship's health is unchanged by
        // its own shots.
        Assert.Equal(2, Object.FindObjectsOfType<Laser>().Length);
        Assert.Equal(5, health.GetHealth());
    }
}
