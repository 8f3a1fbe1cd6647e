/*
 * Holds hit points: Damage removes one, Update regenerates toward maxHealth, and at zero the
 * shield bar is cleared and the object is destroyed unless auto-destroy is disabled.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    public int maxHealth = 1;
    public float regenPerSecond = 0;
    public UI uiForPlayerHealth; // Only used by player ship

    public bool disableAutoDestroy = false;

    float health;
    /// <summary>
    /// Laser only damages colliders tagged Destructible, so Awake forces the tag if it is missing.
    /// </summary>
    void Awake()
    {
        // Reset to max health
        health = maxHealth;

        // Enforce tag for easy detection
        if (gameObject.tag != "Destructible")
        {
            Debug.Log("WARNING: " + gameObject.name + " needs the destructible tag, activating it");
            gameObject.tag = "Destructible";
        }
    }

    public float GetHealth()
    {
        return health;
    }

    public void Reset()
    {
        health = maxHealth;
    }

    public void Damage()
    {
        // Damage
        health -= 1;

        // Handle UI
        if (health <= 0)
        {
            if (uiForPlayerHealth)
            {
                uiForPlayerHealth.SetShieldLevel(0);
            }

            if (!disableAutoDestroy)
                Destroy(gameObject);
        }
    }

    void Update()
    {
        // Regen and max health
        if (health > 0)
        {
            // Regen stops once health reaches zero, so only Reset brings it back; e.g. maxHealth 3
            // and regen 0.5 take health 2 back to 3 after two seconds.
            health += Time.deltaTime * regenPerSecond;
            health = Mathf.Min(health, maxHealth);

            if (uiForPlayerHealth)
            {
                uiForPlayerHealth.SetShieldLevel(health / maxHealth);
            }
        }
    }
}
