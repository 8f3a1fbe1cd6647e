using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerShip : MonoBehaviour
{
    public CinemachineVirtualCamera cinemachine;
    public Gun gun;
    public UI ui;

    public Vector2 acceleration;
    public float maxSpeedForward;
    public float maxSpeedBackwards;
    public Vector3 torque;

    PlayerShipExhaust exhaust;

    Rigidbody r;
    PlayerInput input;

    void Awake()
    {
        // Acquire input component and obvious refs
        r = GetComponent<Rigidbody>();
        input = GetComponent<PlayerInput>();
        exhaust = GetComponent<PlayerShipExhaust>();

        // Very engineer solution to cursor lock, debug instead of release, but that's not one of the tasks unfortunately
        OnApplicationFocus(true);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    void OnDestroy()
    {
        OnApplicationFocus(false);
    }

    void FixedUpdate()
    {
        Vector2 move = input.actions.FindAction("Move").ReadValue<Vector2>();
        Vector2 look = input.actions.FindAction("Look").ReadValue<Vector2>();
        float fire = input.actions.FindAction("Fire").ReadValue<float>();

        Move(move);
        Look(look);
        Fire(fire);
    }

    void Update()
    {
        RefreshCursorLock();
    }

    void RefreshCursorLock()
    {
        bool cursorLocked = false;
        // Only targets within laser range count as locked.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, gun.GetLaserMaxDistance());
        if (hits.Length > 0)
        {
            RaycastHit? firstNonPlayerHit = null;
            foreach (var h in hits)
            {
                // Skips any hit no closer than the best one so far, so the loop ends up with the
                // nearest hit that is not on the player layer.
                if (firstNonPlayerHit != null && h.distance >= firstNonPlayerHit.Value.distance)
                {
                    continue;
                }

                if (h.collider.gameObject.layer != 8)
                {
                    firstNonPlayerHit = h;
                }
            }

            // The crosshair locks only when the nearest non-player object can be destroyed; a wall
            // in front hides targets behind it.
            cursorLocked = firstNonPlayerHit != null && firstNonPlayerHit.Value.collider.GetComponent<Destructible>();
        }

        ui.SetCursorLock(cursorLocked);
    }

    void Fire(float triggered)
    {
        // Only an exact 1 fires; a partial analog value does not.
        if (triggered == 1)
        {
            gun.Fire();
            ui.AnimateFire();
        }
    }

    void Move(Vector2 input)
    {
        // Calculate frame acceleration and adjust with acceleration values
        Vector2 frameAcceleration = input * Time.fixedDeltaTime * acceleration;

        // Apply forward and sideways acceleration
        r.velocity += transform.forward * frameAcceleration.y;
        r.velocity += transform.right * frameAcceleration.x;

        // Check for clamp depending on how we are oriented and apply it
        bool forward = Vector3.Dot(r.velocity, transform.forward) > 0;
        // The speed cap depends on whether the velocity points ahead of the nose or behind it.
        float maxSpeed = forward ? maxSpeedForward : maxSpeedBackwards;
        if (r.velocity.magnitude > maxSpeed)
        {
            // Scales the whole velocity down to maxSpeed and keeps its direction.
            r.velocity *= maxSpeed / r.velocity.magnitude;
        }

        // Roll from side acceleration
        r.AddRelativeTorque(
            -Vector3.forward * input.x * Time.fixedDeltaTime * torque.z,
            ForceMode.VelocityChange
        );

        // Adjust camera shake
        cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = Mathf.Clamp(
            (r.velocity.magnitude / maxSpeed) * 3 - 0.5f,
            0,
            1);

        // Additional effects
        if (forward)
        {
            // Not a 0 to 1 ratio; at speed 8 with full input the exhaust runs at twice its
            // authored speed.
            exhaust.SetPowerRatio(
                input.magnitude * r.velocity.magnitude / 4
            );
        }
        else
        {
            exhaust.SetPowerRatio(0);
        }
    }

    void Look(Vector2 look)
    {
        // Calculate frame torque
        Vector2 frameTorque = look * Time.fixedDeltaTime;

        // Adjust velocity in direction based on rotation, should be for
        // simplicity only when moving forward currently
        float driftDirection = Mathf.Sign(Vector3.Dot(r.velocity, transform.forward));
        // All velocity is snapped onto the nose axis, so sideways thrust from Move is removed in
        // the same step, before the rotation.
        r.velocity = driftDirection * transform.forward * r.velocity.magnitude;

        // Gain versions so we can increase/decrease sensitivity via the inspector
        r.AddRelativeTorque(
            Vector3.up * frameTorque.x * torque.x,
            ForceMode.VelocityChange
        );

        // Vertical look is inverted so that pushing up pitches the nose up.
        r.AddRelativeTorque(
            Vector3.right * -frameTorque.y * torque.y,
            ForceMode.VelocityChange
        );
    }
}
