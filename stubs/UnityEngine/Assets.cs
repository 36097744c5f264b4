// Stand-in for Unity's assets and scenes: Resources and scene files in a plain text format (see README),
// SceneManager, PlayerPrefs kept in a file, and JsonUtility over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The Resources folder: next to the program.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, object> cache = new Dictionary<string, object>();

        static string File(string path) { return Path.Combine(root, path + ".txt"); }

        /// <summary>
        /// Without a type this asks for a GameObject, while Unity's Resources.Load returns whatever
        /// asset is at the path.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            object asset;
            if (cache.TryGetValue(path + "|" + type.Name, out asset)) return (Object)asset;
            Object result = null;
            if (System.IO.File.Exists(File(path)))
            {
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    Engine.loadingAsset++;
                    try { result = SceneText.Build(File(path)).First(); }
                    finally { Engine.loadingAsset--; }
                }
                else
                {
                    // Other types give a blank object named after the file, not the asset content
                    // that Unity would load.
                    result = SceneText.Placeholder(type, Path.GetFileName(path));
                }
            }
            cache[path + "|" + type.Name] = result;
            return result;
        }

        /// <summary>Each line of the file names one asset (a sprite atlas lists its sprites).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            object assets;
            if (!cache.TryGetValue(path + "|all|" + typeof(T).Name, out assets))
            {
                // Unity loads every asset under the path; here they are blank objects that carry
                // only the listed names.
                assets = System.IO.File.Exists(File(path))
                    ? System.IO.File.ReadAllLines(File(path)).Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => (T)SceneText.Placeholder(typeof(T), l)).ToArray()
                    : new T[0];
                cache[path + "|all|" + typeof(T).Name] = assets;
            }
            return (T[])assets;
        }
    }

    /// <summary>
    /// The text format of prefabs and scenes: one GameObject a line, two more spaces of indent make a
    /// child; then a bare word adds a component, member=value sets a member of the last component
    /// (before any, of the Transform), active=false deactivates. Values: numbers, true/false, enum
    /// members, comma lists, "text", @Path (an object of the same file), res:Path (a resource), null,
    /// and for a Sprite/AudioClip/Material/Texture member any other word names a blank placeholder.
    /// </summary>
    static class SceneText
    {
        static Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Object Placeholder(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        internal static List<GameObject> Build(string file)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var sets = new List<(object target, string member, string value, int line)>();
            var lines = System.IO.File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                var line = lines[n];
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                var tokens = Tokens(line.Trim());
                var go = new GameObject(Unquote(tokens[0]));
                if (depth == 0) roots.Add(go); else go.transform.SetParent(stack[depth - 1].transform, false);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                object target = go.transform;
                foreach (var token in tokens.Skip(1))
                {
                    int eq = token.IndexOf('=');
                    if (eq > 0) sets.Add((target, token.Substring(0, eq), token.Substring(eq + 1), n + 1));
                    else target = token == "Transform" ? go.transform : go.AddComponent(FindType(token, file, n + 1));
                }
            }
            foreach (var s in sets)
            {
                try { Set(s.target, s.member, s.value, roots); }
                catch (Exception e) { throw new FormatException(file + ":" + s.line + ": " + s.member + "=" + s.value + ": " + e.Message, e); }
            }
            return roots;
        }

        static List<string> Tokens(string line)
        {
            var tokens = new List<string>();
            var current = "";
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"') quoted = !quoted;
                if (c == ' ' && !quoted) { if (current.Length > 0) tokens.Add(current); current = ""; }
                else current += c;
            }
            if (current.Length > 0) tokens.Add(current);
            return tokens;
        }

        static string Unquote(string s) { return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s; }

        static Type FindType(string name, string file, int line)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            try { Assembly.Load("Game"); } catch (IOException) { }
            type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new FormatException(file + ":" + line + ": no component " + name);
            return types[name] = type;
        }

        static void Set(object target, string member, string value, List<GameObject> roots)
        {
            var transform = target as Transform ?? ((Component)target).transform;
            if (member == "active") { transform.gameObject.SetActive(bool.Parse(value)); return; }
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Value(f.FieldType, value, roots)); return; }
                var p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Value(p.PropertyType, value, roots)); return; }
            }
            if ((object)target != transform) { Set(transform, member, value, roots); return; }
            throw new FormatException("no member " + member);
        }

        static object Value(Type type, string raw, List<GameObject> roots)
        {
            if (type == typeof(string)) return Unquote(raw);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                var f = raw.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            }
            if (type == typeof(Quaternion)) return Quaternion.Euler((Vector3)Value(typeof(Vector3), raw, roots));
            if (type.IsEnum) return Enum.Parse(type, raw);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = raw.Length == 0 ? new string[0] : raw.Split(',');
                var array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Value(element, items[i], roots), i);
                if (type.IsArray) return array;
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in array) list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (raw == "null") return null;
                if (raw.StartsWith("@")) return Adapt(Find(roots, Unquote(raw.Substring(1))), type);
                if (raw.StartsWith("res:")) return Adapt(Resources.Load(raw.Substring(4)) as GameObject, type);
                return Placeholder(type, Unquote(raw));
            }
            return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }

        static GameObject Find(List<GameObject> roots, string path)
        {
            var found = roots.Select(r => Transform.FindPath(r.transform, path, true)).FirstOrDefault(t => t != null);
            if (found == null) throw new FormatException("no object " + path);
            return found.gameObject;
        }

        static Object Adapt(GameObject go, Type type)
        {
            if (go == null || type.IsAssignableFrom(typeof(GameObject))) return go;
            return go.GetComponent(type) ?? throw new FormatException(go.name + " has no " + type.Name);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the prefs are kept in: $PLAYERPREFS_FILE, else PlayerPrefs.json next to the program.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        /// <summary>
        /// Parses whatever string is stored, so a value set by SetString can throw here; Unity
        /// keeps types apart and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
        /// <summary>
        /// Only this call writes the file, while Unity also writes the prefs on quit.
        /// </summary>
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Prefs)); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written too and private [SerializeField] fields are not, which is
        /// the reverse of Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The host's part: which file a scene name loads, and what to do once its objects are made.</summary>
        public static Func<string, string> sceneFile = name => null;
        public static Action sceneBuilt;
        static string active = "";
        static string pending;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string name) { pending = name; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            LoadNow(name);
        }

        /// <summary>Replaces the scene's objects (those kept with DontDestroyOnLoad stay); Awake runs once all are made.</summary>
        public static void LoadNow(string name)
        {
            pending = null;
            Engine.ClearScene(false);
            active = name;
            Engine.HoldAwake();
            try
            {
                SceneText.Build(sceneFile(name));
                if (sceneBuilt != null) sceneBuilt();
            }
            finally { Engine.ReleaseAwake(); }
        }
    }
}
