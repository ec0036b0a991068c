// A stand-in for the Unity engine, which these machines lack: it holds only what the game's scripts
// call, and the little of the engine's own work (the scene, its frame step, coroutines, input and
// animators) that lets them run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public class Object
{
    public string name { get; set; }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.gameObjects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SetActive(bool value) { activeSelf = value; }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Transform : Component
{
    public Vector3 position { get; set; }
    public Quaternion rotation { get; set; } = new Quaternion(N.Quaternion.Identity);
    public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public void Rotate(float x, float y, float z)
    {
        const float rad = MathF.PI / 180;
        rotation = new Quaternion(rotation.q * N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));
    }

    public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position, new Vector3(0, 1, 0)); }
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>
    /// Unity stops a behaviour's coroutines when its GameObject is deactivated; here a coroutine
    /// goes on regardless of the object, and StartCoroutine returns nothing.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Coroutine { routine = routine }); }
}

public abstract class Collider : Component
{
    public abstract Vector3 ClosestPoint(Vector3 position);
}

public class SphereCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f;

    public override Vector3 ClosestPoint(Vector3 position)
    {
        var middle = transform.position + center;
        var offset = position - middle;
        // The stub ignores the transform's rotation and scale; Unity scales the radius with the
        // object.
        return offset.v.Length() <= radius ? position : middle + offset.normalized * radius;
    }
}

public struct Vector3
{
    public float x, y, z;
    internal N.Vector3 v => new N.Vector3(x, y, z);

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

    public Vector3 normalized => v.Length() < 1e-5f ? new Vector3() : new Vector3(N.Vector3.Normalize(v));
    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.v, b.v);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.v);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.v * d);
}

public struct Quaternion
{
    internal N.Quaternion q;
    internal Quaternion(N.Quaternion q) { this.q = q; }

    public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.v, rotation.q));

    /// <summary>Turns +z exactly onto forward and +y as near to up as it can.</summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        var z = forward.normalized.v;
        var x = N.Vector3.Cross(upwards.v, z);
        if (x.Length() < 1e-6f)
        {
            x = N.Vector3.Cross(MathF.Abs(z.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY, z);
        }
        x = N.Vector3.Normalize(x);
        var y = N.Vector3.Cross(z, x);
        var basis = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
        return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(basis)));
    }
}

public struct Color
{
    public float r, g, b, a;
}

public class Material : Object
{
    public Color color;
}

public class Renderer : Component
{
    /// <summary>
    /// Unity's Renderer.material getter gives the renderer its own copy of a shared material, named
    /// with " (Instance)"; this stub returns the assigned object itself.
    /// </summary>
    public Material material { get; set; }
}

public class SpriteRenderer : Renderer { }

public class SkinnedMeshRenderer : Renderer { }

public class Animator : Component
{
    private readonly List<(string state, float time, string function)> events = new();
    private float stateTime;
    public string state { get; private set; }

    /// <summary>Plays the state from its start, or lets it go on when it is already playing.</summary>
    public void Play(string stateName)
    {
        if (stateName != state)
        {
            state = stateName;
            stateTime = 0;
        }
    }

    /// <summary>An animation event: the function called by name when the state's clip passes time.</summary>
    public void AddEvent(string stateName, float time, string function) { events.Add((stateName, time, function)); }

    internal void Advance(float deltaTime)
    {
        var before = stateTime;
        stateTime += deltaTime;
        foreach (var e in events.Where(e => e.state == state && before < e.time && e.time <= stateTime).ToList())
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                Engine.Call(behaviour, e.function);
            }
        }
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public static class Input
{
    private static readonly Dictionary<string, float> axes = new();
    internal static readonly HashSet<string> pressed = new();

    /// <summary>
    /// There is no smoothing here: Unity eases keyboard axes toward their value and throws for an
    /// axis name that isn't set up, where this stub gives 0.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

    /// <summary>Holds an axis at a value, as the player's keys would.</summary>
    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

    /// <summary>Presses a button for the next frame alone.</summary>
    public static void PressButton(string buttonName) { pressed.Add(buttonName); }
}

/// <summary>The engine's own part: the scene's GameObjects and the frame step that runs them.</summary>
public static class Engine
{
    internal class Coroutine
    {
        public IEnumerator routine;
        public int frame;
        public float due;
    }

    internal static readonly List<GameObject> gameObjects = new();
    private static readonly List<Coroutine> coroutines = new();
    private static int frame;

    /// <summary>Empties the scene, as loading a new one does.</summary>
    public static void Clear()
    {
        gameObjects.Clear();
        coroutines.Clear();
        Input.pressed.Clear();
        // Unity does not reset Time.time when a scene loads; this stub does.
        Time.time = 0;
    }

    public static void Step(float deltaTime)
    {
        frame++;
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        var behaviours = gameObjects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (var behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        behaviours.ForEach(b => Call(b, "Update"));
        foreach (var coroutine in coroutines.Where(c => c.frame < frame && c.due <= Time.time).ToList())
        {
            coroutines.Remove(coroutine);
            Resume(coroutine);
        }
        foreach (var animator in gameObjects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Animator>()))
        {
            animator.Advance(deltaTime);
        }
        Input.pressed.Clear();
    }

    internal static void Resume(Coroutine coroutine)
    {
        if (coroutine.routine.MoveNext())
        {
            coroutine.frame = frame;
            // Any yield other than WaitForSeconds waits one frame; Unity would wait for a yielded
            // coroutine or nested IEnumerator to finish.
            coroutine.due = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(coroutine);
        }
    }

    internal static void Call(MonoBehaviour behaviour, string method)
    {
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
    }
}
