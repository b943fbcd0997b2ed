// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host and the tests
// drive it (Step, Run) and register what the engine would hold (scenes, Resources assets).
// It sends the messages the game relies on (Awake, OnEnable/OnDisable, Start, Update, OnDestroy),
// runs coroutines, invokes, tickers (tweens), rigidbodies, delayed destroys and scene loads, and
// keeps every exception a message raised, logged, where tests can read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances the clock by this fixed 1/60 second, so frame timing here never
        /// varies, unlike Unity, where the frame time follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float due)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<Action<float>> tickers = new List<Action<float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int loading;

        /// <summary>Exceptions raised in messages, coroutines, invokes and tweens, in order.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static int FrameCount { get; private set; }
        public static string ActiveScene { get; private set; }

        /// <summary>Clears every object, scene, asset and clock: a fresh engine for the next run.</summary>
        public static void Reset()
        {
            objects.Clear(); awoken.Clear(); started.Clear(); coroutines.Clear(); invokes.Clear();
            timedDestroys.Clear(); pendingDestroys.Clear(); scenes.Clear(); assets.Clear();
            tickers.Clear(); Exceptions.Clear(); pendingScene = null; loading = 0; FrameCount = 0; ActiveScene = null;
            Time.Reset();
            Input.mousePosition = Vector3.zero;
            Camera.mainCamera = null;
            Application.platformOverride = null;
            IronSource.Reset();
            Social.Reset();
            Facebook.Unity.FB.Reset();
            NativeReviewRequest.Reset();
            com.adjust.sdk.Adjust.tracked.Clear();
            Firebase.Analytics.FirebaseAnalytics.logged.Clear();
            Soomla.Traceback.SoomlaTraceback.integrations.Clear();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Registers a prefab or other asset that Resources.Load finds under this path.</summary>
        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>Builds a prefab: its objects get no messages and are not part of any scene.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            loading++;
            try
            {
                var root = build();
                foreach (var t in root.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.isAsset = true;
                    objects.Remove(t.gameObject);
                }
                return root;
            }
            finally { loading--; }
        }

        /// <summary>Loads a scene at once, as the engine does at launch.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var go in objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(go);
            var before = new HashSet<GameObject>(objects);
            loading++;
            try { scenes[name](); }
            finally { loading--; }
            ActiveScene = name;
            foreach (var go in objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
                Activate(go);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
        }

        /// <summary>Runs the game for this many seconds of unscaled time, one frame at a time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: Start, physics, Update, coroutines, invokes, tweens, end of frame.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            int guard = 0;
            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours().Where(b => !started.Contains(b)).ToList()).Count > 0 && guard++ < 10)
                foreach (var b in toStart)
                    if (IsLive(b) && started.Add(b)) Send(b, "Start");

            // Bodies move once per rendered frame by that frame's delta, with no collision
            // response. Unity steps 2D physics in its fixed-timestep loop and resolves the
            // contacts there.
            foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
                body.Simulate(Time.deltaTime);
            // Only Start and Update are sent by this loop. Unity also sends FixedUpdate and
            // LateUpdate each frame, and neither is ever sent here.
            foreach (var b in Behaviours().Where(started.Contains)) if (IsLive(b)) Send(b, "Update");
            RunCoroutines(false);
            RunInvokes();
            foreach (var tick in tickers.ToList()) Guard(() => tick(Time.deltaTime));
            RunCoroutines(true);

            foreach (var d in timedDestroys.Where(d => d.due <= Time.time).ToList())
            {
                timedDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            foreach (var o in pendingDestroys.ToList()) DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
            PlayerPrefs.Flush();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && awoken.Contains(b)).ToList();

        static bool IsLive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>The first live component of this type in the scene.</summary>
        public static Component Find(Type type) => AllObjects().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();
        /// <summary>Every live object of the loaded scenes.</summary>
        public static IEnumerable<GameObject> Objects() => AllObjects();

        internal static void ComponentAdded(Component c)
        {
            if (loading == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (awoken.Add(c)) Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.isAsset) return;
            foreach (var c in go.components.ToList()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.OfType<Behaviour>().ToList()) if (c.enabled && awoken.Contains(c)) Send(c, "OnDisable");
            coroutines.RemoveAll(r => r.owner.gameObject == go);
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            if (loading > 0 || go.isAsset) return;
            if (nowActive) Activate(go); else Deactivate(go);
        }

        internal static bool IsAwake(Component c) => awoken.Contains(c);

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message on one component if it has it; an exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            var withArg = FindMethod(c.GetType(), name, 1);
            if (withArg != null && withArg.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) Call(c, withArg, new[] { arg });
            else if (FindMethod(c.GetType(), name, 0) is MethodInfo plain) Call(c, plain, null);
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Reports a physics contact between two objects: each side's scripts get the message.</summary>
        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            // Here an enabled Collider2D on an active object is enough for both sides to get the
            // message. Unity also needs a Rigidbody2D on at least one side before it reports a 2D
            // contact.
            if (!Touchable(a) || !Touchable(b)) return;
            void Tell(GameObject to, GameObject other)
            {
                foreach (var c in to.components.OfType<MonoBehaviour>().Where(IsLive).ToList())
                    if (trigger) Send(c, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
                    else Send(c, "OnCollisionEnter2D", new Collision2D(other));
            }
            Tell(a, b);
            Tell(b, a);
        }

        static bool Touchable(GameObject g) =>
            g != null && g.activeInHierarchy && g.GetComponents<Collider2D>().Any(c => c.enabled);

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            bool moved;
            try { moved = c.root.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Finish(c); return; }
            if (c.done) return;
            if (!moved) { Finish(c); return; }
            var y = c.root.Current;
            c.wait = y;
            c.yieldFrame = FrameCount;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (y is WaitForSecondsRealtime r) c.resumeAt = Time.realtimeSinceStartup + r.seconds;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                bool ready;
                // Any yielded value not matched below, a Coroutine included, resumes the routine
                // on the next frame. Unity instead waits for a yielded Coroutine to finish before
                // resuming.
                if (c.wait is WaitForEndOfFrame) ready = endOfFrame && c.yieldFrame <= FrameCount;
                else if (endOfFrame || c.yieldFrame >= FrameCount) ready = false;
                else ready = c.wait switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeAt,
                    WaitForSecondsRealtime _ => Time.realtimeSinceStartup >= c.resumeAt,
                    WaitUntil u => Check(u.predicate),
                    _ => true,
                };
                if (ready)
                {
                    if (endOfFrame) c.yieldFrame = FrameCount + 1;
                    Advance(c);
                    if (endOfFrame && c.wait is WaitForEndOfFrame && !c.done) c.yieldFrame = FrameCount + 1;
                }
            }
        }

        static bool Check(Func<bool> predicate)
        {
            try { return predicate(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        // ---- invokes ----
        class InvokeEntry { public MonoBehaviour owner; public string name; public float due, repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.due > Time.time || !i.owner.gameObject.activeInHierarchy) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.name, 0);
                if (m != null) Call(i.owner, m, null);
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0) timedDestroys.Add((obj, Time.time + t));
            else pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                    foreach (var c in t.gameObject.components.Where(awoken.Contains).ToList()) Send(c, "OnDestroy");
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    coroutines.RemoveAll(r => r.owner.gameObject == t.gameObject);
                    invokes.RemoveAll(i => i.owner.gameObject == t.gameObject);
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // A Transform is not refused by this branch and is removed like any other
                // component. Unity refuses to destroy a Transform and logs an error instead.
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && awoken.Contains(c)) Send(c, "OnDisable");
                if (awoken.Contains(c)) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(i => i.owner == c);
            }
            else obj.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            loading++;
            try
            {
                copy = CopyTree(srcRoot, map);
                copy.name = srcRoot.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc) CopyFields(sc, pair.Value, sc.GetType(), map, 0);
                copy.transform.SetParent(parent, false);
                copy.transform.localPosition = srcRoot.transform.localPosition;
            }
            finally { loading--; }
            Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        /// <summary>Copies the fields the engine serializes: every field of an engine type, and the
        /// public or [SerializeField] fields of a script; references inside the copy point at the copy.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engineAssembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        /// <summary>
        /// Any struct passes this check and is copied whole. Unity's serializer copies only its
        /// built-in structs and structs marked [Serializable].
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field of a [Serializable] class stays null in the copy. Unity's
                // serializer gives such a field a new default instance instead.
                case null: return null;
                case Object u: return map.TryGetValue(u, out var m) ? m : u;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth));
                    return nl;
            }
            if (v.GetType().IsValueType || depth > 10) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, v.GetType(), map, depth + 1);
            return copy;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal object wait;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// This is a plain class here, as is WaitUntil. In Unity both derive from
    /// CustomYieldInstruction.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
