// Stand-in for the Unity player loop: frames, life cycle, coroutines, destroys, scenes, prefabs, cloning and test access.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly object Sync = new object();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static int frame;
        [ThreadStatic] internal static int buildingAsset;
        [ThreadStatic] static List<MonoBehaviour> deferredAwake, filling;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> messages = new ConcurrentDictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool quitDone;
        const int MaxDepth = 8;

        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> PlayedClips { get; } = new List<string>();
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>What Application.internetReachability gives, when a test sets it; null gives the machine's own state.</summary>
        public static NetworkReachability? Reachability { get; set; }
        /// <summary>The file PlayerPrefs are kept in; null keeps them in memory (the tests).</summary>
        public static string PlayerPrefsFile { get; set; }

        public static void RegisterScene(string name, Action build) { lock (Sync) scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { lock (Sync) prefabs[path] = build; }

        public static void Frame()
        {
            frame++;
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Snapshot(pendingStart))
                {
                    if (mb.destroyed) { lock (Sync) pendingStart.Remove(mb); continue; }
                    if (!Runs(mb)) continue;
                    lock (Sync) pendingStart.Remove(mb);
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCo(mb, routine);
                }
                if (!any) break;
            }
            // Each runs once per frame here, FixedUpdate after Update, where Unity runs
            // FixedUpdate on its own fixed timestep before Update, zero or more times a frame;
            // LateUpdate is never sent.
            foreach (string message in new[] { "Update", "FixedUpdate" })
                foreach (MonoBehaviour mb in Snapshot(behaviours))
                    if (mb.started && Runs(mb)) Call(mb, message);
            foreach (Coroutine co in Snapshot(coroutines))
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) StopCo(co);
                else if (co.stepped != frame && Ready(co.wait, co.until)) Step(co);
            }
            foreach (KeyValuePair<Object, float> d in Snapshot(destroys))
            {
                if (d.Value > Time.time + 1e-4f) continue;
                lock (Sync) destroys.Remove(d);
                DestroyNow(d.Key);
            }
            string scene;
            AsyncOperation op;
            lock (Sync)
            {
                scene = pendingScene;
                op = pendingOp;
                if (scene == null || (op != null && !op.allowSceneActivation)) return;
                pendingScene = null;
                pendingOp = null;
            }
            LoadNow(scene);
            if (op != null) op.isDone = true;
        }

        public static void Reset()
        {
            lock (Sync)
            {
                foreach (Transform t in roots.ToArray()) DestroyNow(t.go);
                foreach (Object o in assets.Values) DestroyNow(o);
                roots.Clear();
                assets.Clear();
                behaviours.Clear();
                pendingStart.Clear();
                coroutines.Clear();
                destroys.Clear();
                pendingScene = null;
                pendingOp = null;
                frame = 0;
                ActiveScene = "";
                QuitRequested = false;
                quitDone = false;
                Reachability = null;
            }
            Time.timeScale = 1f;
            UnityMainThreadDispatcher.ClearQueue();
            PlayerPrefs.Clear();
            lock (OpenedUrls) OpenedUrls.Clear();
            lock (PlayedClips) PlayedClips.Clear();
            lock (Errors) Errors.Clear();
            EventSystem.current.SetSelectedGameObject(null);
        }

        public static void Quit()
        {
            if (quitDone) return;
            quitDone = true;
            foreach (MonoBehaviour mb in Snapshot(behaviours))
                if (!mb.destroyed && !mb.go.asset) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save(); // as Unity writes them when the application quits
        }

        public static List<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            lock (Sync)
                foreach (Transform t in roots) Collect(t, all);
            return all;
        }

        public static GameObject FindActive(string name)
        {
            foreach (GameObject g in AllObjects())
                if (g.objName == name && g.activeInHierarchy) return g;
            return null;
        }

        public static List<string> ScreenTexts()
        {
            List<string> texts = new List<string>();
            foreach (GameObject g in AllObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in Snapshot(g.comps))
                        if (c is Text text && text.enabled) texts.Add(text.text);
            return texts;
        }

        public static void Click(GameObject go)
        {
            EventSystem.current.SetSelectedGameObject(go);
            try
            {
                Button b = go.Find(typeof(Button)) as Button;
                Toggle t = go.Find(typeof(Toggle)) as Toggle;
                if (b != null && b.interactable && b.enabled) b.onClick.Invoke();
                else if (t != null && t.interactable && t.enabled) t.isOn = !t.isOn;
            }
            catch (Exception e) { Report(e); }
            // OnMouseDown goes to every running behaviour on the clicked object with no collider
            // check, which Unity needs before it sends that message.
            foreach (Component c in Snapshot(go.comps))
                if (c is MonoBehaviour mb && Runs(mb)) Call(mb, "OnMouseDown");
        }

        internal static T[] Snapshot<T>(List<T> list) { lock (Sync) return list.ToArray(); }

        internal static List<GameObject> Subtree(GameObject g)
        {
            List<GameObject> all = new List<GameObject>();
            lock (Sync) Collect(g.tr, all);
            return all;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.go);
            foreach (Transform k in t.kids) Collect(k, all);
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
            lock (Errors) Errors.Add(e);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.awoken && !mb.destroyed && mb.enabled && !mb.go.asset && mb.go.activeInHierarchy;
        }

        static MethodInfo Message(Type type, string name)
        {
            return messages.GetOrAdd((type, name), k =>
            {
                for (Type t = k.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(k.Item2, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, Type.EmptyTypes, null);
                    if (m != null) return m;
                }
                return null;
            });
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static Component Add(GameObject go, Type type, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.tr;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            MonoBehaviour mb = c as MonoBehaviour;
            lock (Sync)
            {
                go.comps.Add(c);
                if (mb != null) behaviours.Add(mb);
            }
            if (mb != null)
            {
                if (depth < MaxDepth) FillFields(mb, depth);
                if (deferredAwake != null) deferredAwake.Add(mb); else Awake(mb);
            }
            return c;
        }

        static void Awake(MonoBehaviour mb)
        {
            lock (Sync)
            {
                if (mb.awoken || mb.destroyed || mb.go.asset || !mb.go.activeInHierarchy) return;
                mb.awoken = true;
                pendingStart.Add(mb);
            }
            Call(mb, "Awake");
        }

        internal static void Activated(GameObject g)
        {
            if (!g.activeInHierarchy || g.asset) return;
            foreach (GameObject o in Subtree(g))
                foreach (Component c in Snapshot(o.comps))
                    if (c is MonoBehaviour mb && !mb.awoken) Awake(mb);
        }

        internal static void SetAsset(GameObject g, bool asset)
        {
            foreach (GameObject o in Subtree(g)) o.asset = asset;
        }

        internal static GameObject NewAsset(string name)
        {
            return new GameObject(name, false) { asset = true };
        }

        internal static GameObject LoadPrefab(string path)
        {
            Func<GameObject> build;
            lock (Sync)
            {
                if (assets.TryGetValue("prefab:" + path, out Object o)) return (GameObject)o;
                prefabs.TryGetValue(path, out build);
            }
            GameObject g = null;
            if (build != null)
            {
                buildingAsset++;
                try { g = build(); }
                catch (Exception e) { Report(e); }
                finally { buildingAsset--; }
                if (g != null)
                {
                    lock (Sync) roots.Remove(g.tr);
                    SetAsset(g, true);
                }
            }
            if (g == null)
            {
                g = NewAsset(path.Substring(path.LastIndexOf('/') + 1));
                g.placeholder = true;
            }
            lock (Sync)
            {
                if (assets.TryGetValue("prefab:" + path, out Object o)) return (GameObject)o;
                assets["prefab:" + path] = g;
            }
            return g;
        }

        // Serialized fields

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static bool Plain(Type t)
        {
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    yield return f;
        }

        static void FillFields(MonoBehaviour target, int depth)
        {
            if (filling == null) filling = new List<MonoBehaviour>();
            filling.Add(target);
            try { FillPlain(target, target.go, depth); }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        static void FillPlain(object target, GameObject go, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType(), target is MonoBehaviour ? typeof(MonoBehaviour) : typeof(object)))
            {
                if (!Serialized(f) || f.GetValue(target) != null) continue;
                object v = Fill(go, f, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Fill(GameObject go, FieldInfo f, int depth)
        {
            Type t = f.FieldType;
            // Unlike Unity, which leaves an unassigned GameObject or Component field null, a null
            // serialized field here gets the nearest behaviour being filled that has its type,
            // else a child named after the field (made when missing), its Transform, or that
            // child's component of the type, added when missing.
            if (typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t))
            {
                if (f.IsDefined(typeof(HideInInspector), false)) return null;
                MonoBehaviour outer = filling.FindLast(t.IsInstanceOfType);
                if (outer != null) return outer;
                GameObject child = Child(go, f.Name);
                if (t == typeof(GameObject)) return child;
                if (t.IsInstanceOfType(child.tr)) return child.tr;
                return child.Find(t) ?? (t.IsAbstract ? null : Add(child, t, depth + 1));
            }
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) return Activator.CreateInstance(t, true);
            if (!Plain(t) || depth >= MaxDepth) return null;
            object o = Activator.CreateInstance(t, true);
            FillPlain(o, go, depth + 1);
            return o;
        }

        static GameObject Child(GameObject go, string name)
        {
            lock (Sync)
            {
                foreach (Transform k in go.tr.kids)
                    if (k.go.objName == name) return k.go;
                GameObject c = new GameObject(name, false) { placeholder = true, asset = go.asset };
                c.tr.par = go.tr;
                go.tr.kids.Add(c.tr);
                return c;
            }
        }

        // Instantiate

        internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.ShallowCopy();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root;
            lock (Sync) root = CloneGo(src, null, map, pairs);
            root.objName = src.objName + "(Clone)";
            root.tr.lp = place ? pos : src.tr.position;
            if (place) root.tr.lr = rot;
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
            lock (Sync)
            {
                roots.Add(root.tr);
                for (int i = 1; i < pairs.Count; i += 2)
                    if (pairs[i] is MonoBehaviour mb) behaviours.Add(mb);
            }
            Activated(root);
            return (Object)map[original];
        }

        static GameObject CloneGo(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(src.objName, false) { active = src.active, placeholder = src.placeholder, tag = src.tag };
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.lp = src.tr.lp;
            g.tr.ls = src.tr.ls;
            g.tr.lr = src.tr.lr;
            g.tr.sizeDelta = src.tr.sizeDelta;
            if (parent != null)
            {
                g.tr.par = parent;
                parent.kids.Add(g.tr);
            }
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform k in src.tr.kids) CloneGo(k.go, g.tr, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            foreach (FieldInfo f in Fields(from.GetType(), typeof(Component)))
            {
                if (f.IsInitOnly || f.DeclaringType == typeof(MonoBehaviour)) continue;
                object v = f.GetValue(from);
                // Unity's Instantiate copies only serialized fields; here non-serialized fields
                // holding values, strings or engine objects are copied too, the objects remapped
                // to their clones.
                if (f.DeclaringType.Assembly == engine || Serialized(f)) v = CopyValue(v, map, 0);
                else if (v is Object o) v = map.TryGetValue(o, out object m) ? m : o;
                else if (v != null && !(v is string) && !v.GetType().IsValueType) continue;
                f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            // Gives a fresh event, so the clone loses every listener, where Unity's copy keeps the
            // persistent listeners.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (!Plain(t) || depth >= MaxDepth) return v;
            object c = RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in Fields(t, typeof(object))) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
            return c;
        }

        // Destroy

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.Dead(obj)) return;
            lock (Sync) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform does nothing here; Unity refuses it with an error.
            if (Object.Dead(obj) || obj is Transform) return;
            lock (Sync)
            {
                if (obj is GameObject g)
                {
                    foreach (GameObject o in Subtree(g))
                    {
                        o.destroyed = true;
                        foreach (Component c in o.comps) Unhook(c);
                    }
                    (g.tr.par != null ? g.tr.par.kids : roots).Remove(g.tr);
                }
                else if (obj is Component c)
                {
                    c.go.comps.Remove(c);
                    Unhook(c);
                }
                else obj.destroyed = true;
            }
        }

        static void Unhook(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Remove(mb);
            pendingStart.Remove(mb);
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)mb) co.done = true;
            coroutines.RemoveAll(co => co.done);
        }

        // Scenes

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            lock (Sync)
            {
                pendingScene = name;
                pendingOp = op;
            }
        }

        static void LoadNow(string name)
        {
            foreach (Transform t in Snapshot(roots))
                if (!t.go.keep) DestroyNow(t.go);
            Action build;
            lock (Sync)
            {
                ActiveScene = name;
                scenes.TryGetValue(name, out build);
            }
            if (build == null) return;
            List<MonoBehaviour> outer = deferredAwake;
            List<MonoBehaviour> woken = deferredAwake = new List<MonoBehaviour>();
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { deferredAwake = outer; }
            foreach (MonoBehaviour mb in woken) Awake(mb);
        }

        // Coroutines

        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || mb.go.asset || !mb.go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            lock (Sync) coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.stepped = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done)
            {
                StopCo(co);
                return;
            }
            object y = co.routine.Current;
            co.wait = y;
            if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.wait = StartCo(co.owner, nested);
        }

        static bool Ready(object wait, float until)
        {
            // Waits are measured against Time.time, which counts frames at sixty a second, so
            // timeScale 0 does not pause them as it does in Unity.
            if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void StopCo(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            lock (Sync) coroutines.Remove(co);
        }

        internal static void StopInactive()
        {
            foreach (Coroutine co in Snapshot(coroutines))
                if (co.owner.go == null || !co.owner.go.activeInHierarchy) StopCo(co);
        }
    }
}
