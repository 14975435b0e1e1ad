// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Time, Input,
// Application, Debug, PlayerPrefs (kept in a JSON file whose path the host sets), scene loading,
// Resources, JsonUtility and SystemInfo, answering from the stand-in's runtime and the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static float deltaTime { get { return Engine.Step * scale; } }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }

        internal static void Reset()
        {
            scale = 1f;
            time = 0f;
            unscaledTime = 0f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        LeftControl = 306
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> wasDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Called at the start of each frame: a key pressed or let go since the last frame is "down"
        // or "up" for this frame.
        internal static void NextFrame()
        {
            pressed.Clear();
            pressed.UnionWith(down);
            pressed.ExceptWith(wasDown);
            released.Clear();
            released.UnionWith(wasDown);
            released.ExceptWith(down);
            wasDown.Clear();
            wasDown.UnionWith(down);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Unlike Unity, which opens the URL in the system browser, this stub only logs it.
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unlike Unity, which closes the player, this stub only logs the call and sets a flag
            // on the engine.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static int loadedLevel { get { return Engine.SceneIndex; } }

        public static void LoadLevel(int index)
        {
            Engine.LoadScene(index);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string path;
        static bool dirty;

        // The host names the file; what is in it is loaded, so a second launch sees the first's values.
        internal static void Open(string file)
        {
            path = file;
            dirty = false;
            store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        public static void Save()
        {
            if (dirty && path != null)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(store));
            }
            dirty = false;
        }

        internal static IEnumerable<KeyValuePair<string, string>> All()
        {
            SortedDictionary<string, string> all = new SortedDictionary<string, string>();
            foreach (var pair in store.ints)
            {
                all[pair.Key] = pair.Value.ToString();
            }
            foreach (var pair in store.strings)
            {
                all[pair.Key] = "\"" + pair.Value + "\"";
            }
            return all;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            store.strings.Remove(key);
            store.ints[key] = value;
            dirty = true;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            store.ints.Remove(key);
            store.strings[key] = value;
            dirty = true;
        }

        public static bool HasKey(string key)
        {
            return store.ints.ContainsKey(key) || store.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            dirty |= store.ints.Remove(key) | store.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
            dirty = true;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Assets under a Resources folder are shipped beside the program in Resources/.
        public static T Load<T>(string path) where T : Object
        {
            // Unlike Unity, which loads any asset type, this stub returns null for every type but
            // TextAsset. For a TextAsset it reads the first file in the folder whose name matches
            // the path with any extension.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (typeof(T) == typeof(TextAsset) && Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        // Sets the public fields of objectToOverwrite that the JSON names; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    // Unlike Unity, which also fills private fields marked SerializeField, this
                    // stub sets only public instance fields. A name with no such field is skipped.
                    FieldInfo field = objectToOverwrite.GetType().GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (field != null)
                    {
                        field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
                    }
                }
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Unlike Unity, which builds this ID from device identifiers, this stub hashes the
            // machine name alone.
            get { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(Engine.SceneBuildIndex(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
