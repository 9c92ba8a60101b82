/*
 * Looks up a menu key in an inspector-filled list and tells the EventSystem which object to
 * select. If the key is unknown or its object is unset, the current selection stays unchanged, and
 * on duplicate keys the first entry wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///设置不同界面的默认选中物体，用于使用鼠标/触屏和手柄的情况
/// </summary>
public class EventSystemSelectObjManager : MonoBehaviour
{
    [Serializable]
    public class MenuSelectObj
    {
        //游戏菜单，不仅仅是菜单UI界面，包括游戏主菜单和游戏菜单
        public string key;
        //对应的物体
        public GameObject selectObj;
    }

    public EventSystem eventSystem;
    public List<MenuSelectObj> menuSelectObjList;

    /// <summary>
    ///  设置当前菜单
    /// </summary>
    /// <param name="menu"></param>
    public void SetCurrentMenu(string menu)
    {
        MenuSelectObj tempObj = menuSelectObjList.Find(obj => obj.key == menu);
        if (tempObj != null && tempObj.selectObj != null)
        {
            eventSystem.SetSelectedGameObject(tempObj.selectObj);
        }
    }
}
