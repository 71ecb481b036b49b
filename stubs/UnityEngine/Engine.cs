// Stand-in for the engine's (Unity's) player loop: the scene's objects, message dispatch by name,
// frames and scaled time, FixedUpdate, coroutines, Invoke, end-of-frame destruction, scene loading
// by build index or name, and copying prefabs. The host drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Build and Copy raise deferDepth, so behaviours added meanwhile wait in pending and get Awake
    /// and OnEnable only when the outermost call ends; outside them, ComponentAdded flushes at
    /// once. Each Frame calls Start on newly ready behaviours, then runs the fixed steps with
    /// physics, Update, the animators, coroutines, invokes and OnGUI. It ends by destroying queued
    /// objects, loading any requested scene and clearing input. Messages are looked up by name
    /// through reflection and cached per type.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Component> sceneComponents = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> pendingSet = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int deferDepth;
        internal static string pendingLevel;
        internal static bool quitRequested;
        internal static float time, fixedTime;
        internal static bool constructing;

        class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>True once the game has asked to quit (it ends after the frame).</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Empties the scene and the clocks, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects) go.isDestroyed = true;
            foreach (Component c in sceneComponents) c.isDestroyed = true;
            sceneObjects.Clear(); sceneComponents.Clear(); behaviours.Clear(); pending.Clear(); pendingSet.Clear();
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); deferDepth = 0;
            pendingLevel = null; quitRequested = false; HasQuit = false;
            time = fixedTime = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
            Physics.Reset(); Input.Clear(); GUI.clicked = null;
            // A fixed seed gives the same Random values on every run, while Unity seeds its
            // generator differently at each launch.
            Random.rng = new System.Random(24);
            PlayerPrefs.Reset(); Debug.Reset(); GoogleGPGS.Reset();
        }

        /// <summary>Runs a scene builder as the engine loads a scene: Awake and OnEnable wait for it.</summary>
        public static void Build(Action builder)
        {
            deferDepth++;
            try { builder(); }
            finally { deferDepth--; }
            if (deferDepth == 0) FlushPending();
        }

        /// <summary>Takes a hierarchy out of the scene: it becomes a prefab that Instantiate copies.</summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component).gameObject;
            foreach (GameObject g in Hierarchy(go))
            {
                g.inScene = false;
                sceneObjects.Remove(g);
                foreach (Component c in g.components)
                {
                    sceneComponents.Remove(c);
                    if (c is MonoBehaviour m) { behaviours.Remove(m); pending.Remove(m); pendingSet.Remove(m); }
                }
            }
            return root;
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            go.wasActive = true;
            sceneObjects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.inScene) return;
            sceneComponents.Add(c);
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null) return;
            behaviours.Add(m);
            pending.Add(m); pendingSet.Add(m);
            if (deferDepth == 0) FlushPending();
        }

        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour m = pending[0];
                pending.RemoveAt(0); pendingSet.Remove(m);
                if (m.isDestroyed || !m.gameObject.activeInHierarchy) continue;
                m.awoken = true;
                Call(m, "Awake");
                if (m.enabledFlag && !m.isDestroyed) Call(m, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (!go.inScene) return;
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m == null || m.isDestroyed || pendingSet.Contains(m)) continue;
                    if (now)
                    {
                        if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                        if (m.enabledFlag) Call(m, "OnEnable");
                    }
                    else if (m.awoken && m.enabledFlag) Call(m, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) ActiveChanged(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null || !m.awoken || !m.gameObject.inScene || !m.gameObject.activeInHierarchy) return;
            Call(m, m.enabledFlag ? "OnEnable" : "OnDisable");
        }

        static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Creates a component: its constructor and field initializers can't read the screen.</summary>
        internal static Component Create(Type type)
        {
            constructing = true;
            try { return (Component)Activator.CreateInstance(type); }
            finally { constructing = false; }
        }

        /// <summary>Sends a message by name to one behaviour, whatever the method's access.</summary>
        internal static void Call(Component target, string name, object arg = null)
        {
            MethodInfo mi = Find(target.GetType(), name);
            if (mi == null) return;
            try
            {
                // The returned value is dropped, so an IEnumerator Start does not run as a
                // coroutine, as it would in Unity.
                mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }

        /// <summary>Sends a message to every awake behaviour on active scene objects.</summary>
        static void Broadcast(string name, bool enabledOnly = true, object arg = null)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.isDestroyed && m.awoken && m.gameObject.activeInHierarchy && (m.enabledFlag && m.started || !enabledOnly))
                    Call(m, name, arg);
        }

        /// <summary>Runs one frame of 1/60 s of scaled time.</summary>
        public static void Frame()
        {
            float dt = FrameTime * Time.timeScale;
            time += dt;
            Time.deltaTime = dt;
            for (bool starting = true; starting; )
            {
                starting = false;
                foreach (MonoBehaviour m in behaviours.ToArray())
                    if (!m.started && !m.isDestroyed && m.awoken && m.enabledFlag && m.gameObject.activeInHierarchy)
                    {
                        m.started = starting = true;
                        Call(m, "Start");
                    }
            }
            // Fixed steps catch up to the scaled clock with no cap per frame, whereas Unity limits
            // the catch-up by Time.maximumDeltaTime. The 1e-5 tolerance keeps float drift from
            // skipping a due step.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            foreach (Component c in sceneComponents.ToArray())
                if (c is Animator a && !a.isDestroyed && a.enabledFlag && a.gameObject.activeInHierarchy) a.Advance(dt);
            RunCoroutines();
            RunInvokes();
            // OnGUI is called once per frame, unlike Unity, which calls it for each GUI event,
            // such as layout and repaint.
            Broadcast("OnGUI");
            GUI.clicked = null;
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
            if (quitRequested)
            {
                HasQuit = true;
                PlayerPrefs.Save();
            }
            Input.Clear();
            Debug.Flush();
        }

        internal static void LoadScene(string level)
        {
            SceneManager.Scene scene = SceneManager.Get(level);
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Build(scene.builder);
            Broadcast("OnLevelWasLoaded", false, scene.index);
        }

        internal static void QueueDestroy(Object o)
        {
            if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        static void DestroyNow(Object o)
        {
            if (o.isDestroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                DestroyComponent((Component)o);
                return;
            }
            List<GameObject> all = new List<GameObject>(Hierarchy(go));
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            foreach (GameObject g in all) { g.isDestroyed = true; sceneObjects.Remove(g); }
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed) return;
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null && m.awoken && c.gameObject.inScene)
            {
                if (m.enabledFlag && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
                Call(m, "OnDestroy");
            }
            c.isDestroyed = true;
            sceneComponents.Remove(c);
            if (m != null) behaviours.Remove(m);
            Physics.Forget(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w) { co.waitUntil = time + w.seconds; return; }
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is Coroutine other) { co.waitFor = other; return; }
                // Any other yielded value, null included, resumes at the next frame's coroutine
                // pass. Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at their own points
                // in the frame, which this loop does not have.
                co.waitUntil = time + 1e-6f;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.isDestroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (time + 1e-5f < co.waitUntil) continue;
                co.waitFor = null;
                try { Advance(co); }
                catch (Exception e) { co.done = true; Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.isDestroyed) { invokes.Remove(inv); continue; }
                if (time + 1e-5f < inv.at) continue;
                if (inv.rate >= 0) inv.at += Math.Max(inv.rate, FrameTime); else invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
        }

        /// <summary>Instantiate: copies the hierarchy with every component's fields.</summary>
        internal static Object Copy(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CopyObject(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (place != null) place(copy.transform);
            }
            finally { deferDepth--; }
            if (deferDepth == 0) FlushPending();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            copy.wasActive = copy.activeInHierarchy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = Create(c.GetType());
                cc.owner = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Component cc in copy.components) if (!(cc is Transform)) ComponentAdded(cc);
            foreach (Transform child in source.transform.children) CopyObject(child.gameObject, t, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsNotSerialized || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            // Dictionaries are copied shallowly here, with keys and values left unmapped, though
            // Unity's serializer does not copy dictionary fields at all.
            if (value is IDictionary dict && value.GetType().IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as plain class instances, end up shared by the original
            // and the clone, while Unity gives each serializable class field its own copy.
            return value;
        }
    }
}
