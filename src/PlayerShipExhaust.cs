/*
 * Scales exhaust particle speed. Awake reads the first system's constant start speed as the
 * maximum, and SetPowerRatio sets every system to ratio times that, e.g. 0.5 × 10 = 5.
 */
using UnityEngine;

public class PlayerShipExhaust : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    float maxSpeed;

    void Awake()
    {
        if (particleSystems.Length > 0)
        {
            maxSpeed = particleSystems[0].main.startSpeed.constant;
        }
    }

    public void SetPowerRatio(float ratio)
    {
        foreach (var exhaust in particleSystems)
        {
            var main = exhaust.main;
            main.startSpeed = new ParticleSystem.MinMaxCurve(ratio * maxSpeed);
        }
    }
}
