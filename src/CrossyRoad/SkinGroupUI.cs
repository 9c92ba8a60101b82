/*
 * Fills one row of skin cells from a list of role or head data, storing the row number in group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace CrossyRoad
{
    public class SkinGroupUI : MonoBehaviour
    {
        public int group;
        public SkinItemUI[] ssUI;

        public void Init(int _group, List<RoleData> roleDataList, System.Action<SkinItemUI> onSelect, System.Action<SkinItemUI> onClick)
        {
            group = _group;
            // Cells past the end of the list are hidden, so a short last row shows only its items;
            // list entries beyond ssUI.Length are not shown.
            for (int i = 0; i < ssUI.Length; i++)
            {
                ssUI[i].gameObject.SetActive(i < roleDataList.Count);
                if (i < roleDataList.Count)
                {
                    ssUI[i].InitRoleInSkin(this, roleDataList[i], onSelect, onClick);
                }
            }
        }

        /// <summary>
        /// Same as the role overload, but each cell is set up as a head picture.
        /// </summary>
        public void Init(int _group, List<HeadPictureData> headDataList, System.Action<SkinItemUI> onSelect, System.Action<SkinItemUI> onClick)
        {
            group = _group;
            for (int i = 0; i < ssUI.Length; i++)
            {
                ssUI[i].gameObject.SetActive(i < headDataList.Count);
                if (i < headDataList.Count)
                {
                    ssUI[i].InitHeadInSkin(this, headDataList[i], onSelect, onClick);
                }
            }
        }
    }
}
