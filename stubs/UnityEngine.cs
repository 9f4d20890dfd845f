// A stand-in for the Unity engine: only the members that the scripts in src/ and the start call, and
// the frame loop, Engine.Step. Nothing is drawn, colliders are circles, turning is about z only, and
// a parent's rotation and scale are not applied.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

    // Takes effect at the end of the frame.
    public static void Destroy(Object o) { Engine.destroying.Add(o); }

    // A copy of each component, fields and all, as from a prefab.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, which keeps the original's active state, clones its children and points
        // references within the copied object at the copy, this stub always makes an active copy
        // of the components alone. Their fields still point where the original's did.
        GameObject copy = new GameObject();
        copy.name = original.name + "(Clone)";
        copy.tag = original.tag;
        copy.transform.localScale = original.transform.localScale;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component c in original.components)
        {
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            clone.awoken = clone.started = false;
            copy.components.Add(clone);
        }
        return copy;
    }
}

// An inactive object gets no messages and is not found.
public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform = new Transform();
    internal List<Component> components = new();
    internal bool active = true;

    public GameObject()
    {
        transform.gameObject = this;
        Engine.objects.Add(this);
    }

    // The first component that is a T, interfaces included.
    public T GetComponent<T>() { return (T)(object)components.Find(c => c is T); }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    /// <summary>
    /// Only the flag changes here. Children of an inactive object are still found and updated,
    /// unlike Unity, where an inactive parent deactivates its hierarchy and OnEnable or OnDisable
    /// are sent.
    /// </summary>
    public void SetActive(bool value) { active = value; }
    public static GameObject Find(string name) { return Engine.objects.Find(g => g.active && g.name == name); }
    public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(g => g.active && g.tag == tag).ToArray(); }
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool awoken, started;

    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
}

public class Transform : Component
{
    Transform parent;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    public Vector3 up
    {
        get { return rotation * Vector3.up; }
        set { rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-value.x, value.y) * 180 / Mathf.PI); }
    }

    public void SetParent(Transform p)
    {
        Vector3 world = position;
        parent = p;
        position = world;
    }
}

public struct Vector2
{
    public float x, y;
    public static readonly Vector2 up = new Vector2(0, 1), right = new Vector2(1, 0);

    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3
{
    public float x, y, z;
    public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0),
        left = new Vector3(-1, 0, 0), forward = new Vector3(0, 0, 1);

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }
}

// A turn about z only, in degrees.
public struct Quaternion
{
    float angle;
    public static readonly Quaternion identity = new Quaternion();

    public static Quaternion Euler(float x, float y, float z) { return new Quaternion { angle = z }; }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double a = q.angle * Math.PI / 180;
        return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
    }
}

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }

    // Gradient noise: a unit gradient hashed from each corner of the unit square, blended by a smooth
    // curve; the result, within plus or minus the square root of one half, is moved into 0..1.
    public static float PerlinNoise(float x, float y)
    {
        int ix = FloorToInt(x), iy = FloorToInt(y);
        float fx = x - ix, fy = y - iy, u = Fade(fx);
        float bottom = Lerp(Corner(ix, iy, fx, fy), Corner(ix + 1, iy, fx - 1, fy), u);
        float top = Lerp(Corner(ix, iy + 1, fx, fy - 1), Corner(ix + 1, iy + 1, fx - 1, fy - 1), u);
        return 0.5f + Lerp(bottom, top, Fade(fy)) * 0.7071f;
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

    static float Corner(int ix, int iy, float dx, float dy)
    {
        int h = ix * 374761393 + iy * 668265263;
        double angle = ((h ^ (h >> 13)) * 1274126177 & 1023) * Math.PI / 512;
        return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
    }
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Screen
{
    public static int width = 1920, height = 1080;
}

public static class Random
{
    static System.Random random = new System.Random();
    public static float value { get { return (float)random.NextDouble(); } }
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogError(object message) { Console.WriteLine(message); }
}

// The start sets the axes and anyKeyDown from the player's input.
public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static bool anyKeyDown;
    /// <summary>
    /// An axis that was never set gives 0 here, while Unity throws for an axis not defined in its
    /// input settings.
    /// </summary>
    public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }
}

