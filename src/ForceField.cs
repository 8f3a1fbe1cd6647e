/*
 * Shows a ripple when a laser whose initialPosition is set enters the field; the ripple is
 * parented to the field, centred on the contact point through its shader, and removed after two
 * seconds.
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
    public Renderer forceFieldRenderer;
    public GameObject ripplesVFX;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Laser") && other.GetComponent<Laser>().initialPosition != Vector3.zero)
        {
            Vector3 contactPoint = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
            GameObject rippleInstance = Instantiate(ripplesVFX, transform);
            rippleInstance.GetComponent<Renderer>().material.SetVector("_SphereCenter", contactPoint);
            Destroy(rippleInstance, 2);
        }
    }
}
