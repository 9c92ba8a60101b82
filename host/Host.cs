/*
 * Stands in for the Unity runtime so tests and the command-line program can drive a game scene.
 * Each new Host resets the engine, puts every script static back to its first-seen value, seeds
 * Random when asked and loads the scene. Commands arrive either as method calls or as text lines
 * through Run, which splits the line and dispatches to the same typed methods. Most input commands
 * step one or two frames afterwards, so a command returns only once scripts have reacted. Show,
 * Tree and Prefs turn the current state into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads a scene by name from the scene registry, steps frames and delivers the
/// typed commands (input, clicks, selection, messages, contacts, positions, ray hits). Tests and the
/// program share it. The engine is one per process: a new Host starts it afresh.
/// </summary>
public class Host
{
    /// <summary>
    /// Random is seeded before Load, so any random draws made while the scene is built and started
    /// follow the seed.
    /// </summary>
    public Host(string scene = null, int? seed = null, Action<string> output = null)
    {
        Engine.Reset();
        ResetStatics();
        Engine.Output = output;
        Engine.SceneBuilder = Scenes.Build;
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        if (scene != null) Load(scene);
    }

    /// <summary>A new Host is a fresh start of the program: the scripts' statics go back to the values they had before the first Host ran.</summary>
    static List<(FieldInfo field, object value)> initialStatics;
    /// <summary>
    /// The first call only snapshots every non-constant static field of every type in the scripts'
    /// assembly; later calls write copies of that snapshot back. Readonly fields cannot be
    /// reassigned, so a resizable list held in one is emptied and refilled in place instead.
    /// </summary>
    static void ResetStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new List<(FieldInfo, object)>();
            foreach (var t in typeof(GroupUIManager).Assembly.GetTypes())
            {
                // An open generic type has no concrete static fields to read, so asking for their
                // values would throw.
                if (t.ContainsGenericParameters) continue;
                // DeclaredOnly keeps an inherited static from being recorded again under each
                // derived type.
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) initialStatics.Add((f, Copy(f.GetValue(null))));
            }
            // On the first call the statics still hold their starting values, so there is nothing
            // to restore.
            return;
        }
        foreach (var (f, v) in initialStatics)
        {
            // The value is copied again on every restore, so changes a run makes to a restored
            // collection never reach the snapshot.
            if (!f.IsInitOnly) f.SetValue(null, Copy(v));
            else if (f.GetValue(null) is System.Collections.IList list && v is System.Collections.IList initial && !list.IsFixedSize)
            {
                // Fixed-size lists such as arrays are left alone because Add would throw on them;
                // the refilled elements are the snapshot's own objects, not copies.
                list.Clear();
                foreach (var e in initial) list.Add(e);
            }
        }
    }
    /// <summary>
    /// Copies are shallow: an array is cloned, and a generic collection is rebuilt through a
    /// constructor taking the old one, such as List&lt;T&gt;(IEnumerable&lt;T&gt;). When no such
    /// constructor exists, the MissingMethodException is swallowed and the same instance is
    /// returned and shared.
    /// </summary>
    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        if (v is System.Collections.ICollection && v.GetType().IsGenericType)
            try { return Activator.CreateInstance(v.GetType(), v); } catch (MissingMethodException) { }
        return v;
    }

    public void Load(string scene) => Engine.LoadSceneNow(scene);
    public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
    /// <summary>
    /// Seconds become whole frames, rounded, with at least one. If a frame lasts 0.02 s, a 0.5 s
    /// wait steps 25 frames, and a 0.001 s wait still steps one.
    /// </summary>
    public void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds)));

    /// <summary>
    /// Key and Button step two frames after the press, so the command returns only after scripts
    /// have had those frames to react.
    /// </summary>
    public void Key(KeyCode k) { Input.PressKey(k); Frames(2); }
    public void Key(string k) => Key(ParseKey(k));
    public void Button(string b) { Input.PressButton(b); Frames(2); }
    /// <summary>
    /// Unlike the other inputs, Axis steps no frame; the new value is seen on whichever frame a
    /// later command steps.
    /// </summary>
    public void Axis(string a, float v) => Input.SetAxis(a, v);

    /// <summary>
    /// Throws instead of returning null, so a command naming an absent or inactive object fails
    /// with that path in its message.
    /// </summary>
    public GameObject Find(string path) => Engine.Find(path, false) ?? throw new ArgumentException("no active object " + path);

    /// <summary>A click: the object's Button when it has one, else OnMouseDown.</summary>
    public void Click(string path)
    {
        var go = Find(path);
        var b = go.GetComponent<UnityEngine.UI.Button>();
        // Without a Button, OnMouseDown is sent with DontRequireReceiver, so clicking an object
        // that has no handler does nothing rather than failing.
        if (b != null) b.Press();
        else go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }
    public void Select(string path) { EventSystem.current.SetSelectedGameObject(Find(path)); Frames(1); }
    /// <summary>The payment side's answers, and the revive that CrossyRoad buys: only the Android stand-in brings them about.</summary>
    static readonly string[] PaymentCallbacks = { "PaySuccess", "PackagePaySuccess", "PayFail", "PayCancel", "ApplyResurgence" };
    public void Send(string path, string method, string arg = null)
    {
        // The check runs before Find, so a payment answer is refused even when the path does not
        // exist.
        if (PaymentCallbacks.Contains(method)) throw new ArgumentException(method + " is the payment side's answer: only the Android stand-in sends it");
        var go = Find(path);
        if (arg == null) go.SendMessage(method);
        else go.SendMessage(method, ParseArg(arg));
        Frames(1);
    }

    /// <summary>The engine reports a contact between two objects: trigger or collision messages to both, 2D where the colliders are 2D.</summary>
    public void Touch(string a, string b)
    {
        var ga = Find(a); var gb = Find(b);
        // Both directions are sent, so scripts on either object receive the contact naming the
        // other one.
        Contact(ga, gb); Contact(gb, ga);
        Frames(1);
    }
    /// <summary>
    /// If either object has a 2D collider, only 2D messages are sent; otherwise 3D ones. A contact
    /// is a trigger when either side is a trigger. For example, a player whose BoxCollider is a
    /// trigger touching a vehicle gets OnTriggerEnter with the vehicle's Collider.
    /// </summary>
    static void Contact(GameObject self, GameObject other)
    {
        var s2 = self.GetComponent<Collider2D>(); var o2 = other.GetComponent<Collider2D>();
        if (s2 != null || o2 != null)
        {
            if ((s2 != null && s2.isTrigger) || (o2 != null && o2.isTrigger)) self.SendMessage("OnTriggerEnter2D", o2, SendMessageOptions.DontRequireReceiver);
            else self.SendMessage("OnCollisionEnter2D", new Collision2D { collider = o2, otherCollider = s2 }, SendMessageOptions.DontRequireReceiver);
            return;
        }
        var s3 = self.GetComponent<Collider>(); var o3 = other.GetComponent<Collider>();
        if ((s3 != null && s3.isTrigger) || (o3 != null && o3.isTrigger)) self.SendMessage("OnTriggerEnter", o3, SendMessageOptions.DontRequireReceiver);
        else self.SendMessage("OnCollisionEnter", new Collision { collider = o3 }, SendMessageOptions.DontRequireReceiver);
    }
    public void Place(string path, Vector3 pos) => Find(path).transform.position = pos;
    /// <summary>
    /// A null value clears the point; the text command "hit off" sends that null.
    /// </summary>
    public void Hit(Vector3? point) => Physics.HostHit = point;

    // ---- what the screen shows -----------------------------------------------------------
    public static string PathOf(GameObject go)
    {
        var parts = new List<string>();
        // Each step inserts at the front, so the root comes first, as in "Canvas/Home/MainMenu".
        for (var t = go.transform; t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
        return string.Join("/", parts);
    }
    /// <summary>Active objects that cover something on screen: none under a zero scale.</summary>
    static IEnumerable<GameObject> Active() => Engine.AllObjects().Where(g => g.activeInHierarchy && !UnderZeroScale(g.transform));
    /// <summary>
    /// Zero on x or y at the object or any ancestor hides it. A zero z still counts as visible,
    /// because the UI is flat.
    /// </summary>
    static bool UnderZeroScale(Transform t) => t != null && (t.localScale.x == 0 || t.localScale.y == 0 || UnderZeroScale(t.parent));

    /// <summary>Every active text, the sprites of active images, and the selected object, leaving out what a zero scale hides.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (var go in Active())
        {
            // Text counts only while enabled, but TextMesh is listed whatever its enabled state.
            foreach (var t in go.GetComponents<Text>()) if (t.enabled) sb.AppendLine(PathOf(go) + ": \"" + t.text + "\"");
            foreach (var t in go.GetComponents<TextMesh>()) sb.AppendLine(PathOf(go) + ": \"" + t.text + "\"");
            // An image is listed only when it has a sprite or a material. When the same object has
            // a Button that is not interactable, that is noted.
            foreach (var i in go.GetComponents<Image>())
                if (i.enabled && (i.sprite != null || i.material != null)) sb.AppendLine(PathOf(go) + ": [" + Describe(i.sprite, i.material) + (go.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button b && !b.interactable ? ", not interactable" : "") + "]" + At(go));
            foreach (var r in go.GetComponents<SpriteRenderer>()) if (r.enabled && (r.sprite != null || r.material != null)) sb.AppendLine(PathOf(go) + ": [" + Describe(r.sprite, r.material) + "]" + At(go));
        }
        var sel = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        sb.AppendLine("selected: " + (sel != null ? PathOf(sel) : "none"));
        return sb.ToString();
    }
    static string Describe(Sprite s, Material m) => string.Join(", ", new[] { s != null ? "sprite " + s.name : null, m != null ? "material " + m.name : null }.Where(x => x != null));
    /// <summary>
    /// Only local x and y are shown, with at most two decimals in invariant culture, for example "
    /// at (103.92, 0)".
    /// </summary>
    static string At(GameObject go) { var p = go.transform.localPosition; return " at (" + p.x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.##", CultureInfo.InvariantCulture) + ")"; }

    public string Tree(string path = null)
    {
        var sb = new StringBuilder();
        // Without a path, every root is walked; with one, only that object's subtree is walked,
        // and Find still throws if it is inactive.
        var roots = path == null ? Engine.AllObjects().Where(g => g.transform.parent == null) : new[] { Find(path) };
        foreach (var r in roots) TreeOf(r.transform, 0, sb);
        return sb.ToString();
    }
    static void TreeOf(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeInHierarchy) return;
        var comps = t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + State(c));
        sb.AppendLine(new string(' ', depth * 2) + t.gameObject.name + " " + V(t.localPosition) + " rot " + V(t.localEulerAngles) + " scale " + V(t.localScale) + " " + string.Join(" ", comps));
        for (int i = 0; i < t.childCount; i++) TreeOf(t.GetChild(i), depth + 1, sb);
    }
    /// <summary>
    /// Adding 0.0 turns a negative zero into a positive one, so -0.004 rounds and prints as "0",
    /// not "-0".
    /// </summary>
    static string V(Vector3 v) => "(" + string.Join(", ", new[] { v.x, v.y, v.z }.Select(f => (Math.Round(f, 2) + 0.0).ToString(CultureInfo.InvariantCulture))) + ")";
    /// <summary>The one or two values the scripts set on a component whose state the stand-in records.</summary>
    static string State(Component c)
    {
        switch (c)
        {
            case Light l: return "[intensity " + l.intensity.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            // Each trigger name appears once, however many times it was set.
            case Animator a: return "[speed " + a.speed.ToString(CultureInfo.InvariantCulture) + ", triggers " + string.Join(" ", a.triggers.Distinct()) + "]";
            case Animation a: return "[played " + string.Join(" ", a.played) + "]";
            case LineRenderer r: return "[" + string.Join(" - ", Enumerable.Range(0, r.positionCount).Select(i => V(r.GetPosition(i)))) + "]";
            case ParticleSystem p: return p.isPlaying ? "[playing]" : "[stopped]";
            default: return "";
        }
    }
    /// <summary>
    /// Keys are sorted, so the listing does not depend on the order in which prefs were written.
    /// </summary>
    public string Prefs() => string.Join("", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value + "\n"));

    // ---- typed commands ------------------------------------------------------------------
    /// <summary>Runs one command line; returns what it prints (show, tree, prefs), or null.</summary>
    public string Run(string line)
    {
        var a = Split(line);
        if (a.Count == 0) return null;
        switch (a[0])
        {
            case "wait": Wait(F(a[1])); return null;
            // "frame" with no count steps one frame.
            case "frame": Frames(a.Count > 1 ? int.Parse(a[1]) : 1); return null;
            case "key": Key(a[1]); return null;
            case "button": Button(a[1]); return null;
            case "axis": Axis(a[1], F(a[2])); return null;
            case "click": Click(a[1]); return null;
            case "select": Select(a[1]); return null;
            case "send": Send(a[1], a[2], a.Count > 3 ? a[3] : null); return null;
            case "touch": Touch(a[1], a[2]); return null;
            case "place": Place(a[1], new Vector3(F(a[2]), F(a[3]), F(a[4]))); return null;
            case "hit": Hit(a[1] == "off" ? (Vector3?)null : new Vector3(F(a[1]), F(a[2]), F(a[3]))); return null;
            case "show": return Show();
            case "tree": return Tree(a.Count > 1 ? a[1] : null);
            case "prefs": return Prefs();
            default: throw new ArgumentException("unknown command " + a[0]);
        }
    }
    /// <summary>
    /// Quotes group words and are dropped, so send "A/Main Menu" Go gives the three tokens send,
    /// A/Main Menu and Go. An empty pair "" adds no token at all, because only non-empty text is
    /// added.
    /// </summary>
    static List<string> Split(string line)
    {
        var list = new List<string>(); var cur = new StringBuilder(); bool q = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { q = !q; continue; }
            if (char.IsWhiteSpace(c) && !q) { if (cur.Length > 0) { list.Add(cur.ToString()); cur.Clear(); } continue; }
            cur.Append(c);
        }
        if (cur.Length > 0) list.Add(cur.ToString());
        return list;
    }
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// A numeric string is cast directly to a KeyCode; otherwise the name is matched without regard
    /// to case, so "space" gives KeyCode.Space. An unknown name throws.
    /// </summary>
    static KeyCode ParseKey(string k) => int.TryParse(k, out int n) ? (KeyCode)n : (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
    /// <summary>
    /// Types are tried in the order int, float, bool, string, so "3" is sent as an int, "2.5" as a
    /// float, "True" as a bool and "abc" as text.
    /// </summary>
    static object ParseArg(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(s, out bool b)) return b;
        return s;
    }
}
