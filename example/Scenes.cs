/*
 * Builds both scenes in code: Register maps Menu and Main to builder actions, which
 * SceneManager.LoadScene runs after unloading the previous scene. BuildMain creates the laser and
 * effect templates, the HUD, the camera, the player ship with its gun and health, a spawn point, a
 * turret, a wall, a force field, reactors and objectives, and wires each component's fields to the
 * others. Make, Box, MakeDestructible and MakeGun share the repeated setup, and ship is reassigned
 * on each build of Main.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// The scenes of the build, made in code from the game's own classes as the editor would have saved them.
public static class Scenes
{
    // The player ship of the loaded "Main" scene, kept while it is hidden for a respawn.
    public static PlayerShip ship;

    public static void Register()
    {
        // The menu scene holds nothing but one StartMenu.
        Engine.scenes["Menu"] = () => new GameObject("StartMenu").AddComponent<StartMenu>();
        Engine.scenes["Main"] = BuildMain;
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null, int layer = 0)
    {
        var o = new GameObject(name) { layer = layer };
        // With worldPositionStays false, position is taken as an offset from the parent, or as a
        // world position when parent is null.
        o.transform.SetParent(parent, false);
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>
    /// Size is the full edge length of an axis-aligned box centred on the object, so 4, 4, 4 spans
    /// two units each way.
    /// </summary>
    static void Box(GameObject o, float x, float y, float z) => o.AddComponent<Collider>().size = new Vector3(x, y, z);

    static Destructible MakeDestructible(string name, Vector3 position, int maxHealth)
    {
        var o = Make(name, position, null, 9);
        o.tag = "Destructible";
        Box(o, 4, 4, 4);
        var d = o.AddComponent<Destructible>();
        d.maxHealth = maxHealth;
        return d;
    }

    // A gun whose flash points face along aim, in the gun's own axes.
    static Gun MakeGun(GameObject owner, Laser laser, float cooldown, float randomness, Quaternion aim, params Vector3[] flashes)
    {
        var gun = Make("Gun", Vector3.zero, owner.transform).AddComponent<Gun>();
        (gun.laserPrefab, gun.cooldown, gun.randomness) = (laser, cooldown, randomness);
        gun.ignoreCollisionsWith = new List<GameObject> { owner };
        // ToArray runs the Select once, during the build; a lazy sequence would make new flash
        // objects each time it was enumerated.
        gun.flashes = flashes.Select(p =>
        {
            var flash = Make("Flash", p, gun.transform).AddComponent<ParticleSystem>();
            flash.transform.localRotation = aim;
            return flash;
        }).ToArray();
        return gun;
    }

    static void BuildMain()
    {
        var laserObject = Make("Laser", Vector3.zero, null, 8);
        laserObject.tag = "Laser";
        laserObject.AddComponent<Rigidbody>();
        Box(laserObject, 0.2f, 0.2f, 1);
        var laser = laserObject.AddComponent<Laser>();
        (laser.speed, laser.maxDistance) = (100, 100);
        laser.explosionVFX = Engine.Prefab(new GameObject("Explosion"));
        laser.explosionDestructibleVFX = Engine.Prefab(new GameObject("DestructibleExplosion"));
        // Made a prefab only after its components are added, so guns clone a complete laser while
        // the template itself stays out of frames, physics and object searches.
        Engine.Prefab(laserObject);

        var hud = Make("HUD", Vector3.zero);
        hud.AddComponent<Canvas>();
        var ui = hud.AddComponent<UI>();
        ui.cursor = Make("Cursor", Vector3.zero, hud.transform).AddComponent<Image>();
        ui.cursorLock = Make("CursorLock", Vector3.zero, hud.transform).AddComponent<Image>();
        ui.shieldLevel = Make("ShieldLevel", new Vector3(-300, -200, 0), hud.transform).AddComponent<Image>();
        ui.objectiveContainer = Make("ObjectiveContainer", new Vector3(300, 200, 0), hud.transform);
        ui.objectiveText = Make("ObjectiveText", Vector3.zero, ui.objectiveContainer.transform).AddComponent<TextMeshProUGUI>();

        var camera = Make("Camera", new Vector3(0, 3, -10));
        var virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        // Sits on the camera's own object, where GetCinemachineComponent finds it; Status reads
        // its amplitude gain as the shake.
        camera.AddComponent<CinemachineBasicMultiChannelPerlin>();

        var shipObject = Make("PlayerShip", Vector3.zero, null, 8);
        shipObject.tag = "Destructible";
        shipObject.AddComponent<Rigidbody>();
        Box(shipObject, 3, 1, 3);
        var input = shipObject.AddComponent<PlayerInput>();
        // These names match the ones Program sets through Devices.Set, which ReadValue looks up.
        foreach (var action in new[] { "Move", "Look", "Fire" }) input.actions.AddAction(action);
        var exhaust = Make("Exhaust", new Vector3(0, 0, -2), shipObject.transform).AddComponent<ParticleSystem>();
        // main is a struct view onto the system, so setting startSpeed on this local copy still
        // changes the exhaust.
        var main = exhaust.main;
        main.startSpeed = new ParticleSystem.MinMaxCurve(5);
        shipObject.AddComponent<PlayerShipExhaust>().particleSystems = new[] { exhaust };
        var health = shipObject.AddComponent<Destructible>();
        (health.maxHealth, health.regenPerSecond, health.disableAutoDestroy, health.uiForPlayerHealth) = (5, 0.5f, true, ui);
        ship = shipObject.AddComponent<PlayerShip>();
        (ship.cinemachine, ship.ui) = (virtualCamera, ui);
        // Two flashes, one unit to either side of the nose and one unit ahead, facing the ship's
        // forward.
        ship.gun = MakeGun(shipObject, laser, 0.2f, 0.5f, Quaternion.identity, new Vector3(-1, 0, 1), new Vector3(1, 0, 1));
        (ship.acceleration, ship.maxSpeedForward, ship.maxSpeedBackwards, ship.torque) = (new Vector2(10, 20), 20, 5, new Vector3(1, 1, 2));

        Make("SpawnPoint", Vector3.zero).AddComponent<Respawn>().destructible = health;

        // The turret's axes point its forward along -up; it faces the ship from straight ahead.
        var turret = MakeDestructible("Turret", new Vector3(0, 0, 60), 3);
        turret.transform.localRotation = Quaternion.Euler(90, 0, 0);
        var turretAI = turret.gameObject.AddComponent<Turret>();
        // Traced: the turret's rotation sends local up to world +z, so the flash at local (0, -3,
        // 0) sits at (0, 0, 57). Its own 90 degrees about x adds to the turret's for 180, so it
        // faces -z, toward the ship at the origin.
        turretAI.gun = MakeGun(turret.gameObject, laser, 1, 0, Quaternion.Euler(90, 0, 0), new Vector3(0, -3, 0));

        // A plain box collider with no script, spanning x 58 to 62 and y and z -10 to 10.
        Box(Make("Wall", new Vector3(60, 0, 0)), 4, 20, 20);
        var forceField = Make("ForceField", new Vector3(-60, 0, 0));
        Box(forceField, 4, 20, 20);
        var field = forceField.AddComponent<ForceField>();
        field.forceFieldRenderer = forceField.AddComponent<Renderer>();
        field.ripplesVFX = Engine.Prefab(new GameObject("Ripples"));
        // Each Renderer copies its material on first use, so each ripples clone keeps its own
        // material settings.
        field.ripplesVFX.AddComponent<Renderer>();

        // Out of laser range of the start: one behind the wall, one behind the ship.
        MakeDestructible("Reactor", new Vector3(130, 0, 0), 2);
        // The nearest faces are at x = 128 and z = -148, both farther from the origin than the
        // laser's maxDistance of 100.
        MakeDestructible("Reactor", new Vector3(0, 0, -150), 2);

        var objectives = ScriptableObject.CreateInstance<Objectives>();
        // The "\\n" in the second message is a backslash followed by the letter n, not a line
        // break.
        objectives.objectives = new List<Objective>
        {
            Objective("Destroy the turret", "Turret"),
            Objective("Destroy both reactors\\nto win", "Reactor"),
        };
        var manager = Make("ObjectivesManager", Vector3.zero).AddComponent<ObjectivesManager>();
        (manager.objectives, manager.ui) = (objectives, ui);
    }

    static Objective Objective(string message, params string[] names)
    {
        var o = ScriptableObject.CreateInstance<Objective>();
        (o.message, o.requiresDestroyingGameObjectNames) = (message, names.ToList());
        return o;
    }
}
