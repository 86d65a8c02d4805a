// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/, the example
// and the tests call. There is no physics solver and no renderer: a velocity changes only when code
// sets it, and the host (the example or a test) sends the engine's calls with SendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        bool destroyed;

        /// <summary>False once destroyed, as in Unity.</summary>
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            // Unity defers destruction until after the current update loop; this stub marks the
            // object and drops a GameObject from the scene at once, so it tests false straight
            // away.
            if (o is GameObject g) GameObject.scene.Remove(g);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;

        public GameObject()
        {
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Calls the method of that name, private or not, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A name no component declares is skipped silently here, while Unity's default
            // SendMessage logs an error when nothing receives it.
            foreach (var component in components.ToList())
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(component, value == null ? null : new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        public Vector3 TransformDirection(Vector3 v) => Rotate(new Vector3(rotation.x, rotation.y, rotation.z), v);
        public Vector3 InverseTransformDirection(Vector3 v) => Rotate(new Vector3(-rotation.x, -rotation.y, -rotation.z), v);

        Vector3 Rotate(Vector3 q, Vector3 v)
        {
            Vector3 t = Cross(q, v) * 2;
            return v + t * rotation.w + Cross(q, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
    }

    public class WheelCollider : Component
    {
        public float motorTorque, brakeTorque, steerAngle;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity's isPlaying turns false when the clip ends; here it stays true until Stop, as
        /// there is no clip.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Active colliders are spheres of radius 1; the nearest one the ray enters within maxDistance
        /// is hit, and one holding the origin is missed.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction * (1 / direction.magnitude);
            foreach (var g in GameObject.scene.Where(g => g.activeSelf && g.GetComponent<Collider>() != null))
            {
                Vector3 to = g.transform.position - origin;
                float along = to.x * dir.x + to.y * dir.y + to.z * dir.z;
                float off = (to - dir * along).magnitude;
                if (off > 1) continue;
                float entry = along - (float)Math.Sqrt(1 - off * off);
                if (entry < 0 || entry > maxDistance) continue;
                maxDistance = entry;
                hitInfo.transform = g.transform;
            }
            return hitInfo.transform != null;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Stationary, Ended }

    /// <summary>Stands in for the device: a host sets the touches, axes and held buttons.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttons = new HashSet<string>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    }

    /// <summary>Save writes the values to PlayerPrefs.txt in the working folder, read back on first use.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 here, unlike Unity, where it is the real screen width.
        /// </summary>
        public static int width = 1280;
    }

    public static class Time
    {
        /// <summary>
        /// Only a value here: setting 0 does not halt FixedUpdate as in Unity, because the host
        /// sends every call.
        /// </summary>
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
