// A stand-in for the Unity engine, not the engine: only what the scripts in src/Assets/Scripts call,
// and the frame loop that runs them (Engine.Frame), which example/ and tests/ drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? (bool)b && ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    // Takes effect at the end of the frame, for the object with its children.
    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    // Copies the object with its children and components; fields that point inside the original point at the copy's own parts.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, null, copies);
        foreach (Component c in copies.Values.OfType<Component>())
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(c) is Object value && copies.TryGetValue(value, out Object own)) f.SetValue(c, own);
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // Copies are always made active in this stub, unlike Unity, where a copy of an inactive
        // object stays inactive; so copies of the scenes' inactive prefabs come out active.
        copy.SetActive(true);
        foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>()) b.Send("Awake");
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { layer = original.layer, active = original.active };
        copy.transform.position = original.transform.position;
        copy.transform.parent = parent;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component c in original.components.Where(c => !(c is Transform)))
        {
            var own = (Component)c.MemberwiseClone();
            own.awoken = own.started = false;
            if (own is Rigidbody body) body.resting = false;
            copy.components.Add(own);
            copies[c] = own;
        }
        foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
        return copy;
    }
}

public class GameObject : Object
{
    public string name;
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool awoken, started;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    // Awake once, then Start once before any other message, then the message itself.
    internal void Send(string message, params object[] args)
    {
        if (!awoken)
        {
            awoken = true;
            Call("Awake");
        }
        if (message == "Awake") return;
        if (!started)
        {
            started = true;
            Call("Start");
        }
        Call(message, args);
    }

    void Call(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Transform : Component
{
    Vector3 worldPosition;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Quaternion rotation;

    // Children move with their parent.
    public Vector3 position
    {
        get { return worldPosition; }
        set
        {
            Vector3 delta = value - worldPosition;
            worldPosition = value;
            foreach (Transform child in children) child.position += delta;
        }
    }

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            parentTransform?.children.Add(this);
        }
    }

    /// <summary>
    /// Only this transform turns in this stub; in Unity its children turn with it.
    /// </summary>
    public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
}

// A box around its object.
public class Collider : Component
{
    public Vector3 size = Vector3.one;
}

public class Rigidbody : Component
{
    internal bool resting;
}

public class Collision
{
    public GameObject gameObject;
}

public class MeshRenderer : Component
{
    public bool enabled = true;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class TextMesh : Component
{
    public string text;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class ScriptableObject : Object { }

public class Sprite : Object { }

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 one => new Vector3(1, 1, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }
}

// Kept as Euler angles: the scripts only set, turn and compare rotations.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => default;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    /// <summary>
    /// A fixed 0.02 s per frame in this stub, unlike Unity, where it is the measured time of the
    /// last frame.
    /// </summary>
    public static readonly float deltaTime = .02f;
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Held in memory only in this stub, so values are lost when the process ends; Unity saves
    /// them.
    /// </summary>
    static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

    public static float GetFloat(string key) => floats.GetValueOrDefault(key);

    public static void SetFloat(string key, float value) => floats[key] = value;
}

public static class Input
{
    // Set by the host: -1, 0 or 1 for each axis that is held.
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    /// <summary>
    /// An axis never set gives 0 in this stub, unlike Unity, which throws for an axis name that is
    /// not set up.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Physics
{
    /// <summary>
    /// Bodies fall a fixed 0.25 per frame here and stop on contact, with no gravity, speed or
    /// bounce as in Unity's physics.
    /// </summary>
    const float fallPerStep = .25f;

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
        Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Gap(c.transform.position - position, c.size * .5f).magnitude < radius).ToArray();

    // How far a point lies outside a box, on each axis.
    static Vector3 Gap(Vector3 d, Vector3 half) =>
        new Vector3(Math.Max(Math.Abs(d.x) - half.x, 0), Math.Max(Math.Abs(d.y) - half.y, 0), Math.Max(Math.Abs(d.z) - half.z, 0));

    // Boxes overlap when they share more than a face.
    static bool Overlap(Collider a, Collider b) =>
        Gap(a.transform.position - b.transform.position, (a.size + b.size) * .5f - Vector3.one * 1e-4f) == default;

    // A falling body comes to rest on top of the first collider it touches and tells its scripts.
    internal static void Step()
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.resting))
        {
            Transform t = body.transform;
            Collider own = body.GetComponent<Collider>();
            t.position += new Vector3(0, -fallPerStep, 0);
            Collider hit = Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.gameObject != body.gameObject && Overlap(c, own));
            if (hit == null) continue;
            t.position = new Vector3(t.position.x, hit.transform.position.y + (hit.size.y + own.size.y) * .5f, t.position.z);
            body.resting = true;
            foreach (MonoBehaviour b in body.gameObject.components.OfType<MonoBehaviour>()) b.Send("OnCollisionEnter", new Collision { gameObject = hit.gameObject });
        }
    }
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}

// The host's side of the engine: one frame at a time.
public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<GameObject> doomed = new List<GameObject>();

    // A scene asked for loads as the next frame begins.
    public static void Frame()
    {
        SceneManagement.SceneManager.LoadAsked();
        Send("Awake");
        // FixedUpdate runs exactly once per frame here, before the fall step, unlike Unity, where
        // it runs as many times as fixed steps fit in the frame, possibly none.
        Send("FixedUpdate");
        Physics.Step();
        Send("Update");
        foreach (GameObject g in doomed) Kill(g);
        doomed.Clear();
    }

    static void Send(string message)
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) b.Send(message);
    }

    internal static void Kill(GameObject g)
    {
        g.destroyed = true;
        g.components.ForEach(c => c.destroyed = true);
        g.transform.children.ForEach(child => Kill(child.gameObject));
        objects.Remove(g);
    }
}
