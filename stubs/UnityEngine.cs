// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts
// call, plus the host's part (Host) that loads a scene, wakes components and runs frames as the
// engine does. Nothing is drawn or played: the values are only held.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// This is true for any non-null reference, unlike Unity, where the conversion also gives
        /// false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool isActive = true;
        public string name;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public bool active => isActive;

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.isActive && g.name == name);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (isActive) Host.Wake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (isActive == value) return;
            isActive = value;
            // Deactivating calls nothing here, unlike Unity, which sends OnDisable; reactivating
            // skips Awake once a component has run it and calls OnEnable again.
            if (value) foreach (var component in components.ToList()) Host.Wake(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                // Disabling calls nothing, unlike Unity, which sends OnDisable.
                bool wake = value && !isEnabled && gameObject.active;
                isEnabled = value;
                if (wake) Host.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    /// <summary>
    /// The engine's own part: a new scene, Awake and OnEnable on activation, Start before the
    /// first Update, and the frames, with one key held down for a frame.
    /// </summary>
    public static class Host
    {
        internal static KeyCode? pressed;

        public static void LoadLevel(int index)
        {
            GameObject.live.Clear();
            Application.loadedLevel = index;
        }

        public static void PressKey(KeyCode key) => pressed = key;

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            var running = GameObject.live.Where(g => g.active).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in running.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in running.Where(b => b.enabled && b.gameObject.active)) Call(b, "Update");
            pressed = null;
        }

        internal static void Wake(Component component)
        {
            if (component is not Behaviour b) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Call(Component component, string method)
        {
            var m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { m?.Invoke(component, null); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }

    public class Transform : Component
    {
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }

        /// <summary>Degrees; turns about z, then x, then y, as the engine orders them.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public override string ToString() => $"({x:F4}, {y:F4}, {z:F4}, {w:F4})";
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume;
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag, and isPlaying is a writable field here, while in Unity it is
        /// read-only and reports actual playback.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Light : Behaviour
    {
        public float intensity;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Terrain : Behaviour
    {
        public float basemapDistance, treeDistance, detailObjectDistance;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit, antiAliasing;
    }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    /// <summary>Kept for the life of the process, across scenes.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>The device's figures, set by the host.</summary>
    public static class SystemInfo
    {
        public static int systemMemorySize, processorFrequency;
    }

    public static class Screen
    {
        public static int width, height;
    }

    /// <summary>Quit and OpenURL only record and print what was asked.</summary>
    public static class Application
    {
        public static int loadedLevel;
        public static bool quitAsked;
        public static string urlAsked;

        public static void Quit()
        {
            quitAsked = true;
            Console.WriteLine("Application.Quit asked");
        }

        public static void OpenURL(string url)
        {
            urlAsked = url;
            Console.WriteLine("Application.OpenURL asked: " + url);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.pressed == key;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component, unlike Unity, which
        /// adds it.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Writing value, isOn or a dropdown's value fires no onValueChanged and is not clamped, unlike
    /// Unity UI, so scripts see a change only when their own code next reads the field.
    /// </summary>
    public class Slider : Behaviour { public float value; }

    public class Toggle : Behaviour { public bool isOn; }

    public class Text : Behaviour { public string text; }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public int value;
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
    }
}
