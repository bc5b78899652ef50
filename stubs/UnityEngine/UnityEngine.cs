// Stands in for the Unity engine, which these machines lack; this is not Unity. It holds what the
// game's scripts call, a frame loop and 2D contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
}

// Only the turn about z, in degrees.
public record struct Quaternion(float z)
{
    public static Quaternion Euler(float x, float y, float z) => new(z);
}

public record struct Color(float r, float g, float b, float a);
public record WaitForSeconds(float seconds);
public class Collision2D { public GameObject gameObject; }
public static class Mathf { public static float Abs(float f) => Math.Abs(f); }
public static class Time { public static float deltaTime; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Cursor { public static bool visible = true; }
public static class Input { public static Vector3 mousePosition; }

public static class Application
{
    public static bool hasQuit;
    public static void Quit() => hasQuit = true;
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => min <= max ? random.Next(min, max) : random.Next(max + 1, min + 1);
}

// A 1600 x 900 pixel screen showing 10 world units from bottom to top, centred on (0, 0), from z = -10.
public class Camera
{
    public static Camera main = new();
    public Vector3 ScreenToWorldPoint(Vector3 p) => new((p.x - 800) / 90, (p.y - 450) / 90, p.z - 10);
}

public class Object
{
    /// <summary>
    /// Only removes a component, and does so at once; a GameObject passed here is left in place,
    /// whereas Unity destroys both kinds after the current frame's updates.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component c) c.gameObject.components.Remove(c);
    }
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    public List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        if (c is Transform t) transform = t; else components.Add(c);
        return c;
    }

    /// <summary>
    /// Transform is kept out of components, so GetComponent&lt;Transform&gt; gives null here, while
    /// Unity returns the transform.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale = new(1, 1, 1);

    public Vector3 up
    {
        get => new(-MathF.Sin(rotation.z * MathF.PI / 180), MathF.Cos(rotation.z * MathF.PI / 180), 0);
        set => rotation.z = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI;
    }
}

public class RectTransform : Transform { }
public class SpriteRenderer : Component { public Color color; }
public class Rigidbody2D : Component { public void SetRotation(float angle) => transform.rotation.z = angle; }

// An axis-aligned box of the given size around its object's position.
public class Collider2D : Component
{
    public Vector2 size;
    public bool isTrigger;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    /// <summary>
    /// Empty here; in Unity it cancels pending Invoke calls on this behaviour.
    /// </summary>
    public void CancelInvoke() { }
}

public static class Engine
{
    public static List<GameObject> objects = new();
    public static double time;
    static List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    internal static int? sceneToLoad;

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, routine.Current is WaitForSeconds w ? time + w.seconds : time));
    }

    static bool Alive(Component c) => c.gameObject.components.Contains(c);

    static List<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

    static void Call(MonoBehaviour b, string message, params object[] args)
    {
        if (Alive(b))
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    static void Contact(Collider2D self, Collider2D other, string message)
    {
        foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            Call(b, message, message == "OnCollisionEnter2D" ? new Collision2D { gameObject = other.gameObject } : other);
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        time += seconds;
        var behaviours = Active<MonoBehaviour>();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }

        var colliders = Active<Collider2D>();
        for (int i = 0; i < colliders.Count; i++)
            foreach (var b in colliders.Skip(i + 1).Where(b => b.gameObject != colliders[i].gameObject))
            {
                var a = colliders[i];
                Vector3 p = a.transform.position, q = b.transform.position;
                bool overlap = Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
                bool trigger = a.isTrigger || b.isTrigger;
                // Any two colliders on different objects are tested, with no Rigidbody2D needed,
                // and a solid pair that separates sends nothing, whereas Unity needs a Rigidbody2D
                // on one side and sends OnCollisionExit2D.
                string message = overlap && touching.Add((a, b)) ? (trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D")
                    : !overlap && touching.Remove((a, b)) && trigger ? "OnTriggerExit2D" : null;
                if (message != null)
                {
                    Contact(a, b, message);
                    Contact(b, a, message);
                }
            }

        foreach (var b in behaviours)
            Call(b, "Update");

        foreach (var c in coroutines.ToList())
            if (c.due <= time + 1e-4 && Alive(c.owner))
            {
                coroutines.Remove(c);
                Step(c.owner, c.routine);
            }

        if (sceneToLoad is int index)
        {
            sceneToLoad = null;
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            SceneManager.active = SceneManager.scenes[index];
            SceneManager.active.fill();
        }
    }
}
