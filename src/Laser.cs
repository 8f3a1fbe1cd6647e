/*
 * Moves a projectile at constant speed from where it spawned. It damages the first Destructible it
 * enters that is not on its ignore list, explodes on anything in the default layer, and shrinks
 * away as it nears maxDistance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public float speed;
    public float maxDistance;

    [HideInInspector]
    public Vector3 initialPosition;

    Rigidbody r;

    // AI ship stuff
    internal List<GameObject> ignoreCollisionsWith;
    public GameObject explosionDestructibleVFX;
    public GameObject explosionVFX;

    // Start is called before the first frame update
    void Start()
    {
        initialPosition = transform.position;
        r = GetComponent<Rigidbody>();
        r.velocity = transform.forward * speed;
        StartCoroutine(DestroyOnMaxDistance());
    }

    void OnTriggerEnter(Collider other)
    {
        // initialPosition is only set in Start, so triggers that arrive before Start are ignored.
        if (initialPosition == Vector3.zero)
        {
            return;
        }

        if (other.CompareTag("Destructible"))
        {
            // Self hit prevention
            if (!ignoreCollisionsWith.Contains(other.gameObject))
            {
                // Destroy destructibles

                other.GetComponent<Destructible>().Damage();
                AddExplosion(other, explosionDestructibleVFX);

                Destroy(gameObject);
            }
        }
        else if (other.gameObject.layer == 0)
        {
            // Untagged hits on other layers pass through. Default-layer hits always destroy the
            // laser, but force fields draw their own ripple instead of an explosion.
            Debug.Log(other.name);
            // Explode on hitting the map
            if (other.GetComponent<ForceField>() == null)
            {
                AddExplosion(other, explosionVFX);
            }

            Destroy(gameObject);
        }
    }

    void AddExplosion(Collider other, GameObject explosionVFX)
    {
        // The explosion is placed on the target's bounds at the point nearest the laser, not at
        // the laser's centre.
        Vector3 contactPoint = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
        GameObject explosion = Instantiate(explosionVFX, contactPoint, Quaternion.identity);
        Destroy(explosion, 1.5f);
    }

    IEnumerator DestroyOnMaxDistance()
    {
        float dist = 0;
        // Shrinking starts before maxDistance. With maxDistance 100 and unit scale (magnitude
        // about 1.73), the margin is about 8.27, so shrinking begins near 91.7 units.
        float margin = 10 - gameObject.transform.lossyScale.magnitude;
        while (dist + margin < maxDistance)
        {
            if (!gameObject)
            {
                yield break;
            }

            // Evaluate distance
            yield return new WaitForFixedUpdate();
            dist = Vector3.Distance(transform.position, initialPosition);
        }

        if (gameObject)
        {
            r.velocity = Vector3.zero;
            // Five frames at 0.8 leave about a third of the size (0.8^5 ≈ 0.33) before the laser
            // is removed.
            for (int i=0; i<5; ++i)
            {
                // Shrink an explode
                transform.localScale *= 0.8f;
                yield return new WaitForEndOfFrame();
            }
            Destroy(gameObject);
        }
    }
}
