using System;
using UnityEngine;

/// <summary>
/// A row of up to five lucky boxes; group is the row's number from 1.
/// </summary>
public class BoxGroupUI : MonoBehaviour
{
    public BoxUI[] boxes;
    public int group;

    public void Init(int _group, int boxCount, Action<BoxUI> onSelect, Action<BoxUI> onClick)
    {
        group = _group;
        for (int i = 0; i < boxes.Length; ++i)
        {
            boxes[i].gameObject.SetActive(i < boxCount);
            boxes[i].Init(this, onSelect, onClick);
        }
    }
}
