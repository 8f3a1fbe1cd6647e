/*
 * Fires one laser from each muzzle flash at most once per cooldown and can jitter each shot; it
 * hands its ignore list to every laser so they skip the shooter's own colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Laser laserPrefab;
    public ParticleSystem[] flashes;
    public float cooldown = 0.2f;

    // Degrees
    public float randomness;

    // AI ship stuff
    public List<GameObject> ignoreCollisionsWith;

    float lastShot;

    public void Fire()
    {
        // The comparison is strict, and lastShot starts at 0, so nothing fires until Time.time
        // exceeds cooldown.
        if (Time.time - lastShot > cooldown)
        {
            lastShot = Time.time;

            // Fire the weapon
            foreach (var p in flashes)
            {
                p.Play();
                var laser = Instantiate(laserPrefab.gameObject, p.transform.position, p.transform.rotation);
                if (randomness > 0)
                {
                    // Adds a random Euler offset of up to ±randomness degrees on each axis on top
                    // of the flash's rotation.
                    Quaternion rotation = Quaternion.Euler(
                        Random.Range(-randomness, randomness),
                        Random.Range(-randomness, randomness),
                        Random.Range(-randomness, randomness)
                    );
                    laser.transform.rotation *= rotation;
                }

                laser.GetComponent<Laser>().ignoreCollisionsWith = ignoreCollisionsWith;
            }
        }
    }

    public float GetLaserMaxDistance()
    {
        return laserPrefab.maxDistance;
    }
}
