// Stand-in for the Unity engine: plain physics (moving rigidbodies, box colliders as triggers, raycasts),
// renderers with their materials and particle systems.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public Vector3 velocity;
    // Radians per second about the world axes.
    public Vector3 angularVelocity;
    public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity += transform.rotation * torque;
}

// An axis-aligned box of the given size around its object's position.
public class Collider : Component
{
    public Vector3 size = Vector3.one;
    internal Vector3 min => transform.position - size / 2;
    internal Vector3 max => transform.position + size / 2;

    public Vector3 ClosestPointOnBounds(Vector3 p)
    {
        Vector3 a = min, b = max;
        return new Vector3(Math.Clamp(p.x, a.x, b.x), Math.Clamp(p.y, a.y, b.y), Math.Clamp(p.z, a.z, b.z));
    }

    internal bool Holds(Vector3 p) => ClosestPointOnBounds(p) == p;
}

public struct RaycastHit
{
    public float distance;
    public Collider collider;
}

public static class Physics
{
    internal static readonly HashSet<(Collider, Collider)> touching = new();

    // Every box the ray enters within maxDistance; a box that holds the origin is not hit.
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
    {
        var d = direction.normalized;
        var hits = new List<RaycastHit>();
        foreach (var c in Engine.Live<Collider>().Where(c => !c.Holds(origin)))
        {
            Vector3 lo = c.min, hi = c.max;
            float near = 0, far = maxDistance;
            // A zero component divides to infinities, which keep or drop the box as its slab says.
            for (int i = 0; i < 3; i++)
            {
                float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near <= far) hits.Add(new RaycastHit { distance = near, collider = c });
        }
        return hits.ToArray();
    }

    // One fixed step: rigidbodies move and turn, then new overlaps get OnTriggerEnter on both sides.
    internal static void Step()
    {
        foreach (var r in Engine.Live<Rigidbody>())
        {
            r.transform.position += r.velocity * Time.fixedDeltaTime;
            var w = r.angularVelocity;
            if (w.magnitude > 0) r.transform.rotation = Quaternion.AngleAxis(w.magnitude * Time.fixedDeltaTime * Mathf.Rad2Deg, w) * r.transform.rotation;
        }

        var colliders = Engine.Live<Collider>();
        var now = new List<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && Enumerable.Range(0, 3).All(k => a.min[k] <= b.max[k] && b.min[k] <= a.max[k]))
                    now.Add((a, b));
            }
        var entered = now.Where(p => !touching.Contains(p)).ToList();
        touching.Clear();
        touching.UnionWith(now);
        foreach (var (a, b) in entered)
        {
            Trigger(a, b);
            Trigger(b, a);
        }
    }

    static void Trigger(Collider self, Collider other)
    {
        foreach (var s in self.gameObject.components.OfType<MonoBehaviour>()) Engine.Send(s, "OnTriggerEnter", other);
    }
}

public class Renderer : Component
{
    Material own;
    // Each renderer gets its own copy of the material on first use, clones included.
    public Material material => own != null && own.owner == this ? own : own = new Material(this, own);
}

public class Material
{
    internal readonly Renderer owner;
    readonly Dictionary<string, Vector3> vectors;

    internal Material(Renderer owner, Material from)
    {
        this.owner = owner;
        vectors = from == null ? new() : new Dictionary<string, Vector3>(from.vectors);
    }

    public void SetVector(string name, Vector3 value) => vectors[name] = value;
    public Vector3 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : Vector3.zero;
}

public class ParticleSystem : Component
{
    MinMaxCurve speed;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public MainModule main => new MainModule(this);

    // A view of the system: setting startSpeed writes through to it.
    public struct MainModule
    {
        readonly ParticleSystem system;
        internal MainModule(ParticleSystem system) { this.system = system; }
        public MinMaxCurve startSpeed { get => system.speed; set => system.speed = value; }
    }

    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float constant) { this.constant = constant; }
    }
}
