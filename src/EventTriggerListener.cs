/*
 * Get returns the listener already on the object or adds one, so every caller shares the same two
 * delegates. Select and deselect are forwarded with the object itself, not the event data. An
 * unassigned delegate is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the EventSystem's selection events of one object into delegates that take the object.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onSelect;
    public VoidDelegate onDeSelect;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
            onSelect(gameObject);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        if (onDeSelect != null)
            onDeSelect(gameObject);
    }
}
