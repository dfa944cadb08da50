// Stand-in for the Unity engine: prefs, application paths, the log, the clipboard, JSON, resources and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>$PERSISTENT_DATA_PATH where set, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".robotgame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// This stub only logs the address, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Kept in the file prefs under persistentDataPath, a key TAB value line each.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "prefs");
        static Dictionary<string, string> Read()
        {
            var prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return prefs;
        }
        static void Write(Dictionary<string, string> prefs)
        {
            var lines = new List<string>();
            foreach (var p in prefs) lines.Add(p.Key + "\t" + p.Value);
            System.IO.File.WriteAllLines(File, lines);
        }
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static float GetFloat(string key) =>
            Read().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
        /// <summary>
        /// Each set rewrites the file at once in this stub, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            Write(prefs);
        }
        public static void DeleteAll() => Write(new Dictionary<string, string>());
    }

    /// <summary>Appends to Player.log under persistentDataPath.</summary>
    public static class Debug
    {
        static readonly object gate = new object();
        public static void Log(object message)
        {
            lock (gate) File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + "\n");
        }
        public static void LogException(Exception e) => Log(e.ToString());
        /// <summary>
        /// DrawRay is empty here, while Unity draws the line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0, bool depthTest = true) { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain field in this stub, while Unity reads and writes the system clipboard through
        /// it.
        /// </summary>
        public static string systemCopyBuffer = "";
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path);
    }

    /// <summary>Public fields only; Vector3 as x, y, z and Quaternion as x, y, z, w.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// prettyPrint is ignored in this stub, while Unity indents the output when it is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return sb.ToString();
        }
        static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string))
            {
                sb.Append('"');
                foreach (char c in (string)v ?? "")
                {
                    if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                    else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                }
                sb.Append('"');
            }
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray)
            {
                sb.Append('[');
                Array a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
                for (int i = 0; i < a.Length; i++)
                {
                    if (i > 0) sb.Append(',');
                    Write(sb, a.GetValue(i), t.GetElementType());
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, v == null ? null : f.GetValue(v), f.FieldType);
                }
                sb.Append('}');
            }
        }

        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)Read(doc.RootElement, typeof(T));
        }
        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, t.GetElementType()), i++);
                return a;
            }
            object o = Activator.CreateInstance(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (e.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(o, Read(value, f.FieldType));
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                Engine.Guard(() => handler(scene, LoadSceneMode.Single));
        }
        internal static void Clear() => sceneLoaded = null;
    }
}
