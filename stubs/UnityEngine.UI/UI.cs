// Stand-in for Unity's UI classes (UnityEngine.UI): graphics as recorded state (text, sprite, colour,
// material), Selectable/Button with onClick, ScrollRect and Outline values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        Material mat;
        public virtual Material material { get { return mat; } set { mat = value; } }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public void SetAllDirty() { }
        public void SetNativeSize() { }
        /// <summary>
        /// Sets the alpha on the color field at once. Unity instead fades the CanvasRenderer's
        /// alpha over the duration and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
    }
    public class MaskableGraphic : Graphic { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true;
        public float lineSpacing = 1;
        /// <summary>
        /// An estimate from the character count, not from font glyphs as Unity measures it: "Play"
        /// at size 14 gives 4 × 14 × 0.6 = 33.6.
        /// </summary>
        public float preferredWidth => text.Length * fontSize * 0.6f;
        public float preferredHeight => fontSize;
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        /// <summary>
        /// In this stub overrideSprite is the same field as sprite. In Unity, setting it leaves
        /// sprite unchanged, and clearing it falls back to sprite.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1;
        public bool fillClockwise = true, preserveAspect;
        public int fillOrigin;
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class BaseMeshEffect : UIBehaviour { }
    public class Outline : BaseMeshEffect
    {
        public Color effectColor = Color.black;
        public Vector2 effectDistance = new Vector2(1, -1);
        public bool useGraphicAlpha = true;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors;
        public Navigation navigation;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        /// <summary>
        /// Ignores CanvasGroup.interactable on parent objects, which Unity's IsInteractable also
        /// checks.
        /// </summary>
        public bool IsInteractable() => interactable && enabled;
    }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a click or a Submit on the selected button does: runs onClick when active and interactable.</summary>
        public void Press()
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on != value) { on = value; onValueChanged.Invoke(value); } } }
    }
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public float horizontalNormalizedPosition, verticalNormalizedPosition = 1, elasticity = 0.1f, scrollSensitivity = 1;
        /// <summary>
        /// These are stored values only, and setting them moves no content. Unity derives them from
        /// the content and viewport rects.
        /// </summary>
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public void StopMovement() { velocity = Vector2.zero; }
    }
    public class LayoutGroup : UIBehaviour { public int padding; }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; }
    public class HorizontalLayoutGroup : LayoutGroup { public float spacing; }
    public class VerticalLayoutGroup : LayoutGroup { public float spacing; }
    public class ContentSizeFitter : UIBehaviour { }
    public class CanvasScaler : UIBehaviour { }
    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
    }
    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}
