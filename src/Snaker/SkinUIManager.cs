/*
 * Runs the skin screen. On enable it shows the player's current skin, name, level, rank badge and
 * coins, then builds the scrolling list of skins in rows of six; on disable it destroys those rows
 * so the next enable rebuilds them. Each slot reports selection to OnSelectedSnaker, which scrolls
 * to its row and previews the skin through SetSnakerExterior. Clicks go to OnClickSnaker, which
 * equips an owned skin or, after confirmation, buys an unowned one with coins and then equips it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Snaker
{
    public class SkinUIManager : MonoBehaviour
    {
        public Image outCircle;
        public Image insideCircle;
        public Image headImg;
        public Image faceImg;
        public Image neckImg;
        public Image bodyImg;
        public Image rankImg;
        public Image rankBgImg;
        public Text nameTxt;
        public Text levelTxt;
        public Text coinNumTxt;
        public GameObject snakerGroupPrefab;
        public GameObject upArrowObj, downArrowObj;
        public ScrollRect scrollRect;

        SnakerSkin currentSelected;

        int rowCount = 6;

        void OnEnable()
        {
            HeadPictureData hd = GameData.GetHead(GameData.CurrentHead);

            SetSnakerExterior(GameData.GetSnaker(GameData.CurrentSnaker));

            nameTxt.text = GameData.PlayerName;

            // Rank goes by level in bands of 25: below 25 uses index 0, 25 to 49 index 1, 50 to 74
            // index 2, and 75 and above index 3. For example, level 60 gets index 2.
            int level = GameData.GetLevelByExperience(GameData.Experience);

            //显示段位
            if (level < 25)
            {
                rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[0];
                rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[0];
            }
            else if (level < 50)
            {
                rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[1];
                rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[1];
            }
            else if (level < 75)
            {
                rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[2];
                rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[2];
            }
            else
            {
                rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[3];
                rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[3];
            }
            rankImg.SetNativeSize();

            levelTxt.text = level.ToString();

            coinNumTxt.text = GameData.GameCoin.ToString();

            CreateSnakers();
        }

        void ShowHead(HeadPictureData headData)
        {
            outCircle.color = headData.outCircleColor;
            insideCircle.color = headData.insideCircleColor;
            headImg.sprite = headData.headSprite;
            headImg.SetNativeSize();
        }

        void SetSnakerExterior(SnakerData se)
        {
            // Tints are reset to white first so a previous skin's colours don't carry over when
            // addColor is false.
            headImg.color = Color.white;
            neckImg.color = Color.white;
            bodyImg.color = Color.white;

            // Without a head sprite, the head is drawn with body2 tinted bodyColor2, plus the face
            // overlay if there is one. With a head sprite, it is used untinted and the face is
            // hidden.
            if (se.headSprite == null)
            {
                headImg.sprite = se.body2;
                headImg.SetNativeSize();
                headImg.color = se.bodyColor2;
                if (se.faceSprite != null)
                {
                    faceImg.sprite = se.faceSprite;
                    faceImg.SetNativeSize();
                    faceImg.enabled = true;
                }
                else
                {
                    faceImg.enabled = false;
                }
            }
            else
            {
                headImg.sprite = se.headSprite;
                headImg.SetNativeSize();
                faceImg.enabled = false;
            }

            // Without a neck sprite, the neck and body use body1 and body2; with one, the neck
            // uses it and the body uses body1. Tints apply only when addColor is set.
            if (se.neckSprite == null)
            {
                neckImg.sprite = se.body1;
                neckImg.SetNativeSize();
                if (se.addColor)
                {
                    neckImg.color = se.bodyColor1;
                }
                bodyImg.sprite = se.body2;
                bodyImg.SetNativeSize();
                if (se.addColor)
                {
                    bodyImg.color = se.bodyColor2;
                }
            }
            else
            {
                neckImg.sprite = se.neckSprite;
                neckImg.SetNativeSize();
                bodyImg.sprite = se.body1;
                bodyImg.SetNativeSize();
                if (se.addColor)
                {
                    bodyImg.color = se.bodyColor1;
                }
            }

            headImg.transform.localPosition = new Vector3(se.headOffset.x, se.headOffset.y, 0);
            neckImg.transform.localPosition = new Vector3(se.neckOffset.x, se.neckOffset.y, 0);
            bodyImg.transform.localPosition = new Vector3(se.bodyOffset.x, se.bodyOffset.y, 0);
        }

        void CreateSnakers()
        {
            int groupCount = 0;
            int currentCount = 0;
            List<SnakerData> snakerCreateList = new List<SnakerData>();

            List<SnakerData> tmpList = GameData.GetSortSnakerList(Singleton<GameManager>.Instance.snakerDataList);
            // Walks the sorted list, collecting entries into snakerCreateList and creating a row
            // when the list reaches six entries or the last entry. For example, with 14 skins,
            // rows 1 and 2 get six each through the full-row branch, and after two more entries 12
            // + 2 == 14 sends row 3 with two skins through the last-entry branch. An empty list
            // creates no rows.
            while (groupCount * rowCount + currentCount < tmpList.Count)
            {
                currentCount++;
                snakerCreateList.Add(tmpList[groupCount * rowCount + currentCount - 1]);
                if (groupCount * rowCount + currentCount == tmpList.Count)
                {
                    groupCount++;
                    GameObject go = Instantiate(snakerGroupPrefab);
                    go.transform.SetParent(scrollRect.content);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    SkinGroupUI sg = go.GetComponent<SkinGroupUI>();
                    sg.Init(groupCount, snakerCreateList, OnSelectedSnaker, OnClickSnaker);
                }
                else if (currentCount == rowCount)
                {
                    groupCount++;
                    GameObject go = Instantiate(snakerGroupPrefab);
                    go.transform.SetParent(scrollRect.content);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    SkinGroupUI sg = go.GetComponent<SkinGroupUI>();
                    sg.Init(groupCount, snakerCreateList, OnSelectedSnaker, OnClickSnaker);
                    currentCount = 0;
                    // The list can be cleared and reused because SkinGroupUI.Init has already
                    // handed each entry to its slot.
                    snakerCreateList.Clear();
                }
            }
            // Content height is 100 plus 240 per row; for example, 14 skins give 3 rows and a
            // height of 820.
            scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, 100 + 240 * Mathf.CeilToInt((float)tmpList.Count / rowCount));
        }

        public void OnSelectedSnaker(SnakerSkin ss)
        {
            // Rows are numbered from 1, so 14 skins give a maxGroup of 3. The first row scrolls to
            // the top and the last to the bottom. Other rows set the content's y to 240 × (row −
            // 2), so row 3 gives 240. With a single row, the first branch wins.
            int maxGroup = Mathf.CeilToInt((float)(Singleton<GameManager>.Instance.snakerDataList.Count) / rowCount);
            if (ss.skinGroup.group == 1)
            {
                //滑动条顶部
                scrollRect.verticalNormalizedPosition = 1;
                upArrowObj.SetActive(false);
                downArrowObj.SetActive(true);
            }
            else if (ss.skinGroup.group == maxGroup)
            {
                //滑动条底部
                scrollRect.verticalNormalizedPosition = 0;
                upArrowObj.SetActive(true);
                downArrowObj.SetActive(false);
            }
            else
            {
                scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, 240 * (ss.skinGroup.group - 2), scrollRect.content.localPosition.z);
                upArrowObj.SetActive(true);
                downArrowObj.SetActive(true);
            }

            // Only the first selected slot is stored here; after that, currentSelected changes
            // only when a skin is equipped in OnClickSnaker.
            if (currentSelected == null)
            {
                currentSelected = ss;
            }
            SetSnakerExterior(ss.snakerData);
        }

        public void OnClickSnaker(SnakerSkin selected)
        {
            // Clicking the skin already in use does nothing, not even the sound.
            if (GameData.CurrentSnaker == selected.snakerData.id)
            {
                return;
            }
            if (!GameData.CheckSnakerIsOwner(selected.snakerData.id))
            {
                // For an unowned skin, a confirm box shows the price for its quality and its name.
                // Coins are checked only when the player confirms, and a shortfall offers to open
                // the coin shop after 0.2 s.
                MessageBox.OpenMessageBox(transform.parent.parent, string.Format("确定花费{0}金币购买{1}皮肤吗？", string.Format("<color=#FF5C38FF>{0}</color>", GameData.qualityPrice[selected.snakerData.quality].ToString()), string.Format("<color=#9AC730FF>{0}</color>", selected.snakerData.name)), 2, () =>
                    {
                        if (GameData.GameCoin < GameData.qualityPrice[selected.snakerData.quality])
                        {
                            MessageBox.OpenMessageBox(transform.parent.parent, "金币不足，是否前往金币商店？", 2, () =>
                            {
                                Invoke("LoadShop", 0.2f);
                            },null,new Vector3(269,33,0));
                        }
                        else
                        {
                            GameData.GameCoin -= GameData.qualityPrice[selected.snakerData.quality];
                            GameData.AddSnaker(selected.snakerData.id);
                            // After paying and adding the skin, the recursive call finds it owned
                            // and equips it through the else branch.
                            OnClickSnaker(selected);

                            coinNumTxt.text = GameData.GameCoin.ToString();
                        }
                    },null,new Vector3(269,33,0));
            }
            else
            {
                GameData.CurrentSnaker = selected.snakerData.id;
                // The stored slot and the clicked slot are both redrawn so each reflects the new
                // CurrentSnaker.
                if (currentSelected != null)
                    currentSelected.SetSnakerInSkin(currentSelected.snakerData);
                selected.SetSnakerInSkin(selected.snakerData);
                currentSelected = selected;
            }


            Singleton<AudioManager>.Instance.PlayOK();
        }

        void LoadShop()
        {
            Singleton<GameManager>.Instance.menuUIManager.LoadShop();
        }

        void OnDisable()
        {
            // Removing the rows here keeps the next OnEnable from stacking a second set onto the
            // old ones; DestroyImmediate removes them at once rather than at the end of the frame.
            SkinGroupUI[] sgs = scrollRect.content.GetComponentsInChildren<SkinGroupUI>();
            foreach (SkinGroupUI obj in sgs)
            {
                DestroyImmediate(obj.gameObject);
            }
        }
    }
}
