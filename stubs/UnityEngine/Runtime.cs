// Stands in for the engine's runtime services: time, input, immediate-mode buttons, the application, saved settings, resources and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        // The frame's step times timeScale, and the scaled time since the start.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    // True for the one frame the host feeds them.
    public static class Input
    {
        internal static KeyCode? key;
        internal static bool pressed, lifted;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode code) => key == code;

        /// <summary>
        /// Only button 0 is reported in this stub, while Unity also tracks the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;

        public static bool GetMouseButtonUp(int button) => button == 0 && lifted;
    }

    public static class GUI
    {
        // True once, on the frame the host clicks this label (a line break in it counts as a space).
        public static bool Button(Rect position, string text)
        {
            if (Host.guiClick == null || text.Replace('\n', ' ') != Host.guiClick)
                return false;
            Host.guiClicked = true;
            return true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>
        /// Settable here and starting as a local network; in Unity this property is read-only and
        /// reports the device's real connection state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name) => Host.pendingLevel = name;

        public static void LoadLevel(int index) => LoadLevel(Host.sceneNames[index]);

        public static void Quit() => Host.quitRequested = true;

        /// <summary>
        /// Only logs the address in this stub; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    // Kept in a file in the working directory, read back on first use.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FileName))
                    return values;
                foreach (string[] part in File.ReadAllLines(FileName).Select(line => line.Split('\t')).Where(part => part.Length == 3))
                {
                    if (part[1] == "int")
                        values[part[0]] = int.Parse(part[2], CultureInfo.InvariantCulture);
                    else if (part[1] == "float")
                        values[part[0]] = float.Parse(part[2], CultureInfo.InvariantCulture);
                    else
                        values[part[0]] = part[2];
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace('\t', ' ').Replace('\n', ' ')));
        }

        internal static void Reload() => values = null;

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            File.Delete(FileName);
        }
    }

    // A shipped prefab (Resources/<path>.prefab beside the binaries: "tag", "layer" and "component Type field=value" lines) loads as a template;
    // anything else is a blank placeholder of the asked type, since the art and sound are not in the project.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        /// <summary>
        /// A path with no asset still yields an object here, where Unity's Resources.Load returns
        /// null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found))
                return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            Object result;
            if (type != typeof(GameObject))
                result = (Object)Activator.CreateInstance(type);
            else if (File.Exists(file))
                result = ReadPrefab(file, name);
            else
                result = new GameObject(name, true);
            result.name = name;
            return loaded[key] = result;
        }

        static GameObject ReadPrefab(string file, string name)
        {
            GameObject template = new GameObject(name, true);
            foreach (string[] words in File.ReadAllLines(file).Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 1))
            {
                if (words[0] == "tag")
                    template.tag = words[1];
                else if (words[0] == "layer")
                    template.layer = LayerMask.NameToLayer(words[1]);
                else if (words[0] == "component")
                {
                    Component c = template.AddComponent(Host.FindType(words[1]));
                    foreach (string[] pair in words.Skip(2).Select(w => w.Split('=')))
                    {
                        var field = c.GetType().GetField(pair[0]);
                        field.SetValue(c, Convert.ChangeType(pair[1], field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
            }
            return template;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, whereas Unity reports the size of the actual screen
        /// or window.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public class LocalUser
    {
        public string userName = "Player";
        public string id = "local";
        public bool underage;
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }

    // Fetches its address; error holds a failure.
    public class WWW
    {
        public string text;
        public string error;

        /// <summary>
        /// Blocks for up to ten seconds until the download ends, unlike Unity's WWW, which
        /// downloads in the background and is polled or yielded on until done.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
