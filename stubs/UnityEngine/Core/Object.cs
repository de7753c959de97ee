// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v;
        public override string ToString() => $"{name} ({GetType().FullName})";
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive(this);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)StandIn.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)StandIn.Clone(original, parent, true, position, rotation);
        public static void Destroy(Object obj) => StandIn.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => StandIn.Destroy(obj, t);
        /// <summary>
        /// For a child object this stub walks up and marks the root, so the whole tree survives
        /// scene loads; Unity instead logs a warning that DontDestroyOnLoad only works for root
        /// GameObjects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            StandIn.objects.ToArray().Where(g => Alive(g) && g.activeInHierarchy)
                .SelectMany(g => typeof(T) == typeof(GameObject) ? new Object[] { g } : g.comps.ToArray())
                .OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, keep;
        string goName;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            goName = name;
            Init(components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform());
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Transform t) { goName = name; Init(t); }
        void Init(Transform t) { t.go = this; comps.Add(t); StandIn.objects.Add(this); }

        internal override string GetName() => goName;
        internal override void SetName(string v) => goName = v;
        public Transform transform => comps.Count > 0 ? (Transform)comps[0] : null;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (destroyed || active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) { if (value) StandIn.Activate(this); else StandIn.Deactivate(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var old = transform;
                if (old.GetType() == type || type == typeof(Transform)) return old;
                var t = (Transform)Activator.CreateInstance(type, true);
                t.go = this;
                t.TakeOver(old);
                comps[0] = t;
                old.destroyed = true;
                return t;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            StandIn.Defaults(c, null);
            comps.Add(c);
            if (c is MonoBehaviour m) StandIn.behaviours.Add(m);
            StandIn.Wake(c);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.comps.OfType<T>());
            foreach (var c in g.transform.children.ToArray()) Collect(c.gameObject, inactive, list);
        }
        /// <summary>
        /// Every ancestor is searched whatever its active state, whereas Unity's
        /// GetComponentInParent without includeInactive skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string GetName() => go?.name;
        internal override void SetName(string v) { if (go != null) go.name = v; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; StandIn.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => isEnabled && Alive(this) && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started, startQueued;
        public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartCoroutine(this, routine);
        public void StopAllCoroutines() => StandIn.StopCoroutines(this);
    }
}
