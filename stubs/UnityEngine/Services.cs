// Stand-in for the Unity engine (not Unity's code): time, logging, saved values, scene loading, layers, attributes,
// animators and audio, as src/ calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    /// <summary>Saved values, kept in a key=value file across runs: PLAYERPREFS_FILE names it (default
    /// playerprefs.txt in the working folder).</summary>
    public static class PlayerPrefs {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) {
            int v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
            Save();
        }

        public static void DeleteAll() {
            values.Clear();
            Save();
        }

        static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }

        /// <summary>Host: every saved value, in key order.</summary>
        public static IEnumerable<KeyValuePair<string, int>> All() { return values.OrderBy(p => p.Key, StringComparer.Ordinal); }
    }

    public static class Application {
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class LayerMask {
        /// <summary>The project's layers: 8 is the monster layer.</summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Monster", "HumanBody" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute {
        public RangeAttribute(float min, float max) { }
    }

    public struct AnimatorStateInfo {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Parameters and the state played; the host's clips move between states.</summary>
    public class Animator : Behaviour {
        public float speed = 1f;
        [NonSerialized] string state = "idle";
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>Host: reads a bool parameter.</summary>
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class Sprite : Object {
        /// <summary>Host: a blank sprite.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object {
        /// <summary>Host: a blank clip that lasts length seconds.</summary>
        public AudioClip(string name, float length) {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    /// <summary>Plays nothing aloud: it keeps what is playing for as long as the clips last, in real time.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        [NonSerialized] float clipLeft, shotsLeft;

        public bool isPlaying { get { return clipLeft > 0f || shotsLeft > 0f; } }

        public void Play() {
            if (clip != null) clipLeft = loop ? float.PositiveInfinity : clip.length;
        }

        public void Stop() { clipLeft = shotsLeft = 0f; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
            if (clip != null) shotsLeft = Math.Max(shotsLeft, clip.length);
        }

        internal void Step(float dt) {
            clipLeft -= dt;
            shotsLeft -= dt;
        }
    }
}
