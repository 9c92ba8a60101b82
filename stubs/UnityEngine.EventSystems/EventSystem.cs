// Stand-in for Unity's event system (UnityEngine.EventSystems): the current selection with
// ISelectHandler/IDeselectHandler, and "Submit" on the selected object clicking its Button, as Unity's
// input module does. Moving the selection with the arrows is the host's `select` command.
using System.Linq;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem es) { eventSystem = es; }
        public EventSystem eventSystem;
        public GameObject selectedObject => eventSystem?.currentSelectedGameObject;
        public bool used;
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position, delta;
        public GameObject pointerPress, pointerEnter;
    }
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem es) : base(es) { }
        public Vector2 moveVector;
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem cur;
        static EventSystem() { Engine.ResetHooks.Add(() => cur = null); }
        /// <summary>
        /// Unity takes current from its list of enabled event systems, while this stub falls back
        /// to a scene search when none is set.
        /// </summary>
        public static EventSystem current { get { return cur ? cur : (cur = FindObjectOfType<EventSystem>()); } set { cur = value; } }
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        GameObject selected;
        public GameObject currentSelectedGameObject => selected ? selected : null;
        public bool alreadySelecting { get; private set; }

        void OnEnable() { if (!cur) cur = this; }
        void Start() { if (firstSelectedGameObject && !selected) SetSelectedGameObject(firstSelectedGameObject); }

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject go, BaseEventData data)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + go + "while already selecting an object."); return; }
            if (go == selected) return;
            alreadySelecting = true;
            var old = selected;
            selected = go;
            if (old) foreach (var h in old.GetComponents<IDeselectHandler>().ToList()) h.OnDeselect(data);
            if (go) foreach (var h in go.GetComponents<ISelectHandler>().ToList()) h.OnSelect(data);
            alreadySelecting = false;
        }

        void Update()
        {
            if (current != this || !sendNavigationEvents || !selected || !selected.activeInHierarchy) return;
            // In Unity the input module, not the event system, sends Submit, and a Button answers
            // it through its own ISubmitHandler. Here the event system does both and presses the
            // Button directly.
            if (Input.GetButtonDown("Submit"))
            {
                var data = new BaseEventData(this);
                foreach (var h in selected.GetComponents<ISubmitHandler>().ToList()) h.OnSubmit(data);
                var b = selected.GetComponent<Button>();
                if (b != null) b.Press();
            }
        }
    }
    public class BaseInputModule : UIBehaviour { }
    /// <summary>
    /// Empty here, while Unity's StandaloneInputModule reads input and sends pointer, move, submit
    /// and cancel events.
    /// </summary>
    public class StandaloneInputModule : BaseInputModule { }
    /// <summary>
    /// The listed members keep Unity's numbers, but Unity's drag, scroll, move and cancel types are
    /// absent.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Select = 9, Deselect = 10, Submit = 15 }
    /// <summary>Runs the entries wired for an event (as a scene wires them) when the event arrives.</summary>
    public class EventTrigger : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler, IPointerClickHandler
    {
        [System.Serializable] public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }
        [System.Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public System.Collections.Generic.List<Entry> triggers = new System.Collections.Generic.List<Entry>();
        void Execute(EventTriggerType id, BaseEventData data) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data); }
        public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Execute(EventTriggerType.Submit, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}
