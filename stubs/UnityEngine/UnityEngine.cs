// A plain stand-in for the Unity engine: only the members that the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { Escape, Space, G, O, D }

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => default;
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;
    public static Vector3 one => new(1, 1, 1);
}

// A turn about z alone, as in 2D.
public record struct Quaternion(float angle)
{
    public float z => MathF.Sin(angle * MathF.PI / 360);
    public Vector3 eulerAngles => new(0, 0, (angle % 360 + 360) % 360);
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180;
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 s here, unlike Unity, where it is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool isQuitting { get; internal set; }
    public static void Quit() => isQuitting = true;
}

public static class Input
{
    public static readonly HashSet<KeyCode> held = new();
    internal static readonly HashSet<KeyCode> heldBefore = new();
    public static readonly Dictionary<string, float> axes = new();
    public static Vector3 mousePosition;

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    public static bool anyKeyDown => held.Except(heldBefore).Any();
    /// <summary>
    /// An axis never set gives 0 here, unlike Unity, which throws for an axis not defined in the
    /// input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public class GameObject
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    internal bool kept;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// A message no script handles is silently dropped here, unlike Unity, whose default logs an
    /// error.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Call(methodName, value));
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    /// <summary>
    /// Any tag string works here, unlike Unity, which throws for a tag that is not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation;

    /// <summary>
    /// Ignores xAngle and yAngle, unlike Unity, which turns about all three axes.
    /// </summary>
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = new(rotation.angle + zAngle);
    // A direct child, found even while it is inactive.
    public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    // Calls this script's method by name, private ones too.
    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public record WaitForSeconds(float seconds);

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity, drag;

    // The default mode: the force acts for one physics step on mass 1.
    public void AddForce(Vector2 force) => velocity = new(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
}

public class Camera : Component
{
    public float orthographicSize = 5;
    public int pixelWidth = 800, pixelHeight = 600;

    public Vector3 ScreenToWorldPoint(Vector3 screen)
    {
        Vector3 eye = transform.position;
        return new(eye.x + (screen.x - pixelWidth / 2f) * 2 * orthographicSize / pixelHeight, eye.y + (screen.y - pixelHeight / 2f) * 2 * orthographicSize / pixelHeight, eye.z + screen.z);
    }
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class SpriteRenderer : Component
{
    public bool enabled = true;
}

public class Collider2D : Component
{
}

// The host's side: it starts the game, runs its frames and loads scenes.
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wakeAt)> waiting = new();
    // Each scene's builder, filled by the host.
    public static readonly Dictionary<string, Action> scenes = new();
    public static string loadedScene { get; private set; }
    internal static string pending;
    static float now;

    // Forgets every object, key and quit, then loads the first scene.
    public static void Start(string firstScene)
    {
        objects.Clear();
        Input.held.Clear();
        Input.heldBefore.Clear();
        Application.isQuitting = false;
        pending = firstScene;
        LoadPending();
    }

    public static void Frame()
    {
        foreach (MonoBehaviour script in Active<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            script.Call("Start");
        }
        Active<MonoBehaviour>().ForEach(script => script.Call("Update"));
        // Bodies are only damped; unlike Unity's physics, velocity never moves the transform and
        // no collisions happen.
        foreach (Rigidbody2D body in Active<Rigidbody2D>())
        {
            float damping = 1 + body.drag * Time.deltaTime;
            body.velocity = new(body.velocity.x / damping, body.velocity.y / damping);
        }
        var due = waiting.Where(w => w.wakeAt <= now).ToList();
        waiting.RemoveAll(due.Contains);
        due.ForEach(w => Resume(w.owner, w.routine));
        Input.heldBefore.Clear();
        Input.heldBefore.UnionWith(Input.held);
        now += Time.deltaTime;
        LoadPending();
    }

    static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // Destroys what is not kept, with its coroutines, then builds the scene.
    static void LoadPending()
    {
        if (pending == null) { return; }
        objects.RemoveAll(o => !o.kept);
        waiting.RemoveAll(w => !objects.Contains(w.owner.gameObject));
        loadedScene = pending;
        pending = null;
        scenes[loadedScene]();
    }
}
