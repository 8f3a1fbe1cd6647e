/*
 * Checks the crosshair and the mouse cursor. After short runs, the tests read which of the two
 * crosshair images is fully opaque, then read the cursor's lock state and visibility across focus
 * changes and the ship's destruction.
 */
using UnityEngine;
using Xunit;

public class CursorTests
{
    [Fact]
    public void CrosshairLocksOnTheTurretAheadAndNotOnTheWall()
    {
        var ship = Play.Main();
        Play.Run("25 0 0 0 0 0");
        Assert.Equal(1, ship.ui.cursorLock.color.a);
        Assert.Equal(0, ship.ui.cursor.color.a);

        // Turning the ship 90 degrees about the vertical axis swaps which crosshair image is
        // opaque, so from the start pose the ray no longer gives a lock.
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        Play.Run("25 0 0 0 0 0");
        Assert.Equal(0, ship.ui.cursorLock.color.a);
        Assert.Equal(1, ship.ui.cursor.color.a);
    }

    [Fact]
    public void NearestNonPlayerHitDecidesTheLock()
    {
        // Unarmed gives the turret's gun an empty flash list for the whole test.
        var ship = Play.Main(armed: false);
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        ship.transform.position = new Vector3(40, 0, 0);
        // The same heading gives no lock from x 40 but a lock from x 80, so what the ray meets
        // first changes between these two positions.
        Play.Run("25 0 0 0 0 0");
        Assert.Equal(0, ship.ui.cursorLock.color.a);

        ship.transform.position = new Vector3(80, 0, 0);
        Play.Run("25 0 0 0 0 0");
        Assert.Equal(1, ship.ui.cursorLock.color.a);
    }

    [Fact]
    public void MouseIsLockedWhileFocusedAndFreedOnFocusLossOrDestruction()
    {
        var ship = Play.Main();
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Play.Run("focus 0");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Play.Run("focus 1");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Object.Destroy(ship.gameObject);
        // Object.Destroy takes effect at the end of a frame, so a run is needed before the freed
        // cursor can be asserted.
        Play.Run("1 0 0 0 0 0");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }
}
