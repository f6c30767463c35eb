// Stand-in for the Unity engine, not Unity itself: the members that src/, the example and the tests
// call, doing plain work so that the scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    /// <summary>
    /// A zero vector gives NaN here. Unity instead returns a zero vector for a vector too short to
    /// normalize.
    /// </summary>
    public Vector3 normalized => this * (1 / Distance(this, default));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

/// <summary>Only the forward direction: no roll.</summary>
public struct Quaternion { internal Vector3 forward; }

public class Object
{
    internal bool dead;
    public virtual string name { get; set; }
    static bool Alive(Object o) => (object)o != null && !o.dead;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    internal Object Clone() => (Object)MemberwiseClone();

    /// <summary>
    /// Destruction here happens at once. Unity delays it to the end of the frame, so a destroyed
    /// object disappears from Find within the same frame here.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is GameObject g && g)
        {
            g.Kill();
            g.transform.parent?.children.Remove(g.transform);
        }
        else if (o is Component c && c)
        {
            c.gameObject.comps.Remove(c);
            c.dead = true;
        }
    }

    /// <summary>
    /// Only the object and its components are copied. Unity also copies the children.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject g = original.gameObject.Copy();
        g.transform.position = position;
        g.transform.rotation = rotation;
        return (T)g.comps[original.gameObject.comps.IndexOf(original)];
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component =>
        GameObject.scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal List<Component> comps = new List<Component>();
    bool active = true;

    public GameObject()
    {
        AddComponent<Transform>();
        scene.Add(this);
    }

    public Transform transform => (Transform)comps[0];
    public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        comps.Add(c);
        return c;
    }

    internal void Kill()
    {
        dead = true;
        scene.Remove(this);
        foreach (Component c in comps) c.dead = true;
        foreach (Transform t in transform.children) t.gameObject.Kill();
    }

    /// <summary>Copies the object and its components, as a root; children are not copied.</summary>
    internal GameObject Copy()
    {
        GameObject g = new GameObject { name = name + "(Clone)", active = active };
        g.comps = comps.Select(c => (Component)c.Clone()).ToList();
        foreach (Component c in g.comps) c.gameObject = g;
        g.transform.parent = null;
        g.transform.children = new List<Transform>();
        return g;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

    public void SendMessage(string methodName, object value = null)
    {
        MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Only this component is tried, and a missing method is ignored. Unity sends to every
        // component on the GameObject and by default logs an error when none receives the message.
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
    }
}

/// <summary>Position and rotation are kept in world space: moving a parent leaves its children.</summary>
public class Transform : Component
{
    internal Transform parent;
    internal List<Transform> children = new List<Transform>();

    public Vector3 position { get; set; }
    public Quaternion rotation { get; set; } = new Quaternion { forward = new Vector3(0, 0, 1) };
    public Vector3 forward { get => rotation.forward; set => rotation = new Quaternion { forward = value.normalized }; }
    public Vector3 right => new Vector3(forward.z, 0, -forward.x).normalized;
    public Transform root => parent ? parent.root : this;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;

    public void SetParent(Transform p)
    {
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
    }
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour { }
public class Collider : Component { }
public class Renderer : Component { }
public class Rigidbody : Component { public Vector3 position => transform.position; }

public class Camera : Behaviour
{
    /// <summary>
    /// The first enabled camera is chosen. Unity instead picks the enabled camera tagged
    /// MainCamera.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

    /// <summary>Only z, the depth along forward, which is all that src/ reads.</summary>
    public Vector3 WorldToViewportPoint(Vector3 p) => new Vector3(0, 0, Vector3.Dot(p - transform.position, transform.forward));
}

public static class Physics
{
    /// <summary>
    /// Only each collider's transform position is checked against the radius. Unity tests the
    /// collider's shape against the sphere.
    /// </summary>
    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
}

public static class Random
{
    static readonly System.Random rnd = new System.Random();
    public static float value => (float)rnd.NextDouble();
    public static int Range(int minInclusive, int maxExclusive) => rnd.Next(minInclusive, maxExclusive);
}

/// <summary>
/// deltaTime here is a field the caller sets. In Unity it is read-only and set by the engine each
/// frame.
/// </summary>
public static class Time { public static float deltaTime, timeScale = 1; }
public static class Mathf { public static float Abs(float f) => Math.Abs(f); }
public static class RenderSettings { public static bool fog; }
public static class QualitySettings { public static float lodBias = 1; }
public enum SystemLanguage { English, Russian }
public class SerializeField : Attribute { }

public static class Application
{
    public static SystemLanguage systemLanguage =>
        CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

    /// <summary>There is no browser here: prints the address.</summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}
