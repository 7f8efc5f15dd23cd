// Stand-in for the Unity engine, not Unity itself: only the members that the project's code calls,
// doing the real work (random numbers, cloning, Invoke's timing, frames that call Update), so that
// the game's scripts build and run on plain .NET.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z);

public record struct Color(float r, float g, float b);

public struct Quaternion { public static Quaternion identity; }

public class Material { public Color color; internal Renderer owner; }

public static class Random
{
    static readonly System.Random random = new();

    // As in Unity, the integer range leaves max out
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time { public static float time, deltaTime; }

public class Object
{
    public string name;

    // A new live object at position, with its own Transform and a copy of each of the original's other components
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = new GameObject(original.name);
        foreach(Component component in original.components.Skip(1))
            clone.Add((Component)component.MemberwiseClone());
        clone.transform.position = position;
        return clone;
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.scene.Concat<Object>(GameObject.scene.SelectMany(g => g.components)).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    public string tag;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Transform : Component { public Vector3 position; }

public class Renderer : Component
{
    public Material sharedMaterial;

    // As in Unity, the first read gives this renderer its own copy of its shared material
    public Material material
    {
        get
        {
            if(sharedMaterial.owner != this)
                sharedMaterial = new Material { color = sharedMaterial.color, owner = this };
            return sharedMaterial;
        }
    }
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, this, methodName));
}

// What Unity does itself and has no public name for: loading an empty scene and running frames
public static class Engine
{
    const float frameTime = 0.02f;
    static int frame;
    internal static readonly List<(float time, MonoBehaviour script, string method)> invokes = new();

    public static void Reset()
    {
        GameObject.scene.Clear();
        invokes.Clear();
        frame = 0;
        Time.time = 0;
    }

    // Advances engine time by seconds, in frames that run the Invokes due and then Update of the
    // scripts that were there before them (as in Unity, a script added in a frame updates from the next)
    public static void Run(float seconds)
    {
        Time.deltaTime = frameTime;
        for(int frames = (int)System.Math.Round(seconds / frameTime); frames > 0; frames--)
        {
            Time.time = ++frame * frameTime;
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach(var due in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                Call(due.script, due.method);
            }
            foreach(MonoBehaviour script in scripts)
                Call(script, "Update");
        }
    }

    static void Call(MonoBehaviour script, string method) => script.GetType()
        .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
}
