// A plain stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// and the example call. It keeps the objects, takes the input that the host feeds it and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum KeyCode { Escape, Space, G, O, D }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

// A turn about z alone, the only one this 2D game makes.
public struct Quaternion
{
    public float z, w;
    public Vector3 eulerAngles => new(0, 0, (MathF.Atan2(z, w) * 360 / MathF.PI + 360) % 360);
}

public static class Mathf
{
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
}

public static class Time
{
    public static float deltaTime => 0.02f;
    public static float time { get; internal set; }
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
    internal static readonly HashSet<KeyCode> held = new(), heldBefore = new();
    public static readonly Dictionary<string, float> axes = new();
    public static Vector3 mousePosition;

    public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    public static bool anyKeyDown => held.Any(key => !heldBefore.Contains(key));
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public class Object
{
    public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(target);
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Call(methodName, value));

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    float angle;
    public Transform parent;
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation => new Quaternion { z = MathF.Sin(angle * MathF.PI / 360), w = MathF.Cos(angle * MathF.PI / 360) };

    public void Rotate(float xAngle, float yAngle, float zAngle) => angle += zAngle;
    // A direct child, found even while it is inactive.
    public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    // Calls this script's method of that name, private ones too.
    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity, drag;

    // The default force mode: the force acts for one physics step on a body of mass 1.
    public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
}

public class Camera : Component
{
    public float orthographicSize = 5;
    public int pixelWidth = 800, pixelHeight = 600;

    public Vector3 ScreenToWorldPoint(Vector3 screen)
    {
        float units = 2 * orthographicSize / pixelHeight;
        Vector3 eye = transform.position;
        return new Vector3(eye.x + (screen.x - pixelWidth / 2f) * units, eye.y + (screen.y - pixelHeight / 2f) * units, eye.z + screen.z);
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

// The host's side of the engine: it starts the game and runs its frames.
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly HashSet<Object> kept = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wakeAt)> waiting = new();

    // Forgets every object, key and quit, then loads the first scene.
    public static void Start(string firstScene)
    {
        kept.Clear();
        Input.held.Clear();
        Application.isQuitting = false;
        SceneManager.LoadScene(firstScene);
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
        foreach (Rigidbody2D body in Active<Rigidbody2D>())
        {
            float damping = 1 / (1 + body.drag * Time.deltaTime);
            body.velocity = new Vector2(body.velocity.x * damping, body.velocity.y * damping);
        }
        var due = waiting.Where(w => w.wakeAt <= Time.time).ToList();
        waiting.RemoveAll(due.Contains);
        due.ForEach(w => Resume(w.owner, w.routine));
        Input.heldBefore.Clear();
        Input.heldBefore.UnionWith(Input.held);
        Time.time += Time.deltaTime;
        LoadPending();
    }

    static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // Destroys every object not kept, with its coroutines, then builds the scene's objects.
    static void LoadPending()
    {
        if (SceneManager.pending == null) { return; }
        objects.RemoveAll(o => !kept.Contains(o));
        waiting.RemoveAll(w => !objects.Contains(w.owner.gameObject));
        SceneManager.loadedScene = SceneManager.pending;
        SceneManager.pending = null;
        SceneManager.scenes[SceneManager.loadedScene]();
    }
}
