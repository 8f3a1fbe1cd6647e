using System.Collections;
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public Destructible destructible;
    // Update is called once per frame
    void Update()
    {
        // Health must go below zero, not just reach it, and disableAutoDestroy must be on or the
        // object is gone first.
        if (destructible.GetHealth() < 0 && destructible.gameObject.activeSelf)
        {
            StartCoroutine(DoRespawn());
        }
    }

    IEnumerator DoRespawn()
    {
        // Hiding the object straight away keeps this from starting again every frame, and it no
        // longer takes hits.
        destructible.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);

        // Reset position
        destructible.transform.position = transform.position;
        destructible.transform.rotation = transform.rotation;
        destructible.GetComponent<Rigidbody>().velocity = Vector3.zero;
        destructible.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        // Health is restored before reactivating, so Update does not see it below zero again.
        destructible.Reset();

        // Respawn
        destructible.gameObject.SetActive(true);
    }
}
