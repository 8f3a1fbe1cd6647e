// Stand-in for the Unity engine: objects, components, the transform hierarchy, the frame loop with its
// messages and coroutines, and scene loading. Engine is the host's side of it (what the Unity player does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    // A destroyed object converts to false and equals null.
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a is null ? !b : b is null ? !a : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = original.Clone(null, original.name + "(Clone)");
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    public static GameObject Instantiate(GameObject original, Transform parent) => original.Clone(parent, original.name + "(Clone)");
    public static void Destroy(GameObject obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.Live().SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// Deactivating drops the coroutines of objects that are now inactive, as Unity does, but no
    /// OnDisable or OnEnable message is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
        if (!value) Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
    }

    internal GameObject Clone(Transform parent, string cloneName)
    {
        var clone = new GameObject(cloneName) { tag = tag, layer = layer, activeSelf = activeSelf };
        var t = clone.transform;
        t.SetParent(parent, false);
        (t.localPosition, t.localRotation, t.localScale) = (transform.localPosition, transform.localRotation, transform.localScale);
        foreach (var c in components.Skip(1)) clone.components.Add(c.CopyTo(clone));
        foreach (var child in transform.children.ToList()) child.gameObject.Clone(t, child.name);
        return clone;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal Component CopyTo(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;
    internal readonly List<Transform> children = new();
    public Transform parent { get; private set; }

    /// <summary>
    /// With worldPositionStays, only position and rotation are kept; Unity also adjusts the local
    /// scale so the world scale stays.
    /// </summary>
    public void SetParent(Transform p, bool worldPositionStays)
    {
        var (pos, rot) = worldPositionStays ? (position, rotation) : default;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        if (worldPositionStays) (position, rotation) = (pos, rot);
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
        set
        {
            if (parent == null) { localPosition = value; return; }
            Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
            localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// Returns nothing and starts even on an inactive object; Unity returns a Coroutine and refuses
    /// to start one on an inactive object.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        var r = new Engine.Routine { owner = this, body = routine };
        Engine.routines.Add(r);
        Engine.Step(r);
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class Canvas : Component { }

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}

public class HideInInspectorAttribute : Attribute { }

public class WaitForSeconds
{
    internal readonly float at;
    /// <summary>
    /// The deadline is fixed when the object is made, so a reused instance no longer waits; Unity
    /// starts counting when the instance is yielded.
    /// </summary>
    public WaitForSeconds(float seconds) { at = Time.time + seconds; }
}

public class WaitForFixedUpdate { }
public class WaitForEndOfFrame { }

public static class Time
{
    public static float time { get; internal set; }
    public static int frameCount { get; internal set; }
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState { get; set; }
    public static bool visible { get; set; } = true;
}

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting and leaves the process running, unlike a Unity player, which exits.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Engine
{
    internal class Routine { public MonoBehaviour owner; public IEnumerator body; }

    // The scenes of the build settings, by name, each with what builds it.
    public static readonly Dictionary<string, Action> scenes = new();
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Routine> routines = new();
    internal static readonly List<(GameObject obj, float at)> doomed = new();
    static readonly HashSet<MonoBehaviour> awoken = new(), started = new();

    // Takes a template out of the scene, as a prefab asset is: only its clones take part.
    public static GameObject Prefab(GameObject template)
    {
        objects.Remove(template);
        foreach (var child in template.transform.children) Prefab(child.gameObject);
        return template;
    }

    internal static List<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();
    internal static List<T> Live<T>() => Live().SelectMany(o => o.components.OfType<T>()).ToList();
    static List<MonoBehaviour> Scripts() => Live<MonoBehaviour>();

    // Messages are found by name, private or not, and reach active objects only.
    internal static void Send(MonoBehaviour b, string message, params object[] args)
    {
        if (b.gameObject.activeInHierarchy) Call(b, message, args);
    }

    static void Call(MonoBehaviour b, string message, params object[] args) =>
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    public static void Focus(bool hasFocus) => Scripts().ForEach(b => Send(b, "OnApplicationFocus", hasFocus));

    public static void Frame()
    {
        Time.frameCount++;
        Time.time = Time.frameCount * Time.deltaTime;
        // Awake waits for the next Frame call; Unity calls Awake as soon as an active object is
        // created or its scene loads.
        foreach (var b in Scripts().Where(awoken.Add)) Send(b, "Awake");
        foreach (var b in Scripts().Where(b => awoken.Contains(b) && started.Add(b))) Send(b, "Start");
        void Each(string message) => Scripts().Where(started.Contains).ToList().ForEach(b => Send(b, message));
        Each("FixedUpdate");
        Physics.Step();
        Resume(r => r.body.Current is WaitForFixedUpdate);
        Each("Update");
        // A routine that yields null, or anything not matched here, is never resumed; Unity
        // resumes a null yield on the next frame. Unity also sends LateUpdate, which this loop
        // does not.
        Resume(r => r.body.Current is WaitForSeconds w && Time.time >= w.at - 1e-4f);
        Resume(r => r.body.Current is WaitForEndOfFrame);
        foreach (var d in doomed.Where(d => Time.time >= d.at - 1e-4f).ToList())
        {
            doomed.Remove(d);
            Kill(d.obj);
        }
    }

    static void Resume(Func<Routine, bool> ready)
    {
        foreach (var r in routines.ToList())
            if (routines.Contains(r) && ready(r)) Step(r);
    }

    internal static void Step(Routine r)
    {
        if (!r.body.MoveNext()) routines.Remove(r);
    }

    // Destroys the object with its children; OnDestroy reaches the scripts that have woken.
    static void Kill(GameObject o)
    {
        if (!o) return;
        foreach (var child in o.transform.children.ToList()) Kill(child.gameObject);
        foreach (var b in o.components.OfType<MonoBehaviour>().Where(awoken.Contains)) Call(b, "OnDestroy");
        o.transform.SetParent(null, false);
        objects.Remove(o);
        o.destroyed = true;
        o.components.ForEach(c => c.destroyed = true);
        routines.RemoveAll(r => !r.owner);
    }

    internal static void Unload()
    {
        objects.Where(o => o.transform.parent == null).ToList().ForEach(Kill);
        routines.Clear();
        doomed.Clear();
        awoken.Clear();
        started.Clear();
        Physics.touching.Clear();
    }
}
