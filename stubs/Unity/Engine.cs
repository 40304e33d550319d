// Stand-in for the UnityEngine object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal volatile bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
            set { Component c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
        }

        internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static bool operator ==(Object x, Object y)
        {
            bool a = Dead(x), b = Dead(y);
            return a || b ? a && b : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, false, default, default); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, true, position, rotation);
        }

        public static void Destroy(Object obj) { Host.QueueDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g != null && g.tr.par == null) g.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly RectTransform tr;
        internal bool active = true, placeholder, asset, keep;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            objName = name;
            tr = new RectTransform { go = this };
            comps.Add(tr);
            if (!root) return;
            asset = Host.buildingAsset > 0;
            if (!asset) lock (Host.Sync) Host.roots.Add(tr);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.par == null || tr.par.go.activeInHierarchy); } }
        /// <summary>
        /// Any string is stored as the tag, unlike Unity, which throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Activated(this); else Host.StopInactive();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Host.AllObjects())
                if (g.tagName == tag && g.activeInHierarchy) return g;
            // A tag that is not defined gives null in this stub, whereas Unity throws for an
            // unknown tag.
            return null;
        }

        internal Component Find(Type t)
        {
            lock (Host.Sync)
                foreach (Component c in comps)
                    if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        internal bool CanAdd(Type t) { return placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract; }

        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            // On a placeholder object, a missing non-abstract component is added and returned,
            // unlike Unity, which returns null.
            return c == null && CanAdd(type) ? AddComponent(type) : c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Host.Subtree(this))
            {
                Component c = g.Find(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return CanAdd(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Host.Subtree(this))
                foreach (Component c in Host.Snapshot(g.comps))
                    if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Host.Add(this, componentType, 0); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tr; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        /// <summary>The first T on this object or up its parents; none is added.</summary>
        public T GetComponentInParent<T>()
        {
            // Parents are searched whether they are active or not, unlike Unity's
            // GetComponentInParent without includeInactive, which passes over inactive objects.
            for (Transform t = transform; t != null; t = t.par)
            {
                Component c = t.go.Find(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag, whereas Unity also calls OnEnable or OnDisable on
        /// a script of an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCo(this, routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCo(routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 position { get { return par == null ? lp : par.position + lp; } set { lp = par == null ? value : value - par.position; } }
        // Positions here carry no rotation or scale, so a world point is this one's local offset from it.
        public Vector3 InverseTransformPoint(Vector3 world) { return world - position; }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localEulerAngles { set { lr = Quaternion.Euler(value); } }
        public Transform parent { get { return par; } set { SetParent(value); } }
        public int childCount { get { lock (Host.Sync) return kids.Count; } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.par != null) t = t.par;
                return t;
            }
        }

        public Transform GetChild(int index) { lock (Host.Sync) return kids[index]; }
        public IEnumerator GetEnumerator() { return Host.Snapshot(kids).GetEnumerator(); }
        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            lock (Host.Sync)
            {
                for (Transform t = p; t != null; t = t.par)
                    if (t == this) return;
                Siblings().Remove(this);
                par = p;
                if (p != null) Host.SetAsset(go, p.go.asset);
                if (p != null || !go.asset) Siblings().Add(this);
            }
            if (worldPositionStays) position = world;
            if (go.activeInHierarchy) Host.Activated(go); else Host.StopInactive();
        }

        public void SetAsLastSibling()
        {
            lock (Host.Sync)
            {
                List<Transform> s = Siblings();
                if (s.Remove(this)) s.Add(this);
            }
        }

        List<Transform> Siblings() { return par != null ? par.kids : go.asset ? new List<Transform>() : Host.roots; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// The rect is always centred on the origin. Unity gives this only with a centred pivot,
        /// and this stub has no pivot or anchors.
        /// </summary>
        public Rect rect { get { Vector2 s = sizeDelta; return new Rect(-s.x / 2f, -s.y / 2f, s.x, s.y); } }
    }
}
