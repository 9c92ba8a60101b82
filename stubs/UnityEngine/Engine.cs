// Stand-in for the Unity engine's player loop: the one engine of this process. It keeps the live
// objects, runs the lifecycle messages by reflection, frames, coroutines, Invoke, deferred Destroy
// and scene loads, and prints what happens (logs, sounds, scene loads, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool buildingAsset, loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static float fixedAccum;

        /// <summary>Builds a scene by name (the host's scene registry); false when the name is unknown.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Where printed lines go; every line is also kept in <see cref="Lines"/>.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static string ActiveScene = "";
        public static bool QuitRequested;

        public static void Print(string line)
        {
            Lines.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Starts the engine afresh: no objects, time at zero, no input, empty PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var g in AllLiveObjects().ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            roots.Clear(); posted.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingOps.Clear();
            pendingScene = null; buildingAsset = loading = false; fixedAccum = 0;
            Lines.Clear(); Errors.Clear(); ActiveScene = ""; QuitRequested = false;
            Time.ResetClock(); Input.ResetAll(); PlayerPrefs.DeleteAll();
            Physics.gravity = new Vector3(0, -9.81f, 0); Physics.HostHit = null;
            Physics2D.gravity = new Vector2(0, -9.81f);
            AudioListener.volume = 1; AudioListener.pause = false;
            Random.InitState(Environment.TickCount);
            foreach (var a in ResetHooks) a();
        }
        /// <summary>Static state of other stand-ins (the selected EventSystem, ...) registers here to be cleared by Reset.</summary>
        public static readonly List<Action> ResetHooks = new List<Action>();

        /// <summary>Creates the objects of a prefab: kept outside the scene, with no lifecycle, until Instantiate clones them.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = buildingAsset; buildingAsset = true;
            try { return build(); } finally { buildingAsset = was; }
        }

        // ---- scenes -------------------------------------------------------------------------
        public static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null) pendingOps.Add(op);
        }
        public static void LoadSceneNow(string name)
        {
            foreach (var r in roots.ToList()) if (!r.keepOnLoad) DestroyNow(r);
            destroys.RemoveAll(d => !d.obj);
            loading = true;
            var before = new HashSet<GameObject>(roots);
            bool known;
            try { known = SceneBuilder != null && SceneBuilder(name); }
            finally { loading = false; }
            // The old scene's objects are destroyed before the name is checked, so an unknown name
            // leaves only the kept objects. Unity's LoadScene logs the error and keeps the current
            // scene.
            if (!known) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            ActiveScene = name;
            Print("[scene] " + name);
            foreach (var r in roots.ToList()) if (!before.Contains(r) && r.activeInHierarchy) Activate(r.transform);
        }

        // ---- lifecycle ----------------------------------------------------------------------
        internal static void ComponentAdded(Component c)
        {
            if (loading || c.go.isAsset || cloning) return;
            if (c.go.activeInHierarchy) Wake(c);
        }
        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if ((!(c is Behaviour b) || b.isEnabled) && !c.onEnableCalled && !c.destroyed && c.go.activeInHierarchy) { c.onEnableCalled = true; Call(c, "OnEnable"); }
        }
        static void Activate(Transform t)
        {
            if (!t.go.active || t.go.destroyed) return;
            foreach (var c in t.go.components.ToList()) { if (!t.go.activeInHierarchy) return; Wake(c); }
            foreach (var ch in t.children.ToList()) Activate(ch);
        }
        static void Deactivate(Transform t)
        {
            if (!t.go.active) return;
            foreach (var c in t.go.components.ToList())
            {
                if (c.onEnableCalled) { c.onEnableCalled = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (var ch in t.children.ToList()) Deactivate(ch);
        }
        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (loading || go.isAsset || cloning) return;
            if (now) Activate(go.transform);
            else { bool a = go.active; go.active = true; Deactivate(go.transform); go.active = a; }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || b.go == null || b.go.isAsset || cloning || !b.go.activeInHierarchy || !b.awoken) return;
            if (b.isEnabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
            else if (!b.isEnabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        public static IEnumerable<GameObject> AllObjects() => AllLiveObjects();
        internal static List<GameObject> AllLiveObjects()
        {
            var list = new List<Transform>();
            foreach (var r in roots.ToList()) r.transform.AddTree(list);
            return list.ConvertAll(t => t.go);
        }
        internal static IEnumerable<Component> LiveComponents() => AllLiveObjects().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);

        public static GameObject Find(string path) => Find(path, false);
        public static GameObject Find(string path, bool includeInactive)
        {
            Func<GameObject, bool> ok = g => includeInactive || g.activeInHierarchy;
            // A leading slash is trimmed, so "/A/B" also matches an A below a root, whereas
            // Unity's GameObject.Find with a leading slash matches only root objects.
            var parts = path.TrimStart('/').Split('/');
            // A path starts at a root, or below it at any object of the first name; where names
            // repeat, every branch is tried.
            var starts = roots.ToList().Where(r => r.name == parts[0]).Concat(AllLiveObjects().Where(g => g.name == parts[0]));
            foreach (var s in starts)
            {
                var hit = Walk(s.transform, parts, 1, ok);
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject Walk(Transform t, string[] parts, int i, Func<GameObject, bool> ok)
        {
            if (i == parts.Length) return ok(t.go) ? t.go : null;
            foreach (var c in t.children.ToList())
                if (c.go.name == parts[i])
                {
                    var hit = Walk(c, parts, i + 1, ok);
                    if (hit != null) return hit;
                }
            return null;
        }

        // ---- reflection messages ------------------------------------------------------------
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        /// <summary>Finds a method by name as Unity does: private too, declared on a base class too; -1 takes any arity (at most one parameter).</summary>
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            var key = (t, name, args);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
            {
                var ms = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethod).ToList();
                m = args < 0 ? ms.FirstOrDefault(x => x.GetParameters().Length <= 1)
                    : ms.FirstOrDefault(x => x.GetParameters().Length == args) ?? (args == 1 ? ms.FirstOrDefault(x => x.GetParameters().Length == 0) : null);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }
        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly && !t.IsSubclassOf(typeof(MonoBehaviour));

        internal static void Call(Component c, string message, params object[] args)
        {
            if (IsEngineType(c.GetType()) && !(c is MonoBehaviour)) { EngineMessage(c, message); return; }
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return;
            Invoke(c, m, args);
        }
        static void EngineMessage(Component c, string message)
        {
            var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (m != null && m.GetParameters().Length == 0) Invoke(c, m, new object[0]);
        }
        static readonly Dictionary<MethodInfo, Func<object, object>> fastCalls = new Dictionary<MethodInfo, Func<object, object>>();
        /// <summary>A compiled call for a method without parameters, much cheaper than reflection each frame.</summary>
        static Func<object, object> FastCall(MethodInfo m)
        {
            if (fastCalls.TryGetValue(m, out var f)) return f;
            var o = System.Linq.Expressions.Expression.Parameter(typeof(object));
            System.Linq.Expressions.Expression call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(o, m.DeclaringType), m);
            call = m.ReturnType == typeof(void) ? (System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.Block(call, System.Linq.Expressions.Expression.Constant(null)) : System.Linq.Expressions.Expression.Convert(call, typeof(object));
            return fastCalls[m] = System.Linq.Expressions.Expression.Lambda<Func<object, object>>(call, o).Compile();
        }
        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            if (m.GetParameters().Length == 0 && !m.DeclaringType.ContainsGenericParameters)
            {
                try
                {
                    object r = FastCall(m)(c);
                    if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
                    return r;
                }
                catch (Exception ex) { LogException(ex); return null; }
            }
            var ps = m.GetParameters();
            object[] real = ps.Length == 0 ? new object[0] : ps.Length == args.Length ? args : new object[] { args.Length > 0 ? args[0] : null };
            for (int i = 0; i < real.Length; i++) real[i] = Convert(real[i], ps[i].ParameterType);
            try
            {
                object r = m.Invoke(c, real);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
                return r;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { LogException(ex); }
            return null;
        }
        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            try { return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); } catch { return v; }
        }
        public static void LogException(Exception ex)
        {
            Errors.Add(ex.GetType().Name + ": " + ex.Message);
            Print("[exception] " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        internal static void SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go != null && !go.destroyed)
                foreach (var c in go.components.ToList())
                {
                    if (c.destroyed || !(c is MonoBehaviour)) continue;
                    var m = FindMethod(c.GetType(), method, hasValue ? 1 : 0);
                    if (m == null) continue;
                    received = true;
                    Invoke(c, m, hasValue ? new[] { value } : new object[0]);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // ---- coroutines ---------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            if (e == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(e);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }
        const int WaitFrame = 0, WaitTime = 1, WaitReal = 2, WaitEnd = 3, WaitOther = 4;
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.yieldFrame = Time.frameCount; c.waitFor = null;
                switch (y)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case Coroutine other: c.waitKind = WaitOther; c.waitFor = other; return;
                    case AsyncOperation op: c.waitKind = WaitOther; c.waitFor = op; return;
                    case WaitForSeconds w: c.waitKind = WaitTime; c.until = Time.time + w.seconds; return;
                    case WaitForSecondsRealtime w: c.waitKind = WaitReal; c.until = Time.realtimeSinceStartup + w.seconds; return;
                    case WaitForEndOfFrame _: c.waitKind = WaitEnd; return;
                    default: c.waitKind = WaitFrame; return;
                }
            }
        }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                bool ready;
                if (endOfFrame) ready = c.waitKind == WaitEnd;
                else switch (c.waitKind)
                    {
                        case WaitFrame: ready = c.yieldFrame < Time.frameCount; break;
                        case WaitTime: ready = Time.time >= c.until - 1e-5f; break;
                        case WaitReal: ready = Time.realtimeSinceStartup >= c.until - 1e-5f; break;
                        case WaitOther: ready = c.waitFor is Coroutine o ? o.done : ((AsyncOperation)c.waitFor).isDone; break;
                        default: ready = false; break;
                    }
                if (ready) Advance(c);
            }
        }

        // ---- Invoke -------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) => invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == (object)owner && i.method == method);
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due - 1e-5f) continue;
                invokes.Remove(inv);
                if (!inv.owner) continue;
                if (inv.repeat > 0) invokes.Add((inv.owner, inv.method, inv.due + inv.repeat, inv.repeat));
                if (inv.owner.isActiveAndEnabled || inv.repeat <= 0) Call(inv.owner, inv.method);
            }
        }

        // ---- destroy ------------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { Deactivate(go.transform); }
                foreach (var t in Enumerable.Reverse(go.transform.SelfAndDescendants()).ToList())
                {
                    foreach (var c in t.go.components.ToList()) DestroyComponent(c, false);
                    t.go.destroyed = true;
                }
                if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool remove)
        {
            if (c.destroyed) return;
            if (c.onEnableCalled) { c.onEnableCalled = false; Call(c, "OnDisable"); }
            if (c.awoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
            c.destroyed = true;
            if (remove) c.go.components.Remove(c);
        }

        // ---- Instantiate --------------------------------------------------------------------
        static bool cloning;
        internal static Object Clone(Object original, Transform parent, bool setPos, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a component is returned itself rather than
            // copied. Unity's Instantiate also copies other objects, such as materials.
            if (src == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            cloning = true;
            try
            {
                copy = CloneTree(src.transform, map).go;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (setPos) { copy.transform.position = pos; copy.transform.rotation = rot; }
            }
            finally { cloning = false; }
            if (!loading && copy.activeInHierarchy) Activate(copy.transform);
            return map[original];
        }
        static Transform CloneTree(Transform st, Dictionary<Object, Object> map)
        {
            var sgo = st.go;
            var go = new GameObject(sgo.name, st is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = sgo.tag; go.layer = sgo.layer; go.active = sgo.active;
            var t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform srt) { var rt = (RectTransform)t; rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; }
            map[sgo] = go; map[st] = t;
            foreach (var c in sgo.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in st.children)
            {
                var ct = CloneTree(ch, map);
                roots.Remove(ct.go);
                ct.parentTr = t; t.children.Add(ct);
            }
            return t;
        }
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var ty = type; ty != null && ty != typeof(Component) && ty != typeof(Object) && ty != typeof(object); ty = ty.BaseType)
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !ty.IsValueType) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engine = ty.Assembly == typeof(Engine).Assembly;
                    if (!f.IsNotSerialized && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
                }
        }
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (f.DeclaringType == typeof(Behaviour) && f.Name != "isEnabled") continue;
                object v = f.GetValue(src);
                if (TryCopyValue(v, f.FieldType, map, depth, out object nv)) f.SetValue(dst, nv);
            }
        }
        static bool TryCopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
            if (depth > 8) return false;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (TryCopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1, out var e)) na.SetValue(e, i);
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { TryCopyValue(e, t.GetGenericArguments()[0], map, depth + 1, out var ne); nl.Add(ne); }
                result = nl; return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                result = n; return true;
            }
            return false;
        }

        // ---- frames -------------------------------------------------------------------------
        static List<Behaviour> running = new List<Behaviour>();
        static List<Behaviour> Running() => running;
        static readonly List<Action> posted = new List<Action>();
        /// <summary>Runs an action at the start of the next frame: a message from outside, such as the Java side's UnitySendMessage.</summary>
        public static void Post(Action a) => posted.Add(a);
        public static void Step()
        {
            Time.Advance();
            running = LiveComponents().OfType<Behaviour>().ToList();
            foreach (var a in posted.ToList()) { posted.Remove(a); try { a(); } catch (Exception ex) { LogException(ex); } }
            foreach (var b in Running())
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0)
            {
                fixedAccum += Time.deltaTime;
                // There is no cap like Unity's Time.maximumDeltaTime. A 0.05 s frame with a 0.02 s
                // step runs FixedUpdate twice and carries 0.01 s over, and a long frame runs every
                // step it owes.
                while (fixedAccum >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    foreach (var b in Running()) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
                }
            }
            foreach (var b in Running()) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in Running()) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroys.ToList())
                if (Time.time >= d.due - 1e-5f) { destroys.Remove(d); DestroyNow(d.obj); }
            // A requested load happens at the end of this same frame, and every pending
            // AsyncOperation becomes done at once. Unity's asynchronous loads can span several
            // frames.
            if (pendingScene != null)
            {
                string s = pendingScene; pendingScene = null;
                LoadSceneNow(s);
                foreach (var op in pendingOps) op.isDone = true;
                pendingOps.Clear();
            }
            Input.EndFrame();
        }
        public static void Quit()
        {
            QuitRequested = true;
            // Only MonoBehaviours receive OnApplicationQuit, and the frames go on: the host has to
            // check QuitRequested to stop.
            foreach (var c in LiveComponents().ToList()) if (c is MonoBehaviour) Call(c, "OnApplicationQuit");
            Print("[quit] the application quit");
        }
    }
}
