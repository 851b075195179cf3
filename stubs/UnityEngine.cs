// A plain stand-in of the Unity engine, not the engine: only the members the game's scripts call,
// and Host, the player's part: it registers and loads scenes, runs frames (calling Awake, Start and
// Update by name) and presses keys. It draws nothing; it prints a line for what a player would see
// or hear change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool dead;
    internal static readonly Dictionary<GameObject, float> doomed = new();

    internal virtual bool Gone => dead;

    // A destroyed object equals null, as in the engine.
    public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    internal static void Set<T>(ref T field, T value, string line)
    {
        if (!Equals(field, value)) Debug.Log(line);
        field = value;
    }

    /// <summary>
    /// Copies only the original's own components, each as a shallow memberwise clone; Unity also
    /// copies the children and redirects references into the original to the copy.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var from = Holder(original);
        var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
        foreach (var c in from.components.Skip(1))
        {
            // The clone keeps the original's awoken and started flags, so a woken original's copy
            // skips Awake and Start, which Unity calls on every copy.
            var k = (Component)c.MemberwiseClone();
            k.gameObject = copy;
            copy.components.Add(k);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Debug.Log($"+ {copy.name} at {position}");
        return (T)(original is GameObject ? copy : (Object)copy.components[from.components.IndexOf((Component)(Object)original)]);
    }

    // Destroyed at the end of the frame, or after t seconds of scaled time.
    public static void Destroy(GameObject obj, float t = 0f) => doomed[obj] = t;

    public static void DontDestroyOnLoad(Object target) => Holder(target).scene = SceneManager.kept;

    // The object itself, or the one a component sits on.
    static GameObject Holder(Object o) => o as GameObject ?? ((Component)o).gameObject;

    internal static void Reap(float dt)
    {
        foreach (var g in doomed.Keys.ToList())
            if ((doomed[g] -= dt) <= 0)
            {
                doomed.Remove(g);
                if (!g.dead) Debug.Log($"- {g.name} at {g.transform.position}");
                g.Kill();
            }
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    // Made while a scene builds: that scene's; before any scene loads: none (a prefab asset).
    internal Scene scene = SceneManager.building ?? SceneManager.active;
    bool active = true;
    public string tag;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => Set(ref active, value, $"{name} {(value ? "shown" : "hidden")}");

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// An undefined tag gives an empty array here, while Unity throws for a tag it does not know.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        all.Where(g => g.scene != null && g.tag == tag && g.activeInHierarchy).ToArray();

    internal void Kill()
    {
        dead = true;
        all.Remove(this);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal override bool Gone => gameObject.dead;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    /// <summary>
    /// A plain field: moving a parent leaves its children where they are, while in Unity a child
    /// moves with its parent.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent { get; private set; }
    readonly List<Transform> children = new();
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// A null parent throws here and the old parent keeps the child in its list; Unity detaches on
    /// null and takes the child from its old parent.
    /// </summary>
    public void SetParent(Transform p)
    {
        parent = p;
        p.children.Add(this);
    }
}

public class Behaviour : Component
{
    bool on = true;
    public bool enabled
    {
        get => on;
        // Only logs the change; Unity also calls OnEnable or OnDisable.
        set => Set(ref on, value, $"{gameObject.name} {GetType().Name} {(value ? "enabled" : "disabled")}");
    }
}

public class MonoBehaviour : Behaviour
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
    internal bool awoken, started;

    internal MethodInfo Method(string name) => GetType().GetMethod(name, Any);

    // Calls a script's method with default arguments; as in the engine, what it throws is logged and play goes on.
    internal void Call(string name)
    {
        var m = Method(name);
        try { m?.Invoke(this, new object[m.GetParameters().Length]); }
        catch (TargetInvocationException e) { Debug.Log($"{e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
    }

    // Runs to its first yield now; later steps run after Update, until the object is destroyed or hidden.
    public void StartCoroutine(IEnumerator routine)
    {
        // Returns nothing, unlike Unity's Coroutine; a yield of null or an AsyncOperation resumes
        // at the next Resume, later this same frame when started during Frame, where Unity waits a
        // frame or until the operation ends.
        if (routine.MoveNext()) routines.Add((this, routine));
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            Call(methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }

    internal static void Resume(float dt)
    {
        foreach (var r in routines.ToList())
        {
            bool waiting = r.routine.Current is WaitForSeconds w && (w.seconds -= dt) > 0;
            if (r.owner.Gone || !r.owner.gameObject.activeInHierarchy || !waiting && !r.routine.MoveNext()) routines.Remove(r);
        }
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation
{
    public float progress;
    public bool isDone;
    internal Action done;
}

public record struct Vector3(float x, float y, float z)
{
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float left = Distance(current, target);
        return left <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / left);
    }

    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

// Keeps Euler angles in degrees, each in [0, 360).
public record struct Quaternion(Vector3 eulerAngles)
{
    const float Deg = 180f / MathF.PI;
    static float Wrap(float a) => (a % 360 + 360) % 360;

    public static Quaternion Euler(float x, float y, float z) => new(new Vector3(Wrap(x), Wrap(y), Wrap(z)));

    public static Quaternion LookRotation(Vector3 forward) =>
        Euler(-MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Deg, MathF.Atan2(forward.x, forward.z) * Deg, 0);

    // Each angle turns the short way round.
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        Vector3 p = a.eulerAngles, q = b.eulerAngles;
        // Unity's Lerp blends the four quaternion parts; this turns each Euler angle alone, e.g.
        // Turn(350, 10, 0.5): (-340 % 360 + 540) % 360 = 200, times 0.5 is 100, minus 90 gives
        // 360, wrapped to 0.
        float Turn(float from, float to) => from + ((to - from) % 360 + 540) % 360 * t - 180 * t;
        return Euler(Turn(p.x, q.x), Turn(p.y, q.y), Turn(p.z, q.z));
    }
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color cyan => new(0, 1, 1, 1);
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime { get; internal set; }
    internal static float clock;
}

public enum KeyCode { None, Escape, P }

public static class Input
{
    internal static KeyCode down;
    public static bool GetKeyDown(KeyCode key) => down == key;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine($"{Time.clock,6:0.00}s {message}");
}

public static class Gizmos
{
    public static Color color;
    public static void DrawWireSphere(Vector3 center, float radius) => Debug.Log($"gizmo: wire sphere at {center}, radius {radius}, {color}");
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class SerializeField : Attribute { }

public class Animator : Behaviour
{
    public float speed = 1f;
    public void SetTrigger(string name) => Debug.Log($"{gameObject.name} animator trigger {name}");
    public void Play(string stateName, int layer, float normalizedTime) => Debug.Log($"{gameObject.name} animator plays {stateName} from {normalizedTime}");
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => Debug.Log($"{gameObject.name} sound: {clip.name}");
}

public static class Host
{
    public const float Step = 0.02f;

    public static void Register(params Action[] buildSettings) => SceneManager.builds = buildSettings;
    public static void Load(int sceneBuildIndex) => SceneManager.Load(sceneBuildIndex);

    static List<MonoBehaviour> Live() => GameObject.all.Where(g => g.scene != null && g.activeInHierarchy)
        .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    // Awake for what is active and not yet awake: a scene that has finished building, a new or newly shown object.
    internal static void Wake()
    {
        foreach (var b in Live().Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
    }

    public static void Frame()
    {
        Time.deltaTime = Step * Time.timeScale;
        SceneManager.Step();
        Wake();
        var live = Live();
        foreach (var b in live.Where(b => !b.started && b.enabled)) { b.started = true; b.Call("Start"); }
        foreach (var b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy)) b.Call("Update");
        MonoBehaviour.Resume(Time.deltaTime);
        Object.Reap(Time.deltaTime);
        Input.down = KeyCode.None;
        Time.clock += Step;
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
    }

    public static void Press(KeyCode key)
    {
        Input.down = key;
        Frame();
    }

    // What a UI button, the pointer or the editor does: calls the method on the first active behaviour that has it.
    public static bool Click(string method)
    {
        var b = Live().FirstOrDefault(b => b.Method(method) != null);
        b?.Call(method);
        return b != null;
    }

    public static void Reset()
    {
        GameObject.all.Clear();
        Object.doomed.Clear();
        MonoBehaviour.routines.Clear();
        SceneManager.loaded.Clear();
        SceneManager.operations.Clear();
        SceneManager.active = null;
        Time.timeScale = 1f;
        Time.clock = 0f;
    }
}
