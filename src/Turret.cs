/*
 * Aims a gun at the player and fires while the player is in clear line of sight and within an
 * angle of the turret's forward. The aiming decision runs in FixedUpdate on alternate frames, and
 * Update turns the gun smoothly toward the chosen rotation.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    static int AI_PERFORMANCE_OPTIMIZATION = 2;

    // Public
    public Gun gun;
    public float rotationFreedom = 45; // Magical value where the turret can reliable target on the move
    public float rotationSpeed = 20;

    // Internal
    int myFrame;
    Quaternion targetRotation;
    Quaternion idleRotation;

    void Awake()
    {
        // Each turret picks frame parity 0 or 1 at random, which spreads the player search and
        // raycast across frames.
        myFrame = Random.Range(0, AI_PERFORMANCE_OPTIMIZATION);
        targetRotation = idleRotation = transform.rotation;
    }

    void FixedUpdate()
    {
        if (Time.frameCount % AI_PERFORMANCE_OPTIMIZATION == myFrame)
        {
            var player = FindObjectOfType<PlayerShip>();
            if (player && IsVisible(player))
            {
                var direction = PlayerDirection(player);
                targetRotation = Quaternion.LookRotation(
                    direction, gun.transform.up
                ) * Quaternion.Euler(-90, 0, 0);

                // Fires on every aiming pass while the player is visible; Gun's cooldown limits
                // the actual rate.
                gun.Fire();
            } else
            {
                targetRotation = idleRotation;
            }
        }
    }

    void Update()
    {
        // RotateTowards turns at most rotationSpeed degrees per second, so at 20 degrees per
        // second a 45 degree turn takes 2.25 s.
        gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }

    bool IsVisible(PlayerShip player)
    {
        Vector3 direction = PlayerDirection(player);
        RaycastHit[] hits = Physics.RaycastAll(gun.transform.position, direction, gun.GetLaserMaxDistance());
        RaycastHit? firstBlockingHit = null;
        foreach (var h in hits)
        {
            // RaycastAll results are unordered, so the loop keeps the nearest hit among colliders
            // on layer 0 and layer 8.
            if (firstBlockingHit != null && h.distance >= firstBlockingHit.Value.distance)
            {
                continue;
            }

            if (h.collider.gameObject.layer == 0 || h.collider.gameObject.layer == 8)
            {
                firstBlockingHit = h;
            }
        }

        // The player counts as visible only when that nearest hit is on layer 8 and lies within
        // rotationFreedom degrees of the turret's -up.
        if (firstBlockingHit != null && firstBlockingHit.Value.collider.gameObject.layer == 8)
        {
            var angle = Vector3.Angle(trueForward(), direction);
            if (angle < rotationFreedom)
            {
                return true;
            }
        }

        return false;
    }

    Vector3 trueForward()
    {
        return -transform.up;
    }

    Vector3 trueUp()
    {
        return -transform.right;
    }

    Vector3 PlayerDirection(PlayerShip player)
    {
        return (player.transform.position - gun.transform.position).normalized;
    }
}
