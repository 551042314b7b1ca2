// Stand-in for the Unity engine, written from the calls of the scripts and of example/: objects,
// a frame loop, plain box physics, and sound that prints the clips it would play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    public static void Destroy(Object o) => Engine.dead.Add((GameObject)o);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform = new();
    public List<Component> parts = new();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform.gameObject = this;
        Engine.all.Add(this);
    }
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        parts.Add(c);
        return c;
    }
    public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : class => GetComponent<T>()
        ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(f => f != null);
    public void SendMessage(string method, object value = null) => parts.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Call(b, method, value));
    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
}

public class Transform : Component, IEnumerable
{
    public Quaternion rotation;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public List<Transform> children = new();
    Vector3 local;
    Transform up;

    public Vector3 position
    {
        get => up == null ? local : up.position + local;
        set => local = up == null ? value : value - up.position;
    }
    public Transform parent
    {
        get => up;
        set => (up = value).children.Add(this);
    }
    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
    public bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float deltaTime, timeScale = 1;
}

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
}

public class Collider2D : Component
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size;
}

public class Collision2D
{
    public GameObject gameObject;
}

public class Animator : Component
{
    Dictionary<string, bool> flags = new();
    public void SetBool(string name, bool value) => flags[name] = value;
    public bool GetBool(string name) => flags.GetValueOrDefault(name);
}

public class Sprite : Object { }
public class AudioClip : Object { }
public class Camera : Component { }

public class AnimationClip : Object
{
    public float length;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Canvas : Component
{
    public Camera worldCamera;
}

public static class AudioListener
{
    public static float volume = 1;
}

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip)
    {
        if (AudioListener.volume > 0)
            Console.WriteLine("sound: " + clip.name);
    }
}

public static class Engine
{
    public static List<GameObject> all = new(), dead = new();
    public static List<(MonoBehaviour owner, IEnumerator body, float until, int frame)> routines = new();
    public static Action[] scenes;
    public static int scene, load = -1;
    static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new(), overlaps = new();
    static float now;
    static int frame;

    public static List<GameObject> Live() => all.Where(g => g.activeInHierarchy).ToList();
    static List<T> Parts<T>() => Live().SelectMany(g => g.parts.OfType<T>()).ToList();

    public static void Call(object target, string method, object value = null)
    {
        var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
    }

    public static void Resume(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext())
            routines.Add((owner, body, now + ((body.Current as WaitForSeconds)?.seconds ?? 0), frame));
    }

    public static void Step(float dt)
    {
        Time.deltaTime = dt * Time.timeScale;
        now += Time.deltaTime;
        frame++;
        Wake();
        Physics(Time.deltaTime);
        foreach (var b in Parts<MonoBehaviour>())
            Call(b, "Update");
        foreach (var r in routines.ToList())
            if (!r.owner.gameObject.activeInHierarchy)
                routines.Remove(r);
            else if (r.frame < frame && r.until <= now + 1e-4f && routines.Remove(r))
                Resume(r.owner, r.body);
        foreach (var g in dead)
        {
            g.SetActive(false);
            all.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
        }
        dead.Clear();
        if (load < 0)
            return;
        all.Clear();
        routines.Clear();
        scene = load;
        load = -1;
        scenes[scene]();
        Wake();
    }

    static void Wake()
    {
        var fresh = Parts<MonoBehaviour>().Where(b => !b.started).ToList();
        foreach (var b in fresh)
        {
            b.started = true;
            Call(b, "Awake");
        }
        fresh.ForEach(b => Call(b, "Start"));
    }

    static Rigidbody2D BodyOf(Component c)
    {
        for (var t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                return body;
        return null;
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b, out float dx, out float dy)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        dx = (a.size.x + b.size.x) / 2 - Math.Abs(p.x - q.x);
        dy = (a.size.y + b.size.y) / 2 - Math.Abs(p.y - q.y);
        return dx > 0 && dy > 0;
    }

    static void Physics(float dt)
    {
        var boxes = Parts<BoxCollider2D>();
        var bodies = boxes.ToDictionary(b => b, BodyOf);
        var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        foreach (var rb in Parts<Rigidbody2D>())
        {
            var t = rb.transform;
            rb.velocity = new Vector2(rb.velocity.x * (1 - 5 * dt), rb.velocity.y - 9.81f * rb.gravityScale * dt);
            t.position += new Vector3(rb.velocity.x * dt, rb.velocity.y * dt);
            foreach (var a in boxes.Where(a => !a.isTrigger && bodies[a] == rb))
                foreach (var b in boxes.Where(b => !b.isTrigger && bodies[b] == null))
                {
                    if (!Overlap(a, b, out var dx, out var dy))
                        continue;
                    var d = a.transform.position - b.transform.position;
                    if (dx < dy)
                        (t.position, rb.velocity) = (t.position + new Vector3(d.x < 0 ? -dx : dx, 0), new Vector2(0, rb.velocity.y));
                    else
                        (t.position, rb.velocity) = (t.position + new Vector3(0, d.y < 0 ? -dy : dy), new Vector2(rb.velocity.x, 0));
                    if (touching.Add((a, b)) && !contacts.Contains((a, b)))
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                }
        }
        contacts = touching;
        var found = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        foreach (var a in boxes)
            foreach (var b in boxes)
                if ((a.isTrigger || b.isTrigger) && bodies[a] != bodies[b] && Overlap(a, b, out _, out _))
                    found.Add((a, b));
        foreach (var (a, b) in found.Except(overlaps))
            a.gameObject.SendMessage("OnTriggerEnter2D", b);
        foreach (var (a, b) in overlaps.Except(found))
            a.gameObject.SendMessage("OnTriggerExit2D", b);
        overlaps = found;
    }
}
