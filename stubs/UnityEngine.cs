// Stand-in for the Unity engine: not the engine, only the members that the game's scripts, the
// example and the tests call. No physics and no drawing: the host (Engine) says which keys go down
// and what touches what, and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<Object> doomed = new();
    static List<Routine> routines = new();
    static List<(GameObject trigger, GameObject other)> touching = new(), entering = new();
    static int frames;

    class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public float until; }

    // A new game: no key held, normal speed
    public static void Reset()
    {
        Input.held.Clear();
        Input.down.Clear();
        Input.up.Clear();
        Time.timeScale = 1;
    }

    public static void Press(KeyCode key)
    {
        Input.held.Add(key);
        Input.down.Add(key);
    }

    public static void Release(KeyCode key)
    {
        Input.held.Remove(key);
        Input.up.Add(key);
    }

    // From the next frame the trigger's object gets OnTriggerEnter once and OnTriggerStay each frame
    public static void Touch(GameObject trigger, GameObject other)
    {
        touching.Add((trigger, other));
        entering.Add((trigger, other));
    }

    // OnTriggerExit at once
    public static void Leave(GameObject trigger, GameObject other)
    {
        touching.Remove((trigger, other));
        trigger.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
    }

    // One frame is 0.02 s
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02); i++)
        {
            Frame();
        }
    }

    static void Frame()
    {
        frames++;
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        Each(null);
        foreach (var t in touching.ToList())
        {
            if (t.trigger.destroyed || t.other.destroyed)
            {
                touching.Remove(t);
                continue;
            }
            var col = t.other.GetComponent<Collider>();
            if (entering.Remove(t))
                t.trigger.SendMessage("OnTriggerEnter", col);
            t.trigger.SendMessage("OnTriggerStay", col);
        }
        // FixedUpdate runs once every frame here, whatever the time scale; in Unity its calls per
        // frame follow the fixed time step and Time.timeScale.
        Each("FixedUpdate");
        Each("Update");
        foreach (var r in routines.ToList())
        {
            // Coroutines stop here only when their owner is destroyed; in Unity deactivating the
            // owner's GameObject also stops them.
            if (r.owner.destroyed)
                routines.Remove(r);
            else if (r.frame < frames && Time.time >= r.until)
                Step(r);
        }
        Each("LateUpdate");
        Input.down.Clear();
        Input.up.Clear();
        doomed.ToList().ForEach(Kill);
        doomed.Clear();
    }

    // Start comes once before a behaviour's first frame message
    static void Each(string message)
    {
        foreach (var b in objects.ToList().SelectMany(o => o.components).OfType<Behaviour>().ToList())
        {
            // Only the object's own activeSelf is checked, so children of an inactive parent still
            // run; Unity requires the whole hierarchy active.
            if (b.enabled && b.gameObject.activeSelf && !b.destroyed)
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
                if (message != null)
                    Call(b, message, null);
            }
        }
    }

    // A script's fault is logged and the frame goes on
    internal static void Call(Component c, string method, object value)
    {
        // A component lacking the method is skipped silently; Unity's SendMessage by default logs
        // an error when nothing receives it.
        var m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        try
        {
            m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            Debug.Log("Exception: " + e.InnerException.Message);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
    {
        var r = new Routine { owner = owner, it = it };
        routines.Add(r);
        Step(r);
    }

    static void Step(Routine r)
    {
        if (!r.it.MoveNext())
        {
            routines.Remove(r);
            return;
        }
        r.frame = frames;
        r.until = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
    }

    // A GameObject goes with its components and children
    static void Kill(Object o)
    {
        o.destroyed = true;
        if (o is Component c)
            c.gameObject.components.Remove(c);
        if (o is GameObject g)
        {
            objects.Remove(g);
            g.components.ForEach(k => k.destroyed = true);
            g.Children().ToList().ForEach(Kill);
        }
    }

    internal static void Clear()
    {
        objects.ToList().ForEach(Kill);
        doomed.Clear();
        routines.Clear();
        touching.Clear();
        entering.Clear();
    }
}

public class Object
{
    public string name { get; set; }
    internal bool destroyed;

    // Takes effect at the end of the frame
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);

    // A destroyed object equals null
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override string ToString() => name;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Awake comes at once
    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        // The name is copied once, so renaming the GameObject later leaves its components' names
        // as they were, unlike Unity.
        c.name = name;
        components.Add(c);
        Engine.Call(c, "Awake", null);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

    // Itself first, then its children
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? Children().Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

    internal IEnumerable<GameObject> Children() => Engine.objects.Where(o => ReferenceEquals(o.transform.parent, transform));
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

    // Calls the method on each component that has it, with or without the value
    public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => Engine.Call(c, methodName, value));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
}

public class Transform : Component
{
    public Vector3 position, eulerAngles;
    /// <summary>
    /// Position ignores the parent, so moving a parent does not carry its children as in Unity.
    /// </summary>
    public Transform parent;

    // Set, it turns to face that way, with no roll
    public Vector3 forward
    {
        get => Quaternion.Euler(eulerAngles) * new Vector3(0, 0, 1);
        set
        {
            var d = Vector3.Normalize(value);
            eulerAngles = new Vector3(-(float)(Math.Asin(d.y) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    // Adds to the angles: exact for turns about one axis
    public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Collider : Component
{
    public bool enabled = true;
}

public class BoxCollider : Collider { }

public class CapsuleCollider : Collider { }

public class Renderer : Component
{
    public bool enabled = true;
}

public class SkinnedMeshRenderer : Renderer { }

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Animator : Behaviour
{
    Dictionary<string, float> floats = new();

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    // A zero vector stays zero
    public static Vector3 Normalize(Vector3 v)
    {
        float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        return length > 1e-5f ? v * (1 / length) : zero;
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Holds the angles, and turns about z, then x, then y
public struct Quaternion
{
    Vector3 angles;

    public static Quaternion Euler(Vector3 euler) => new Quaternion { angles = euler };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Turn(ref v.x, ref v.y, q.angles.z);
        Turn(ref v.y, ref v.z, q.angles.x);
        Turn(ref v.z, ref v.x, q.angles.y);
        return v;
    }

    static void Turn(ref float a, ref float b, float degrees)
    {
        double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
        (a, b) = ((float)(a * cos - b * sin), (float)(a * sin + b * cos));
    }
}

public static class Mathf
{
    /// <summary>
    /// System.Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class SerializeField : Attribute { }

public enum KeyCode { W, A, S, D, J, Space, Escape, Mouse0 }

// Scaled time
public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeScale = 1;
}

// A key is down or up in the one frame after it is pressed or released
public static class Input
{
    internal static HashSet<KeyCode> held = new(), down = new(), up = new();

    public static bool anyKey => held.Count > 0;
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    /// <summary>
    /// Gives -1, 0 or 1 at once with no smoothing, unlike Unity's GetAxis; any name but
    /// "Horizontal" reads W and S.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Horizontal" ? Held(KeyCode.D) - Held(KeyCode.A) : Held(KeyCode.W) - Held(KeyCode.S);
    static int Held(KeyCode key) => held.Contains(key) ? 1 : 0;
}

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting; unlike Unity, nothing shuts down unless a handler does.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}
