// Stand-in for the Unity engine, not the engine: a plain in-process host with only the members that
// the game's scripts call, enough for them to run. It sends the script messages, runs coroutines and
// clones objects; Engine is the host's side (the scene a real engine would load), for the example and
// the tests. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    /// <summary>Clones the original's GameObject with its children and components.</summary>
    public static T Instantiate<T>(T original) where T : Object
    {
        // A null original throws NullReferenceException here, unlike Unity, which throws
        // ArgumentException for a null object to instantiate.
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        var map = new Dictionary<Object, Object>();
        GameObject copy = Engine.Copy(source, map);
        foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
        {
            Engine.Remap(component, map);
        }
        copy.SetActive(source.activeSelf);
        return (T)map[original];
    }

    /// <summary>The components of type T on active objects.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

    internal Object Copy() => (Object)MemberwiseClone();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
        Engine.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        Engine.Activate(component, activeInHierarchy);
        return component;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    internal bool awake, live, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    /// <summary>Runs the routine to its first yield now, the rest on later frames.</summary>
    public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
}

public class Transform : Component
{
    Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get => _parent;
        set
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
            Engine.Refresh(gameObject);
        }
    }
}

/// <summary>The host's side: what a scene and the engine's frame loop would do.</summary>
public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<Routine> routines = new List<Routine>();
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// An inactive GameObject with a T whose null serialized fields of engine types get fresh child
    /// objects named after the field (a Sprite field a blank placeholder). Fields of the game's own
    /// types and arrays are the host's to set before SetActive(true).
    /// </summary>
    public static T Create<T>(string name) where T : Component
    {
        var go = new GameObject(name) { active = false };
        T component = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(Fields))
        {
            if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(component) == null
                && field.FieldType.Assembly == typeof(Engine).Assembly && typeof(Object).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, Part(go, field));
            }
        }
        return component;
    }

    static Object Part(GameObject parent, FieldInfo field)
    {
        if (field.FieldType == typeof(Sprite))
        {
            return new Sprite { name = field.Name };
        }
        var child = new GameObject(field.Name);
        child.transform.parent = parent.transform;
        if (field.FieldType == typeof(GameObject))
        {
            return child;
        }
        return field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType);
    }

    /// <summary>Sets a field, serialized or not, as a scene would.</summary>
    public static void Set(Object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

    /// <summary>One frame: Start before the first Update, Update on every active script, then coroutines.</summary>
    public static void Step(float seconds)
    {
        Time.deltaTime = seconds;
        List<Routine> waiting = routines.ToList();
        foreach (Component component in objects.ToList().SelectMany(g => g.components.ToList()))
        {
            if (component.live && !component.started)
            {
                component.started = true;
                Send(component, "Start");
            }
            if (component.live)
            {
                Send(component, "Update");
            }
        }
        foreach (Routine routine in waiting)
        {
            if (routines.Contains(routine) && (routine.wait -= seconds) <= 0 && !routine.Next())
            {
                routines.Remove(routine);
            }
        }
    }

    /// <summary>Brings every component under go in line with whether it is now active in the hierarchy.</summary>
    internal static void Refresh(GameObject go)
    {
        var tree = new List<GameObject> { go };
        for (int i = 0; i < tree.Count; i++)
        {
            tree.AddRange(tree[i].transform.children.Select(t => t.gameObject));
            foreach (Component component in tree[i].components.ToList())
            {
                Activate(component, tree[i].activeInHierarchy);
            }
        }
    }

    internal static void Activate(Component component, bool on)
    {
        if (component.live == on)
        {
            return;
        }
        component.live = on;
        if (on && !component.awake)
        {
            component.awake = true;
            Send(component, "Awake");
        }
        Send(component, on ? "OnEnable" : "OnDisable");
        if (!on)
        {
            routines.RemoveAll(r => r.owner == component);
        }
    }

    static void Send(Component component, string message) =>
        component.GetType().GetMethod(message, Fields, null, Type.EmptyTypes, null)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);

    internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
    {
        var routine = new Routine { owner = owner, body = body };
        if (routine.Next())
        {
            routines.Add(routine);
        }
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float wait;

        public bool Next()
        {
            if (!body.MoveNext())
            {
                return false;
            }
            wait = body.Current is WaitForSeconds delay ? delay.seconds : 0;
            return true;
        }
    }

    internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        // The clone keeps the source's name, unlike Unity, which appends "(Clone)" to the name of
        // the instantiated root.
        var go = new GameObject(source.name) { active = false };
        map[source] = go;
        map[source.transform] = go.transform;
        go.transform.localScale = source.transform.localScale;
        foreach (Component component in source.components.Where(c => !(c is Transform)))
        {
            var clone = (Component)component.Copy();
            clone.gameObject = go;
            clone.awake = clone.live = clone.started = false;
            go.components.Add(clone);
            map[component] = clone;
        }
        foreach (Transform child in source.transform.children)
        {
            GameObject childCopy = Copy(child.gameObject, map);
            childCopy.transform.parent = go.transform;
            childCopy.active = child.gameObject.active;
        }
        return go;
    }

    /// <summary>Points the clone's fields into the clone's own tree; an event is not shared.</summary>
    internal static void Remap(Component component, Dictionary<Object, Object> map)
    {
        for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                object value = field.GetValue(component);
                if (value is UnityEvent)
                {
                    field.SetValue(component, new UnityEvent());
                }
                else if (value is Object[] array)
                {
                    var copy = (Object[])array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy[i] = Mapped(copy[i], map);
                    }
                    field.SetValue(component, copy);
                }
                else if (value is Object item)
                {
                    field.SetValue(component, Mapped(item, map));
                }
            }
        }
    }

    static Object Mapped(Object item, Dictionary<Object, Object> map) =>
        item != null && map.TryGetValue(item, out Object clone) ? clone : item;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>max is left out.</summary>
    public static int Range(int min, int max) => random.Next(min, max);

    /// <summary>max is included.</summary>
    public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
}

public static class Mathf
{
    public static float Abs(float value) => Math.Abs(value);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public static Color white => new Color(1, 1, 1);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        (this.x, this.y) = (x, y);
    }
}

public struct Vector3
{
    public float x, y, z;
    public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 };
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Vector2 size;
}

/// <summary>
/// Camera.main in this stub returns a camera on any active object, tagged or not, unlike Unity,
/// which returns the first enabled camera tagged MainCamera.
/// </summary>
public class Camera : Component
{
    /// <summary>The scene's camera, null when there is none.</summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
}

public class Canvas : Component
{
    public Camera worldCamera;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

/// <summary>Kept in memory for the run.</summary>
public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in this dictionary and are gone when the process ends, unlike Unity, which
    /// writes PlayerPrefs to persistent storage.
    /// </summary>
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
}

public class TextAsset : Object
{
    public TextAsset(string text) => this.text = text;
    public string text { get; }
}

public static class Resources
{
    /// <summary>Reads Resources/path.* beside the program.</summary>
    public static T Load<T>(string path) where T : Object
    {
        // Only TextAsset is produced: any other T gives null even when a file matches, and a
        // missing Resources folder throws DirectoryNotFoundException, unlike Unity, which loads
        // other asset types and gives null when nothing is found.
        string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
        return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
    }
}

public static class JsonUtility
{
    /// <summary>
    /// System.Text.Json with IncludeFields handles public fields and public properties but not
    /// private [SerializeField] fields, unlike Unity's JsonUtility, which handles public and
    /// [SerializeField] fields and no properties.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
}
