// Stand-in for the Unity engine's application services: Debug, Input, Application, Screen,
// PlayerPrefs (saved to a file in persistentDataPath), JsonUtility, layers and sorting layers
// (named in ProjectSettings), Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>The project's layer and sorting-layer names, as its settings hold them.</summary>
    public static class ProjectSettings
    {
        public static readonly string[] Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "PlayerInteractionLYR",
        };
        public static readonly string[] SortingLayers =
        {
            "Default", "Vehicle", "GhostVehicle", "FriendVehicle0", "FriendVehicle1", "FriendVehicle2", "FriendVehicle3",
        };
    }

    public struct LayerMask
    {
        public int value;
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(ProjectSettings.Layers, name);
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class SortingLayer
    {
        public static int NameToID(string name) => Array.IndexOf(ProjectSettings.SortingLayers, name);
        public static string IDToName(int id) => id >= 0 && id < ProjectSettings.SortingLayers.Length ? ProjectSettings.SortingLayers[id] : null;
    }

    public static class Debug
    {
        public static readonly List<string> errors = new List<string>();
        /// <summary>The scripts' log lines; a device shows them nowhere the player sees.</summary>
        public static void Log(object message) { }
        /// <summary>
        /// Errors are only kept in the errors list and never printed, whereas Unity writes them to
        /// its log.
        /// </summary>
        public static void LogError(object message) => errors.Add(message?.ToString());
        public static void LogException(Exception e) { errors.Add(e.ToString()); Console.Error.WriteLine(e); }
    }

    /// <summary>
    /// Only four keys exist in this stub, against Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        /// <summary>
        /// No device is read: a key is down only for the one frame after EngineHost.PressKey.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isEditor = false;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        /// <summary>
        /// A fixed, writable field that stays NotReachable until code assigns it, where Unity's
        /// property is read-only and reflects the device's network.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static bool isQuitting { get; private set; }
        /// <summary>Sends OnApplicationQuit to every running script and saves the preferences.</summary>
        public static void Quit()
        {
            // Unlike in Unity, the process does not end, and the host can keep stepping frames
            // after Quit.
            isQuitting = true;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 and writable, where Unity reports the device's screen through
        /// read-only properties.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Shader
    {
        static readonly List<string> ids = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name)) ids.Add(name);
            return ids.IndexOf(name);
        }
    }

    public static class Resources
    {
        /// <summary>Art is not shipped: any path loads a blank placeholder material.</summary>
        public static Object Load(string path) => string.IsNullOrEmpty(path) ? null : new Material { name = path };
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Store
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    // Saved as three typed groups, so a float stays a float.
                    var saved = JsonNode.Parse(File.ReadAllText(FilePath));
                    foreach (var kv in saved["int"].AsObject()) store[kv.Key] = kv.Value.GetValue<int>();
                    foreach (var kv in saved["float"].AsObject()) store[kv.Key] = kv.Value.GetValue<float>();
                    foreach (var kv in saved["string"].AsObject()) store[kv.Key] = kv.Value.GetValue<string>();
                }
                return store;
            }
        }

        static T Get<T>(string key, T fallback) => Store.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Store[key] = value;
        public static void SetFloat(string key, float value) => Store[key] = value;
        public static void SetString(string key, string value) => Store[key] = value;
        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void DeleteKey(string key) => Store.Remove(key);
        public static void DeleteAll() { store = new Dictionary<string, object>(); if (File.Exists(FilePath)) File.Delete(FilePath); }
        public static void Save()
        {
            var o = new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
            foreach (var kv in Store)
                o[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = JsonValue.Create(kv.Value);
            File.WriteAllText(FilePath, o.ToJsonString());
        }
    }

    /// <summary>Public and [SerializeField] fields through System.Text.Json; engine objects are written as their instance id.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        static IEnumerable<FieldInfo> Fields(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => Engine.Serialized(f, false));

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return JsonValue.Create(o.GetInstanceID());
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case int i: return JsonValue.Create(i);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case long l: return JsonValue.Create(l);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case IList list:
                    var a = new JsonArray();
                    foreach (var x in list) a.Add(Write(x));
                    return a;
            }
            var obj = new JsonObject();
            foreach (var f in Fields(v.GetType())) obj[f.Name] = Write(f.GetValue(v));
            return obj;
        }

        static object Read(JsonNode n, Type t)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n.GetValue<string>();
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<int>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsArray)
            {
                var items = n.AsArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Read(items[i], t.GetElementType()), i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in n.AsArray()) list.Add(Read(x, t.GetGenericArguments()[0]));
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            var o = n.AsObject();
            foreach (var f in Fields(t))
                if (o.TryGetPropertyValue(f.Name, out var fv)) f.SetValue(obj, Read(fv, f.FieldType));
            return obj;
        }
    }
}
