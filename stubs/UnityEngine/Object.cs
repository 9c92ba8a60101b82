// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// It holds state and runs the scripts' own code: lifecycle messages found by reflection, SendMessage,
// coroutines and Invoke, Instantiate (cloning serialized fields), deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's core object types: equality treats destroyed objects as null, a GameObject
    /// holds its own component list and active flag, and destruction, cloning, lookups, messages,
    /// coroutines and invokes are handed to Engine.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        internal bool destroyed;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => id;
        /// <summary>
        /// Uses the short type name, so a camera prints as "Main Camera (Camera)"; Unity prints the
        /// full name, as in "Main Camera (UnityEngine.Camera)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && IsNull(this));
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        /// <summary>
        /// The allowAssets flag is ignored in this stub, unlike Unity, which refuses to destroy
        /// assets unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        /// <summary>
        /// The worldPositionStays argument is ignored in this stub, so the clone is placed exactly
        /// as the overload without that argument would place it; Unity keeps the world position
        /// when the argument is true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => Engine.LiveComponents().OfType<T>().FirstOrDefault(c => includeInactive || ((Component)(object)c).gameObject.activeInHierarchy);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.LiveComponents().OfType<T>().Where(c => ((Component)(object)c).gameObject.activeInHierarchy).ToArray();
        public static Object FindObjectOfType(Type t) => Engine.LiveComponents().FirstOrDefault(c => t.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        public static Object[] FindObjectsOfType(Type t) => Engine.LiveComponents().Where(c => t.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            tr = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(tr);
            if (!isAsset) Engine.roots.Add(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }
        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !isAsset && active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type t) => components.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => tr.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => tr.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => tr.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => tr.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => tr.GetComponentInParent<T>();

        public void SendMessage(string method) => Engine.SendMessage(this, method, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => Engine.SendMessage(this, method, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => Engine.SendMessage(this, method, null, false, options);
        public void SendMessage(string method, object value, SendMessageOptions options) => Engine.SendMessage(this, method, value, true, options);
        /// <summary>
        /// The options argument is ignored in this stub and no receiver is ever required, unlike
        /// Unity, where the RequireReceiver default logs an error when nothing handles the message.
        /// </summary>
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = tr; t != null; t = t.parent) Engine.SendMessage(t.gameObject, method, value, value != null, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// As with SendMessageUpwards, options is ignored in this stub, so a message that no object
        /// handles is dropped silently instead of logging an error as Unity does.
        /// </summary>
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var t in tr.SelfAndDescendants().ToList()) Engine.SendMessage(t.gameObject, method, value, value != null, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string path) => Engine.Find(path);
        public static GameObject FindWithTag(string tag) => Engine.AllLiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllLiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, onEnableCalled;
        /// <summary>A component's name is its GameObject's name.</summary>
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public Component GetComponent(string t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, object value) => go.SendMessage(method, value);
        public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, options);
        public void SendMessage(string method, object value, SendMessageOptions options) => go.SendMessage(method, value, options);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(method, value, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(method, value, options);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitFor;
        internal int waitKind, yieldFrame;
        internal float until;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            return Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.stack.Contains(routine));
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
        public static void print(object message) => Debug.Log(message);
        public bool useGUILayout { get; set; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object in this stub, whereas Unity also calls Awake and OnEnable on
        /// a newly created ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> f) { this.f = f; } public override bool keepWaiting => !f(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> f) { this.f = f; } public override bool keepWaiting => f(); }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string m) { } }
}