// Orthographic, centred on its transform, looking along +z.
public class Camera : Component
{
    public float orthographicSize = 5;

    float Scale { get { return Screen.height / (2 * orthographicSize); } }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 d = p - transform.position;
        return new Vector3(d.x * Scale + Screen.width / 2f, d.y * Scale + Screen.height / 2f, d.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(c.x + (p.x - Screen.width / 2f) / Scale, c.y + (p.y - Screen.height / 2f) / Scale, c.z + p.z);
    }
}

public class LineRenderer : Component
{
    Vector3[] positions = new Vector3[0];
    public int numPositions { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
    public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    public Vector3 GetPosition(int index) { return positions[index]; }
}

public class Mesh
{
    public Vector3[] vertices, normals;
    public Vector2[] uv;
    public int[] triangles;
    /// <summary>
    /// Clear leaves the arrays null, whereas Unity's mesh then returns empty arrays. These fields
    /// also hand out the stored arrays themselves, while Unity's accessors return copies.
    /// </summary>
    public void Clear() { vertices = normals = null; uv = null; triangles = null; }
}

public class MeshFilter : Component { public Mesh mesh; }
public class MeshRenderer : Component { public Material material; }

public class Material : Object
{
    public Material() { }
    public Material(Material source) { name = source.name; }
}

public class ParticleSystem : Component
{
    /// <summary>
    /// A new system is stopped until Play is called here, while Unity's default playOnAwake starts
    /// it when the object awakes.
    /// </summary>
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}

// A circle.
public class Collider2D : Component
{
    public bool isTrigger;
    public float radius = 0.5f;
}

public class Collision2D { public GameObject gameObject; }

// The host's frame loop, and the scene builders that the start registers by build index.
public static class Engine
{
    public static Dictionary<int, Action> scenes = new();
    internal static List<GameObject> objects = new();
    internal static List<(MonoBehaviour target, string method, float time)> invokes = new();
    internal static List<Object> destroying = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Step(float deltaTime)
    {
        if (SceneManager.pending >= 0)
        {
            foreach (GameObject g in objects.ToArray())
                Remove(g);
            invokes.Clear();
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            scenes[SceneManager.active]();
        }
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        List<Component> scripts = Scripts();
        // Awake runs at the start of the next Step here, while Unity calls it as soon as a
        // component is added to, or instantiated on, an active object.
        foreach (Component c in scripts.FindAll(c => !c.awoken))
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        foreach (Component c in scripts.FindAll(c => !c.started))
        {
            c.started = true;
            Send(c, "Start");
        }
        Touch();
        foreach (Component c in Scripts().FindAll(c => c.started))
            Send(c, "Update");
        foreach (var call in invokes.FindAll(call => call.time <= Time.time))
        {
            invokes.Remove(call);
            if (call.target)
                Send(call.target, call.method);
        }
        foreach (Component c in Scripts().FindAll(c => c.started))
            Send(c, "LateUpdate");
        foreach (Object o in destroying.ToArray())
            Remove(o);
        destroying.Clear();
    }

    static void Remove(Object o)
    {
        o.destroyed = true;
        if (o is GameObject g && objects.Remove(g))
        {
            g.transform.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
    }

    static List<Component> Scripts()
    {
        List<Component> scripts = new();
        objects.FindAll(g => g.active).ForEach(g => scripts.AddRange(g.components));
        return scripts;
    }

    // Two colliders that begin to overlap send the message to the scripts of both objects.
    static void Touch()
    {
        List<Collider2D> colliders = Scripts().FindAll(c => c is Collider2D).ConvertAll(c => (Collider2D)c);
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position;
                float reach = a.radius + b.radius;
                // Any overlapping pair of circles reports here, with no Rigidbody2D needed as
                // Unity requires.
                if (ReferenceEquals(a.gameObject, b.gameObject) || d.x * d.x + d.y * d.y >= reach * reach)
                    continue;
                now.Add((a, b));
                if (touching.Contains((a, b)))
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }
        touching = now;
    }

    static void SendAll(GameObject g, string message, object argument)
    {
        foreach (Component c in g.components.ToArray())
            Send(c, message, argument);
    }

    // Message methods are found by name, private ones included.
    static void Send(Component c, string message, params object[] arguments)
    {
        MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }
}
