using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>Short helpers for the scene builders: objects, UI parts and blank art, as a scene file would place them.</summary>
public static class Kit
{
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    public static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = Go(name, parent, typeof(RectTransform));
        go.SetActive(active);
        return go;
    }
    public static RectTransform Panel(string name, Transform parent, bool active = true) => (RectTransform)Ui(name, parent, active).transform;
    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Image(string name, Transform parent, string sprite = null)
    {
        var i = Ui(name, parent).AddComponent<Image>();
        if (sprite != null) i.sprite = Sprite(sprite);
        return i;
    }
    /// <summary>A button with an image and a child "Text" label (none when null); the click runs the action.</summary>
    public static Button Button(string name, Transform parent, string label, UnityAction onClick = null)
    {
        var go = Ui(name, parent);
        var b = go.AddComponent<Button>();
        b.targetGraphic = go.AddComponent<Image>();
        if (label != null) Text("Text", go.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
    public static EventSystem EventSystem() => Add<EventSystem>("EventSystem");
    public static Camera Camera(float orthographicSize = 5)
    {
        var c = Add<Camera>("Main Camera");
        c.tag = "MainCamera";
        c.orthographicSize = orthographicSize;
        c.transform.position = new Vector3(0, 0, -10);
        return c;
    }
    /// <summary>An AudioSource for one-shot effects on the object, and a child "Music" source.</summary>
    public static AudioSource Audio(GameObject go, out AudioSource music)
    {
        var a = go.AddComponent<AudioSource>();
        music = Go("Music", go.transform).AddComponent<AudioSource>();
        music.loop = true;
        return a;
    }

    // ---- blank art: placeholders named as the assets they stand for ---------------------------
    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static AudioClip Clip(string name) => new AudioClip { name = name };
    public static Material Material(string name) => new Material { name = name };
    public static RuntimeAnimatorController Anim(string name) => new RuntimeAnimatorController { name = name };

    public static GameObject Prefab(Func<GameObject> build) => Engine.Prefab(build);

    /// <summary>
    /// Fills the component's unset public fields with placeholders, as a scene would: a child per
    /// UI part or object (named after the field, tweens off), blank art named after the field, and
    /// the scene's EventSystem.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        var parent = c.transform;
        for (var t = c.GetType(); t != null && t.Assembly == typeof(GroupUIManager).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !(f.GetValue(c) is null || (f.GetValue(c) is UnityEngine.Object o && !o))) continue;
                object v = Placeholder(f.FieldType, f.Name, parent);
                if (v != null) f.SetValue(c, v);
            }
        return c;
    }
    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(Sprite)) return Sprite(name);
        if (type == typeof(AudioClip)) return Clip(name);
        if (type == typeof(Material)) return Material(name);
        if (type == typeof(EventSystem)) return UnityEngine.Object.FindObjectOfType<EventSystem>();
        if (type == typeof(Camera)) return UnityEngine.Object.FindObjectOfType<Camera>();
        if (type == typeof(GameObject)) return Ui(name, parent);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Ui(name, parent).transform;
        if (type == typeof(Button)) return Button(name, parent, null);
        if (type == typeof(ScrollRect))
        {
            var sr = Ui(name, parent).AddComponent<ScrollRect>();
            sr.content = Panel("Content", sr.transform);
            return sr;
        }
        if (typeof(TweenMain).IsAssignableFrom(type))
        {
            var tween = (TweenMain)Ui(name, parent).AddComponent(type);
            tween.enabled = false;
            return tween;
        }
        if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && (!typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(UIBehaviour).IsAssignableFrom(type)))
            return Ui(name, parent).AddComponent(type);
        return null;
    }

    /// <summary>The payment bridge, with its own canvas for the restart box: it travels with the bridge across scenes.</summary>
    public static void AndroidSDK()
    {
        var sdk = Add<AndroidSDKManager>("AndroidSDKManager");
        sdk.messageParent = Ui("Canvas", sdk.transform).transform;
    }

    /// <summary>The message box prefab: a text and the OK and Cancel buttons.</summary>
    public static GameObject MessageBoxPrefab() => Prefab(() =>
    {
        var box = Image("MessageBox", null, "messageBox").gameObject.AddComponent<MessageBox>();
        box.contentTxt = Text("Text", box.transform);
        box.okButton = Button("OK", box.transform, "确定");
        box.cancelButton = Button("Cancel", box.transform, "取消");
        return box.gameObject;
    });

    /// <summary>The exit dialog (inactive) with its confirm and cancel buttons.</summary>
    public static ExitBox ExitBox(Transform parent)
    {
        var eb = Image("ExitBox", parent, "exitBox").gameObject.AddComponent<ExitBox>();
        Text("Text", eb.transform, "确定退出游戏吗？");
        eb.confirmButton = Button("Confirm", eb.transform, "退出");
        eb.cancelButton = Button("Cancel", eb.transform, "取消");
        eb.gameObject.SetActive(false);
        return eb;
    }

    /// <summary>A GroupUIManager on the object, with the groups given as key and objects.</summary>
    public static GroupUIManager Groups(GameObject go, params (string key, GameObject[] objs)[] groups)
    {
        var g = go.AddComponent<GroupUIManager>();
        g.uiGroupList = new System.Collections.Generic.List<GroupUIManager.UIGroup>();
        foreach (var (key, objs) in groups) g.uiGroupList.Add(new GroupUIManager.UIGroup { key = key, groupObjs = new System.Collections.Generic.List<GameObject>(objs) });
        return g;
    }

    /// <summary>An effect prefab: a particle system that plays for its duration.</summary>
    public static GameObject EffectPrefab(string name, float duration = 2) => Prefab(() =>
    {
        var ps = Add<ParticleSystem>(name);
        ps.duration = duration;
        return ps.gameObject;
    });

    /// <summary>An EffectManager holding one effect prefab per key, playing under an "Effects" object.</summary>
    public static EffectManager Effects(params string[] keys)
    {
        var em = Add<EffectManager>("EffectManager");
        em.effectParent = Go("Effects").transform;
        em.effectClasses = new System.Collections.Generic.List<EffectManager.EffectClass>();
        foreach (var k in keys) em.effectClasses.Add(new EffectManager.EffectClass { key = k, effectObj = EffectPrefab(k) });
        return em;
    }
}
