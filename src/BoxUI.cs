using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One lucky box of a row: selecting it calls onSelect and clicking it calls onClick, with the box.
/// </summary>
public class BoxUI : MonoBehaviour, ISelectHandler
{
    public BoxGroupUI bgu;
    private Action<BoxUI> onSelect;
    private Action<BoxUI> onClick;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    public void Init(BoxGroupUI _bgu, Action<BoxUI> _onSelect, Action<BoxUI> _onClick)
    {
        bgu = _bgu;
        onSelect = _onSelect;
        onClick = _onClick;
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
            onSelect(this);
    }

    public void Click()
    {
        if (onClick != null)
            onClick(this);
    }
}
