// Engine stand-in (plain): Application paths, PlayerPrefs (a JSON file), JsonUtility (Newtonsoft.Json), Debug, WWW (local files), Resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        // The Assets folder beside the running program.
        public static string dataPath => AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/') + "/Assets";
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        // PERSISTENT_DATA_PATH when set, else a folder under the user's local data.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelveVia", "BallGame");
                return p.Replace('\\', '/').TrimEnd('/');
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host; Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only prints the URL to standard output, while Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    // Written through to persistentDataPath/PlayerPrefs.json; read on first use after the path changes or EngineHost.Reset.
    public static class PlayerPrefs
    {
        static JObject s_Data;
        static string s_Path;

        internal static void Drop() => s_Data = null;
        static JObject Data
        {
            get
            {
                string p = Application.persistentDataPath + "/PlayerPrefs.json";
                if (s_Data != null && s_Path == p) return s_Data;
                s_Path = p;
                try { s_Data = File.Exists(p) ? JObject.Parse(File.ReadAllText(p)) : new JObject(); }
                catch (JsonException) { s_Data = new JObject(); }
                return s_Data;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, JToken value) { Data[key] = value; Save(); }
        static JToken Get(string key, JTokenType type) => Data[key] is JToken t && t.Type == type ? t : null;

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String) is JToken t ? (string)t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer) is JToken t ? (int)t : defaultValue;
        public static bool HasKey(string key) => Data[key] != null;
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void DeleteAll() { Data.RemoveAll(); Save(); }
        public static void Save()
        {
            string text = Data.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, text);
        }
    }

    // JSON of the serialized fields only (public or [SerializeField], not static, not [NonSerialized]; no properties).
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !list.Exists(m => m.Name == f.Name)) list.Add(f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new Fields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, s_Settings);
    }

    // Every line goes to standard output as it is.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    // Reads a local file (a path or a file:// URL) at once.
    public class WWW
    {
        readonly byte[] m_Bytes = new byte[0];
        public WWW(string url)
        {
            // Reads the file synchronously in the constructor and cannot fetch network URLs,
            // unlike Unity's WWW, which downloads in the background.
            try { m_Bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { error = e.Message; }
        }
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public string error { get; }
        public bool isDone => true;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    // Assets that the host registered with EngineHost.RegisterResource.
    public static class Resources
    {
        public static Object Load(string path) => Engine.Assets.TryGetValue(path, out Object o) && o != null ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Unloads nothing and returns an operation that is already done, while Unity frees
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys every root not kept by DontDestroyOnLoad, then builds the registered scene: at the end of the frame (at once between frames).
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
