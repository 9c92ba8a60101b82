/*
 * Drives the avatar-head selection screen. On enable it shows the currently chosen head, the
 * player's name, level and coin count, and a rank badge chosen by level. It then builds rows of
 * head thumbnails inside the scroll view, six per row. Each row is a SkinGroupUI given two
 * callbacks. OnSelectedHead scrolls so the highlighted row is visible and previews that head,
 * while OnClickHead equips an owned head and moves the selection marker. OnDisable destroys the
 * rows so the next enable rebuilds them from current data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Snaker;

namespace Snaker
{
    public class HeadUIManager : MonoBehaviour
    {
        public Image outCircle;

        public Image insideCircle;

        public Image headImg;

        public GameObject notGetObj;

        public Image rankImg;

        public Image rankBgImg;

        public Text nameTxt;

        public Text levelTxt;

        public Text coinNumTxt;

        public GameObject headGroupPrefab;

        public GameObject upArrowObj;

        public GameObject downArrowObj;

        public ScrollRect scrollRect;

        /// <summary>
        /// Entry whose selection marker is shown; OnClickHead clears its marker before marking the
        /// newly equipped entry.
        /// </summary>
        private SnakerSkin currentSelected;

        /// <summary>
        /// Heads per row; also used to compute the row count and the content height.
        /// </summary>
        private int rowCount = 6;

        private void OnEnable()
        {
            var headData = GameData.GetHead(GameData.CurrentHead);
            this.ShowHead(headData);
            this.nameTxt.text = GameData.PlayerName;
            int level = GameData.GetLevelByExperience(GameData.Experience);
            // Rank tiers by level: below 25 uses index 0, 25 to 49 index 1, 50 to 74 index 2, and
            // 75 or more index 3. rankSprites and rankBgColor therefore need at least four
            // entries.
            if (level < 25)
            {
                this.rankImg.sprite = GameManager.Instance.rankSprites[0];
                this.rankBgImg.color = GameManager.Instance.rankBgColor[0];
            }
            else if(level < 50)
            {
                this.rankImg.sprite = GameManager.Instance.rankSprites[1];
                this.rankBgImg.color = GameManager.Instance.rankBgColor[1];
            }
            else if(level < 75)
            {
                this.rankImg.sprite = GameManager.Instance.rankSprites[2];
                this.rankBgImg.color = GameManager.Instance.rankBgColor[2];
            }
            else
            {
                this.rankImg.sprite = GameManager.Instance.rankSprites[3];
                this.rankBgImg.color = GameManager.Instance.rankBgColor[3];
            }
            this.rankImg.SetNativeSize();
            this.levelTxt.text = level.ToString();
            this.coinNumTxt.text = GameData.GameCoin.ToString();
            this.CreateHeadPictures();
        }

        /// <summary>
        /// Fills the large preview from headData; notGetObj is shown when the player does not own
        /// this head.
        /// </summary>
        private void ShowHead(HeadPictureData headData)
        {
            this.outCircle.color = headData.outCircleColor;
            this.insideCircle.color = headData.insideCircleColor;
            this.headImg.sprite = headData.headSprite;
            this.headImg.SetNativeSize();
            if(GameData.CheckHeadIsOwner(headData.id))
            {
                MaterialManager.SetNormalMat(this.headImg);
                this.notGetObj.SetActive(false);
            }
            else
            {
                MaterialManager.SetNormalMat(this.headImg);
                this.notGetObj.SetActive(true);
            }
        }

        /// <summary>
        /// Walks headPicDataList once, batching entries into tempList and spawning a row each time
        /// six are collected or the last entry is reached. groupCount*rowCount+skinCount is the
        /// number consumed so far. For example, 14 heads give rows 1 to 3 holding 6, 6 and 2.
        /// </summary>
        private void CreateHeadPictures()
        {
            int skinCount = 0;
            int groupCount = 0;
            List<HeadPictureData> tempList = new List<HeadPictureData>();
            while (groupCount * this.rowCount + skinCount < GameManager.Instance.headPicDataList.Count)
            {
                skinCount++;
                tempList.Add(GameManager.Instance.headPicDataList[groupCount * this.rowCount + skinCount - 1]);
                // The last-entry check comes first, so a list that ends exactly on a full row
                // spawns its final row here and not in the branch below; the loop then ends
                // without clearing tempList.
                if (groupCount * this.rowCount + skinCount == GameManager.Instance.headPicDataList.Count)
                {
                    groupCount++;
                    GameObject skinGroup = GameObject.Instantiate(headGroupPrefab) as GameObject;
                    skinGroup.transform.SetParent(this.scrollRect.content);
                    skinGroup.transform.localPosition = Vector3.zero;
                    skinGroup.transform.localScale = Vector3.one;
                    SkinGroupUI sgu = skinGroup.GetComponent<SkinGroupUI>();
                    sgu.Init(groupCount, tempList, this.OnSelectedHead, this.OnClickHead);
                }
                else if (skinCount == this.rowCount)
                {
                    groupCount++;
                    GameObject skinGroup = GameObject.Instantiate(headGroupPrefab) as GameObject;
                    skinGroup.transform.SetParent(this.scrollRect.content);
                    skinGroup.transform.localPosition = Vector3.zero;
                    skinGroup.transform.localScale = Vector3.one;
                    SkinGroupUI sgu = skinGroup.GetComponent<SkinGroupUI>();
                    sgu.Init(groupCount, tempList, this.OnSelectedHead, this.OnClickHead);
                    skinCount = 0;
                    // tempList is reused for the next row once Init has received it.
                    tempList.Clear();
                }
            }
            // Content height is 100 plus 240 per row; 14 heads give ceil(14/6) = 3 rows, so 100 +
            // 240*3 = 820.
            this.scrollRect.content.sizeDelta = new Vector2(this.scrollRect.content.sizeDelta.x, 100 + 240 * Mathf.CeilToInt(GameManager.Instance.headPicDataList.Count * 1f / this.rowCount));
        }

        public void OnSelectedHead(SnakerSkin ss)
        {
            // Number of rows, computed the same way as in CreateHeadPictures.
            int groupCount = Mathf.CeilToInt(GameManager.Instance.headPicDataList.Count * 1f / this.rowCount);
            // The first row scrolls to the top and the last row to the bottom. A middle row N
            // places the content at y = 240*(N-2), so row 3 sits at 240, and both arrows are
            // shown.
            if(ss.skinGroup.group == 1)
            {
                this.scrollRect.verticalNormalizedPosition = 1;
                this.upArrowObj.SetActive(false);
                this.downArrowObj.SetActive(true);
            }
            else if(ss.skinGroup.group == groupCount)
            {
                this.scrollRect.verticalNormalizedPosition = 0;
                this.upArrowObj.SetActive(true);
                this.downArrowObj.SetActive(false);
            }
            else
            {
                this.scrollRect.content.localPosition = new Vector3(this.scrollRect.content.localPosition.x, 240 * (ss.skinGroup.group - 2), this.scrollRect.content.localPosition.z);
                this.upArrowObj.SetActive(true);
                this.downArrowObj.SetActive(true);
            }

            this.ShowHead(ss.headData);

            // Only the first highlighted entry is recorded, so OnClickHead has a marker to clear;
            // later highlights leave currentSelected unchanged.
            if(this.currentSelected == null)
            {
                this.currentSelected = ss;
            }
        }

        public void OnClickHead(SnakerSkin selected)
        {
            // Clicking the already equipped head, or one the player does not own, does nothing,
            // not even the confirm sound.
            if (GameData.CurrentHead == selected.headData.id)
            {
                return;
            }
            if(!GameData.CheckHeadIsOwner(selected.headData.id))
            {
                return;
            }
            // Writes the choice straight to GameData.CurrentHead before swapping the markers.
            GameData.CurrentHead = selected.headData.id;
            if (this.currentSelected != null)
            {
                this.currentSelected.SelectHead(false);
            }
            selected.SelectHead(true);
            this.currentSelected = selected;
            AudioManager.Instance.PlayOK();
        }

        private void OnDisable()
        {
            // DestroyImmediate removes the rows at once rather than at the end of the frame, so a
            // re-enable in the same frame does not find the old rows next to new ones.
            SkinGroupUI[] skinGroups = scrollRect.content.GetComponentsInChildren<SkinGroupUI>();
            foreach(var sg in skinGroups)
            {
                DestroyImmediate(sg.gameObject);
            }
        }
    }
}
