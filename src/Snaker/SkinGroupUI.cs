/*
 * Fills one row of skin slots from a list of skin or head-picture data. Slot i is shown and
 * initialised with entry i when the list has one and is hidden otherwise, so entries past
 * ssUI.Length are left out. The group number is kept for SkinUIManager, which reads it through
 * each slot to decide how far to scroll.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Snaker
{
    public class SkinGroupUI : MonoBehaviour
    {
        public SnakerSkin[] ssUI;
        public int group;

        public void Init(int _group, List<SnakerData> snakerDataList, Action<SnakerSkin> onSelect, Action<SnakerSkin> onClick)
        {
            group = _group;
            for (int i = 0; i < ssUI.Length; ++i)
            {
                ssUI[i].gameObject.SetActive(i < snakerDataList.Count);
                if (i < snakerDataList.Count)
                    ssUI[i].InitSnakerInSkin(this, snakerDataList[i], onSelect, onClick);
            }
        }
        public void Init(int _group, List<HeadPictureData> headDataList, Action<SnakerSkin> onSelect, Action<SnakerSkin> onClick)
        {
            group = _group;
            for (int i = 0; i < ssUI.Length; ++i)
            {
                ssUI[i].gameObject.SetActive(i < headDataList.Count);
                if (i < headDataList.Count)
                    ssUI[i].InitHeadInSkin(this,headDataList[i], onSelect, onClick);
            }
        }
    }
}
