// Stand-in for Unity's player loop: the scene's objects, Awake/Start/FixedUpdate/Update, coroutines,
// deferred destruction, message calls by name, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int loadingAsset;
        internal static int holdAwake;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        public static int frameCount;

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (go.destroyed) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static void Awake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken || holdAwake > 0) return;
            b.awoken = true;
            Messages.Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (holdAwake > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Awake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        /// <summary>Awake for the whole scene, once objects made while Awake was held are in place.</summary>
        public static void ReleaseAwake()
        {
            if (--holdAwake > 0) return;
            foreach (var root in roots.ToArray()) AwakeTree(root);
        }

        public static void HoldAwake() { holdAwake++; }

        static List<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && !b.destroyed).ToList();
        }

        static void RunStarts()
        {
            foreach (var b in Live())
            {
                if (b.started || !b.awoken) continue;
                b.started = true;
                Messages.Call(b, "Start");
            }
        }

        static void Run(string message)
        {
            foreach (var b in Live())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Messages.Call(b, message);
        }

        /// <summary>One frame of Time.unscaledDeltaTime (0.02 s).</summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            RunStarts();
            if (Time.timeScale > 0)
            {
                // Exactly one FixedUpdate step runs per frame here; Unity runs as many as the
                // elapsed time needs, possibly none.
                Run("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            RunStarts();
            Run("Update");
            foreach (var co in coroutines.ToArray())
                if (!(co.wait is WaitForEndOfFrame) && co.frame < frameCount && Time.time >= co.until) Step(co);
            foreach (var co in coroutines.ToArray())
                if (co.wait is WaitForEndOfFrame) Step(co);
            Input.EndFrame();
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            frameCount++;
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Step(Coroutine co)
        {
            coroutines.Remove(co);
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) return;
            if (!co.routine.MoveNext()) return;
            co.wait = co.routine.Current;
            co.frame = Engine.frameCount;
            co.until = co.wait is WaitForSeconds ? Time.time + ((WaitForSeconds)co.wait).seconds : 0;
            coroutines.Add(co);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = obj as Component;
                // Destroying a Transform only marks it destroyed here; Unity refuses to do it and
                // logs an error.
                if (c == null || c is Transform) { obj.destroyed = true; return; }
                SendDestroy(c);
                c.owner.components.Remove(c);
                return;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (var c in go.components.ToArray()) SendDestroy(c);
            var parent = go.transform.mParent;
            if (parent != null) parent.children.Remove(go.transform); else roots.Remove(go);
            go.destroyed = true;
        }

        static void SendDestroy(Component c)
        {
            var b = c as MonoBehaviour;
            // Only OnDestroy is sent; Unity calls OnDisable first on an enabled behaviour.
            if (b != null && b.awoken) Messages.Call(b, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Destroys every scene object but those kept with DontDestroyOnLoad.</summary>
        internal static void ClearScene(bool all)
        {
            foreach (var root in roots.ToArray())
                if (all || !root.keep) DestroyNow(root);
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>Back to a new process: no objects, time 0, timeScale 1.</summary>
        public static void Reset()
        {
            ClearScene(true);
            pendingDestroy.Clear();
            coroutines.Clear();
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            frameCount = 0;
            Physics2D.Reset();
        }
    }

    /// <summary>Unity's messages: a method found by name on the class or its bases, private or public.</summary>
    static class Messages
    {
        static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (cache.TryGetValue((type, name), out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return cache[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object[] args = null)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            try
            {
                var result = m.Invoke(b, ps.Length == 0 ? null : args);
                if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy with what Unity serializes, inner references pointed at the copies.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            var comp = original as Component;
            var source = comp != null ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Engine.AwakeTree(copy);
            return comp != null ? map[comp] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            Engine.loadingAsset++;
            var go = new GameObject(src.name);
            Engine.loadingAsset--;
            go.isAsset = false;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform;
            t.mParent = parent;
            if (parent != null) parent.children.Add(t); else Engine.roots.Add(go);
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
                if (!child.destroyed) CopyTree(child.gameObject, t, map);
            return go;
        }

        static readonly Assembly stubs = typeof(Cloner).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (type.Assembly != stubs && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
            if (value is Array)
            {
                var a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            // Any other object is shared with the original; Unity gives the copy its own
            // serializable class instances and leaves unserializable fields at their defaults.
            return value;
        }
    }
}
