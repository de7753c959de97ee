// Stand-in for Unity's player loop: lifecycle messages, coroutines, destroy, scene loads, cloning; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class StandIn
    {
        public static float FrameTime = 1f / 24f;
        public static bool QuitRequested;
        public static Action<string> SceneBuilder;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static string pendingScene, activeScene = "";

        public static void RunFrame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                foreach (var g in objects.ToArray())
                    if (Object.Alive(g) && g.transform.parent == null && !g.keep) DestroyNow(g);
                activeScene = s;
                try { SceneBuilder?.Invoke(s); } catch (Exception e) { Debug.LogException(e); }
            }
            for (bool any = true; any;)
            {
                any = false;
                foreach (var m in pendingStart.ToArray())
                {
                    if (!Object.Alive(m) || m.started) { pendingStart.Remove(m); continue; }
                    if (!m.isActiveAndEnabled) continue;
                    pendingStart.Remove(m);
                    m.started = any = true;
                    Send(m, "Start");
                }
            }
            Each("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (co.frame != Time.frameCount && Ready(co)) Step(co);
            }
            Each("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.due <= Time.time + 1e-4f) { doomed.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        static void Each(string msg)
        {
            foreach (var m in behaviours.ToArray())
                if (m.started && m.isActiveAndEnabled) Send(m, msg);
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (Object.Alive(g) && g.transform.parent == null) DestroyNow(g);
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); doomed.Clear();
            pendingScene = null; activeScene = ""; QuitRequested = false;
            Time.Clear();
            Input.Clear();
            Screen.Clear();
            PlayerPrefs.Forget();
        }

        // Messages
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static void Send(MonoBehaviour m, string msg)
        {
            var key = (m.GetType(), msg);
            if (!methods.TryGetValue(key, out var mi))
            {
                for (var t = key.Item1; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethod(msg, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = mi;
            }
            if (mi == null) return;
            try
            {
                if (mi.Invoke(m, null) is IEnumerator e) m.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void SendAll(string msg)
        {
            foreach (var m in behaviours.ToArray()) if (Object.Alive(m) && m.awoken) Send(m, msg);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m) || !Object.Alive(m) || !m.go.activeInHierarchy) return;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.isEnabled && !m.onEnabled && Object.Alive(m) && m.go.activeInHierarchy)
            {
                m.onEnabled = true;
                if (!m.started && !m.startQueued) { m.startQueued = true; pendingStart.Add(m); }
                Send(m, "OnEnable");
            }
        }
        static void Sleep(Component c)
        {
            if (c is MonoBehaviour m && m.onEnabled) { m.onEnabled = false; Send(m, "OnDisable"); }
        }
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Wake(c);
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.active && g.activeInHierarchy) Activate(t.gameObject);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                Sleep(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (var t in g.transform.children.ToArray()) if (t.gameObject.active) Deactivate(t.gameObject);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.go.activeInHierarchy) return;
            if (b.isEnabled) Wake(b); else Sleep(b);
        }

        // Destroy
        internal static void Destroy(Object o, float t)
        {
            if (Object.Alive(o)) doomed.Add((o, Time.time + t));
        }
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Kill(g);
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                Sleep(c);
                if (c is MonoBehaviour m) { StopCoroutines(m); if (m.awoken) Send(m, "OnDestroy"); }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    StopCoroutines(m);
                    if (m.awoken) Send(m, "OnDestroy");
                }
            foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (var c in g.comps) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{m.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = m };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)m) Finish(co);
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }
        static bool Ready(Coroutine co) => co.wait switch
        {
            WaitForSeconds _ => Time.time + 1e-4f >= co.until,
            CustomYieldInstruction c => !c.keepWaiting,
            Coroutine c => c.done,
            _ => true
        };
        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            co.wait = null;
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        foreach (var x in coroutines.ToArray()) if (x.wait == co) Step(x);
                        return;
                    }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                co.wait = y;
                return;
            }
        }

        // Serialization helpers
        static readonly HashSet<Type> stops = new HashSet<Type> { typeof(object), typeof(ValueType), typeof(Object), typeof(Component),
            typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var levels = new List<IEnumerable<FieldInfo>>();
            for (var t = type; t != null && !stops.Contains(t); t = t.BaseType)
                levels.Insert(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)));
            return fieldCache[type] = levels.SelectMany(x => x).ToArray();
        }
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
            || (IsList(t) && Serializable(t.GetGenericArguments()[0])) || SerClass(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static bool SerClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Serializer defaults: null strings, arrays, lists and [Serializable] class fields get values.
        internal static void Defaults(object o, HashSet<Type> path)
        {
            var type = o.GetType();
            path ??= new HashSet<Type>();
            if (!path.Add(type)) return;
            foreach (var f in SerFields(type))
            {
                var ft = f.FieldType;
                var v = f.GetValue(o);
                if (v != null) { if (SerClass(ft)) Defaults(v, path); continue; }
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (IsList(ft)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (SerClass(ft) && !path.Contains(ft)) { v = New(ft); f.SetValue(o, v); Defaults(v, path); }
            }
            path.Remove(type);
        }

        // Instantiate
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            // Objects that are neither GameObjects nor Components get a MemberwiseClone, so
            // reference fields such as lists stay shared with the original; Unity copies their
            // serialized data into the new object.
            if (src == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent == null || worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name, (Transform)Activator.CreateInstance(s.transform.GetType(), true)) { active = s.active };
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.CopyFrom(s.transform);
            foreach (var c in s.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d;
                if (n is Behaviour b) b.isEnabled = ((Behaviour)c).isEnabled;
                d.comps.Add(n);
                if (n is MonoBehaviour m) behaviours.Add(m);
                map[c] = n;
            }
            foreach (var ch in s.transform.children)
            {
                var dc = CloneTree(ch.gameObject, map).transform;
                dc.parentT = d.transform;
                d.transform.children.Add(dc);
            }
            return d;
        }
        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerFields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), map, depth));
        }
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Copy(x, map, depth + 1));
                return n;
            }
            if (!SerClass(t)) return v;
            var c = New(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
}
