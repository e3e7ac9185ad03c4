// Stand-in for the Unity engine's player loop. The host (the example program, or a test) calls
// Engine.Step/Run to play frames, Engine.Pause/Quit for the application events, and Engine.Reset
// to start from an empty world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Plays frames of a world of GameObjects and MonoBehaviours for hosts and tests: Build and
    /// Instantiate raise suspend so that every field is set before Awake runs, and Activate then
    /// sends Awake and OnEnable down each tree. Step runs each frame in a fixed order: Start,
    /// FixedUpdate, physics, Update, invokes, coroutines, LateUpdate, due destroys, then scene
    /// loads. Coroutines are stepped by hand on a stack of enumerators. Serialization and Cloner
    /// copy serialized fields the way Unity does, so that clones and new ScriptableObjects start
    /// with the same values.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int suspend;

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
        internal static void Register(GameObject go) { objects.Add(go); }

        // Empties the world and the clock (hosts and tests start from here).
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear();
            Time.time = 0; Time.clock = 0; Time.timeScale = 1; Time.frameCount = 0;
            SceneManagement.SceneManager.pending = null;
        }

        // Builds objects as a scene file holds them: their fields are set before any Awake runs.
        public static void Build(Action build)
        {
            int before = objects.Count;
            suspend++;
            try { build(); }
            finally { suspend--; }
            foreach (GameObject go in objects.Skip(before).ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (suspend == 0 && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Call(mb, "OnEnable", null);
                if (!mb.started) mb.startPending = true;
            }
        }

        internal static void Activate(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (Component c in root.components.ToArray()) if (c is MonoBehaviour) Wake((MonoBehaviour)c);
            foreach (Transform ch in root.transform.children.ToArray()) if (ch.gameObject.selfActive) Activate(ch.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.selfActive) return;
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                mb.coroutines.Clear();
                if (mb.enabled) Messages.Call(mb, "OnDisable", null);
            }
            foreach (Transform ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
        }

        internal static void EnableChanged(MonoBehaviour mb, bool value)
        {
            if (value) Wake(mb);
            else Messages.Call(mb, "OnDisable", null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { root = routine };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.waitingFor = null;
            c.resumeAt = -1;
            c.frame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator) { c.stack.Push((IEnumerator)cur); continue; }
                if (cur is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)cur).seconds;
                else if (cur is Coroutine) c.waitingFor = (Coroutine)cur;
                return;
            }
        }

        // One frame: Start, FixedUpdate with physics, Update, invokes and coroutines, LateUpdate, destroys, scene loads.
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time = (float)(Time.clock += Time.deltaTime);
            Time.frameCount++;
            RunStarts();
            // Every frame has the same length, 0.02 s times timeScale, and FixedUpdate and
            // Physics.Simulate run exactly once in it. Unity's frames vary in length, and Unity
            // runs FixedUpdate zero, one or several times per frame to keep up with
            // fixedDeltaTime.
            Each("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            RunStarts();
            Each("Update");
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed) continue;
                foreach (var due in mb.invokes.Where(i => i.Value <= Time.time).ToArray())
                {
                    mb.invokes.Remove(due);
                    if (mb.gameObject.activeInHierarchy) Messages.Call(mb, due.Key, null);
                }
                if (!mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.done || c.frame >= Time.frameCount) continue;
                    if (c.waitingFor != null && !c.waitingFor.done) continue;
                    if (c.resumeAt > Time.time) continue;
                    Advance(c);
                }
                mb.coroutines.RemoveAll(c => c.done);
            }
            Each("LateUpdate");
            DestroyDue();
            SceneManagement.SceneManager.LoadPending();
            DestroyDue();   // a scene object destroyed in its Awake never starts
        }

        static void DestroyDue()
        {
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        // Plays frames for the given seconds of unscaled time.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step();
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Quit() { Broadcast("OnApplicationQuit", null); }
        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message, arg);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.startPending || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.startPending = false;
                mb.started = true;
                Messages.Call(mb, "Start", null);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message, null);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // Only GameObjects and Components are queued, so a timed destroy of any other Object,
            // such as a Material or a ScriptableObject, is ignored in this stub. Unity destroys
            // those assets too.
            if (obj is GameObject || obj is Component) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp == null) { obj.destroyed = true; return; }
            if (comp is MonoBehaviour && comp.gameObject.activeInHierarchy && ((MonoBehaviour)comp).enabled)
                Messages.Call(comp, "OnDisable", null);
            DestroyComponent(comp);
            comp.gameObject.components.Remove(comp);
        }
        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
                mb.coroutines.Clear();
                mb.invokes.Clear();
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }
    }

    // Unity's serialized-field rules: which fields an inspector holds, their defaults, and copies.
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Serialization).Assembly;
        static readonly HashSet<string> bookkeeping = new HashSet<string> { "parentT", "children", "owner", "coroutines", "invokes", "awoken", "started", "startPending", "destroyed", "components", "keepOnLoad" };

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (bookkeeping.Contains(f.Name) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // the engine's own components keep all their state; game classes only their serialized fields
                    bool engineType = t.Assembly == engine && !t.IsDefined(typeof(SerializableAttribute), false);
                    if (engineType || (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>));
        }
        // a class without a parameterless constructor is still serialized: made without running one
        static object New(Type t)
        {
            return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void ApplyDefaults(object o) { ApplyDefaults(o, 0); }
        static void ApplyDefaults(object o, int depth)
        {
            // Nesting stops after depth 6 here, and CopyValue also stops there. Unity's serializer
            // goes down to a depth of 10.
            if (depth > 6) return;
            bool engineType = o.GetType().Assembly == engine;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null || (engineType && f.DeclaringType.Assembly == engine)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object v = New(t);
                    ApplyDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        // copies the serialized state of src into dst; references into the copied tree point at the copies
        internal static void Copy(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }
        static readonly object Skip = new object();
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (t.IsValueType || t == typeof(string)) return v;
            if (depth > 6) return Skip;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); copy.SetValue(e == Skip ? a.GetValue(i) : e, i); }
                return copy;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); list.Add(c == Skip ? e : c); }
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = New(t);
                Copy(v, copy, map, depth + 1);
                return copy;
            }
            return t.Assembly == engine ? v : Skip;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is ScriptableObject)
            {
                var so = (Object)Activator.CreateInstance(original.GetType());
                Serialization.Copy(original, so, new Dictionary<object, object>(), 0);
                so.name = original.name + "(Clone)";
                return so;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            Engine.suspend++;
            try
            {
                copy = CloneTree(src, map, pairs);
                foreach (var p in pairs) Serialization.Copy(p.Key, p.Value, map, 0);
            }
            finally { Engine.suspend--; }
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (Engine.suspend == 0) Engine.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(true) { name = src.name, layer = src.layer, tag = src.tag, selfActive = src.selfActive };
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                go.AddComponentInternal(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            Engine.Register(go);
            foreach (Component c in go.components) Engine.ComponentAdded(c);
            foreach (Transform ch in src.transform.children)
            {
                GameObject chCopy = CloneTree(ch.gameObject, map, pairs);
                chCopy.transform.parentT = go.transform;
                go.transform.children.Add(chCopy.transform);
            }
            return go;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
        internal static double clock; // summed in double so frame times stay exact
    }
}
