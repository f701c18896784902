// Stand-in for the Unity engine: Resources, asset bundles (zip files), WWW for files, PlayerPrefs
// and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load<GameObject>(path); }
        public static T Load<T>(string path) where T : Object
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(GameObject))
            {
                GameObject prefab;
                // A prefab with no file gives a blank placeholder here, unlike Unity, which
                // returns null for a missing path.
                if (!prefabs.TryGetValue(path, out prefab)) prefabs[path] = prefab = Prefab(path, name);
                return (T)(Object)prefab;
            }
            // Any other asset type comes back as a blank object, even when nothing exists at the
            // path.
            if (typeof(T) != typeof(TextAsset)) return EngineHost.Blank<T>(name);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only a .txt file is looked for, while Unity also takes other extensions such as
            // .bytes.
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
        }

        // A prefab the game ships as Resources/<path>.prefab (JSON: name, components with their bound
        // fields, children), or else a blank placeholder.
        static GameObject Prefab(string path, string name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return EngineHost.Blank<GameObject>(name);
            JsonElement root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            return new GameObject(root.GetProperty("name").GetString(), () => Build(root, null));
        }

        static GameObject Build(JsonElement node, Transform parent)
        {
            GameObject go = new GameObject(node.GetProperty("name").GetString());
            if (parent != null) go.transform.SetParent(parent, false);
            List<JsonElement> components = List(node, "components");
            List<Component> added = components.ConvertAll(c => go.AddComponent(AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(c.GetProperty("type").GetString())).First(t => t != null)));
            List(node, "children").ForEach(child => Build(child, go.transform));
            for (int i = 0; i < added.Count; i++)
            {
                JsonElement fields;
                if (!components[i].TryGetProperty("fields", out fields)) continue;
                foreach (JsonProperty field in fields.EnumerateObject())
                {
                    FieldInfo info = added[i].GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    GameObject target = go.transform.Find(field.Value.GetString()).gameObject;
                    info.SetValue(added[i], info.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(info.FieldType));
                }
            }
            return go;
        }

        static List<JsonElement> List(JsonElement node, string name)
        {
            JsonElement list;
            return node.TryGetProperty(name, out list) ? list.EnumerateArray().ToList() : new List<JsonElement>();
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            using (ZipArchive zip = ZipFile.OpenRead(path))
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name != string.Empty))
                    using (Stream stream = entry.Open())
                    using (MemoryStream memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        bundle.assets[Path.GetFileNameWithoutExtension(entry.Name)] = memory.ToArray();
                    }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            byte[] data;
            if (!assets.TryGetValue(name, out data)) return null;
            return typeof(T) == typeof(TextAsset) ? (T)(Object)new TextAsset(data) { name = name } : EngineHost.Blank<T>(name);
        }

        /// <summary>
        /// The argument is ignored: assets already loaded stay usable even when true is passed,
        /// while Unity then destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
            destroyed = true;
        }
    }

    public class WWW : IDisposable
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }

        /// <summary>
        /// The file is read at once in the constructor, so isDone is always true; Unity's WWW loads
        /// asynchronously.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            try { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { error = e.Message; }
        }
        public void Dispose() { }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // Settable here, unlike Unity's read-only property.
            set { dataPath = value; }
        }
        public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { EngineHost.quitRequested = true; }
        public static void OpenURL(string url)
        {
            EngineHost.openedURL = url;
            Debug.Log("OpenURL: " + url);
        }
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }

    public static class PlayerPrefs
    {
        static string loadedFile;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != loadedFile)
                {
                    loadedFile = file;
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            // Every set writes the file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Values[key] = value;
            File.WriteAllText(loadedFile, JsonSerializer.Serialize(values));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue("s:" + key, out value) ? value : defaultValue;
        }
        public static void SetString(string key, string value) { Set("s:" + key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values.TryGetValue("i:" + key, out value) ? int.Parse(value) : defaultValue;
        }
        public static void SetInt(string key, int value) { Set("i:" + key, value.ToString()); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }
}
