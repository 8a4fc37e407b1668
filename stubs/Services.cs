// A plain stand-in for the Unity engine, not Unity: logging, gizmos, saved settings, sound, camera,
// materials, input, time and the application. Sound and drawing are printed lines.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message, Object context = null) => Console.WriteLine($"Error: {message}");
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) => Console.WriteLine($"[gizmo] sphere at {center}, radius {radius}, {color}");
        public static void DrawCube(Vector3 center, Vector3 size) => Console.WriteLine($"[gizmo] cube at {center}, size {size}, {color}");
    }

    // Kept in memory for as long as the program runs
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static float GetFloat(string key) => prefs.TryGetValue(key, out object value) && value is float f ? f : 0f;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out object value) && value is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            // isPlaying never returns to false here, whereas in Unity it turns false once the clip
            // has finished.
            Console.WriteLine(FormattableString.Invariant($"[sound] {clip.name} at volume {volume:0.00}"));
        }
    }

    // A perspective camera through its position and forward, y up
    public sealed class Camera : Component
    {
        /// <summary>
        /// Field of view and aspect are fixed here; in Unity both are camera settings, and the
        /// aspect follows the screen by default.
        /// </summary>
        const float fieldOfView = 60f, aspect = 16f / 9f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 forward = Vector3.Normalize(transform.forward);
            Vector3 right = Vector3.Normalize(new Vector3(forward.z, 0f, -forward.x));
            Vector3 up = new Vector3(forward.y * right.z - forward.z * right.y, forward.z * right.x - forward.x * right.z, forward.x * right.y - forward.y * right.x);
            Vector3 offset = position - transform.position;
            float depth = Vector3.Dot(offset, forward);
            float halfHeight = depth * MathF.Tan(fieldOfView * MathF.PI / 360f);
            return new Vector3(0.5f + Vector3.Dot(offset, right) / (2f * halfHeight * aspect), 0.5f + Vector3.Dot(offset, up) / (2f * halfHeight), depth);
        }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material() { }

        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public sealed class MeshRenderer : Component
    {
        List<Material> materials = new List<Material> { new Material() };

        public Material material => materials[0];
        public void SetMaterials(List<Material> materials) => this.materials = new List<Material>(materials);
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        // Only in the frame that the key went down
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == Engine.keyDown;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only the quitting event is raised and the process keeps running, whereas Unity's player
        /// exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}
