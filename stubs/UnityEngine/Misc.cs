// Stand-in for Unity's assets, rendering, sound, logging, application, saved settings and resources:
// sprites and clips are named blank placeholders, sounds and URLs are printed, nothing is drawn or opened.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { Engine.Log("sound: " + (clip == null ? "none" : clip.name)); }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Log("sound: " + clip.name); }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Engine.Log("animation: " + name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("log: " + message); }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void OpenURL(string url) { Engine.Log("open url: " + url); }
        /// <summary>
        /// Only sets Engine.quit and logs; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Engine.quit = true; Engine.Log("quit"); }
    }

    /// <summary>Saved settings, written to a file on each change; Open(null) starts empty, kept in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int v) ? v : defaultValue; }

        /// <summary>
        /// Writes the file on every SetInt; Unity's PlayerPrefs writes to disk on Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file == null) return;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.* beside the built program.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            // Every type but TextAsset gives null here; Unity's Resources.Load also loads sprites,
            // clips and other assets.
            if (found.Length == 0 || systemTypeInstance != typeof(TextAsset)) return null;
            return new TextAsset(File.ReadAllText(found[0]));
        }
    }
}
