// Stand-in for the Unity engine's static services: Time, Screen, Input (set by the host),
// PlayerPrefs (saved to a file the host names), Application, Debug, Physics2D, the orthographic
// Camera and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>Mouse button 0 only; down and up are true for the one frame they happen.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down;
        internal static bool up;

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { prefs[key] = value; }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void DeleteAll() { prefs.Clear(); }

        /// <summary>Writes one line a key: i or s, the key and the value, tab-separated.</summary>
        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
        }

        /// <summary>Clears the prefs and reads them from path, where Save will write; null keeps them in memory.</summary>
        internal static void Load(string path)
        {
            file = path;
            prefs.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                prefs[f[1]] = f[0] == "i" ? (object)int.Parse(f[2]) : f[2];
            }
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity;
    }

    /// <summary>Orthographic only: the view spans 2 * orthographicSize world units in height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, 0f);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
