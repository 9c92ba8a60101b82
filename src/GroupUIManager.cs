using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides named groups of UI objects. Scripts reach it with SendMessage("ShowUIGroup",
/// key) and the like on the object that carries it.
/// </summary>
public class GroupUIManager : MonoBehaviour
{
    [Serializable]
    public class UIGroup
    {
        //界面组的名字
        public string key;
        //组内的物体
        public List<GameObject> groupObjs;
    }

    public List<UIGroup> uiGroupList;

    /// <summary>
    /// Shows the group and hides every other group; the others are hidden first, so an object in
    /// both stays shown.
    /// </summary>
    public void ShowUIGroup(string key)
    {
        foreach (UIGroup group in uiGroupList)
        {
            if (group.key != key)
                SetGroupActive(group, false);
        }
        AddUIGroup(key);
    }

    /// <summary>
    /// Shows the group and leaves the others as they are.
    /// </summary>
    public void AddUIGroup(string key)
    {
        SetGroupActive(uiGroupList.Find(obj => obj.key == key), true);
    }

    public void HideUIGroup(string key)
    {
        SetGroupActive(uiGroupList.Find(obj => obj.key == key), false);
    }

    public void HideAllUIGroup()
    {
        foreach (UIGroup group in uiGroupList)
            SetGroupActive(group, false);
    }

    private void SetGroupActive(UIGroup group, bool active)
    {
        foreach (GameObject obj in group.groupObjs)
            obj.SetActive(active);
    }
}
