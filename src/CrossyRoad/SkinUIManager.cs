/*
 * Runs the skin screen. On enable it fills the player header (name, level, a rank picked from the
 * level, owned-skin count) and builds the scroll list of roles in SkinGroupUI rows of six. Cells
 * report selection to OnSelectedRole, which shows the matching 3D model, and clicks to
 * OnClickRole, which buys a locked role for coins after confirmation or equips an owned one and
 * redraws the old and new cells. currentSelected holds the cell drawn as in use, and OnDisable
 * destroys all rows so the next enable rebuilds them from current data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CrossyRoad
{
    public class SkinUIManager : MonoBehaviour
    {

        // 玩家头像、等级、名字、蛇皮肤展示列表
        public GameObject[] playerModels;
        public Image rankImg, rankBgImg;
        public Text nameTxt, levelTxt, skinNumTxt;
        public GameObject groupPrefab;
        public GameObject upArrowObj;           // 上箭头物体，滚动自动关闭
        public GameObject downArrowObj;         // 下箭头物体，滚动自动关闭
        public ScrollRect scrollRect;

        // 当前选中的条目
        SkinItemUI currentSelected;
        /// <summary>
        /// Number of cells per row; inside CreateRoles a local counter of the same name shadows it,
        /// so the field is read there as this.rowCount.
        /// </summary>
        int rowCount = 6;

        void OnEnable()
        {
            nameTxt.text = GameData.PlayerName;
            int level = GameData.GetLevelByExperience(GameData.Experience);

            // 由于经验决定不了段位，用经验值推测当前等级以此决定段位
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
            // Shows owned roles against the total, such as 5/14.
            skinNumTxt.text = string.Format("<color=#3DBFC2FF>{0}</color><color=#FF5C38FF>/{1}</color>", GameData.GetRoleOwnerCount(), Singleton<GameManager>.Instance.roleDataList.Count);
            CreateRoles();
        }

        // 初始化显示界面条目
        void CreateRoles()
        {
            // After the loop, content height is set to 300 per row plus 20: 14 roles give
            // ceil(14/6) = 3 rows, so 920.
            int colCount = 0, rowCount = 0;

            // 暂存显示的物体
            List<RoleData> tempSkin = new List<RoleData>();

            // Walks the role list by flat index row * 6 + col, gathering roles into tempSkin and
            // emitting a row when it is full or the list ends. With 14 roles, rows of 6 and 6 are
            // emitted when their columns fill and the last two when the index reaches 14; with 12
            // roles the end check fires first on the second full row.
            while (rowCount * this.rowCount + colCount < Singleton<GameManager>.Instance.roleDataList.Count)
            {
                colCount++;
                tempSkin.Add(Singleton<GameManager>.Instance.roleDataList[rowCount * this.rowCount + colCount - 1]);

                // 结束当前行
                if (rowCount * this.rowCount + colCount == Singleton<GameManager>.Instance.roleDataList.Count)
                {
                    rowCount++;
                    // 创建一行物体
                    GameObject groupItem = Instantiate(groupPrefab);
                    // Parented under the scroll content, then position and scale are reset so the
                    // row sits at the content's origin at unit scale.
                    groupItem.transform.SetParent(scrollRect.content);
                    groupItem.transform.localPosition = Vector3.zero;
                    groupItem.transform.localScale = Vector3.one;

                    SkinGroupUI ssUI = groupItem.GetComponent<SkinGroupUI>();
                    // Only reached at the end of the list, so tempSkin is not cleared and the loop
                    // ends.
                    ssUI.Init(rowCount, tempSkin, OnSelectedRole, OnClickRole);	// 创建行组件
                }
                // 结束当前行 or 结束当前列
                else if (colCount == this.rowCount)
                {
                    rowCount++;
                    // 创建一行物体
                    GameObject groupItem = Instantiate(groupPrefab);
                    groupItem.transform.SetParent(scrollRect.content);
                    groupItem.transform.localPosition = Vector3.zero;
                    groupItem.transform.localScale = Vector3.one;

                    SkinGroupUI ssUI = groupItem.GetComponent<SkinGroupUI>();
                    ssUI.Init(rowCount, tempSkin, OnSelectedRole, OnClickRole);
                    colCount = 0;

                    // Clearing after Init is fine because the cells keep their RoleData, not this
                    // list.
                    tempSkin.Clear();
                }
            }

            // 设置滚动内容高度
            scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x,
                300 * Mathf.CeilToInt(Singleton<GameManager>.Instance.roleDataList.Count * 1.0f / this.rowCount) + 20);
        }

        // 选中UI条目操作
        public void OnSelectedRole(SkinItemUI ss)
        {
            // 展示条目场景
            ShowRole(ss);

            // 如果没有选过任何皮肤，默认拥有选中的皮肤
            if (currentSelected == null)
            {
                // The first cell selected becomes currentSelected, so a later equip can redraw it
                // without the in-use label.
                currentSelected = ss;
            }
        }

        // 添加玩家模型进入场景
        void ShowRole(SkinItemUI ss)
        {
            for (int i = 0; i < playerModels.Length; i++)
            {
                // modelIndex picks the single entry in playerModels that stays active; all others
                // are hidden.
                playerModels[i].SetActive(i == ss.roleData.modelIndex); // 对应模型展示
            }
        }

        // 鼠标或键盘上的按键按下事件，点击
        public void OnClickRole(SkinItemUI selected)
        {
            // 如果点击当前已拥有的角色
            if (GameData.CurrentRole == selected.roleData.id)	// 防止因为每次购买或者进入游戏都赋值不对的currentSelected
            {
                // Clicking the equipped role does nothing, not even the confirm sound.
                return;
            }

            // 如果没拥有
            if (!GameData.CheckRoleIsOwner(selected.roleData.id))
            {
                // cost 花费的金币
                MessageBox.OpenMessageBox(transform.parent.parent, string.Format("确定花费{0}金币购买{1}皮肤吗？", string.Format("<color=#FF5C38FF>{0}</color>", GameData.qualityPrice[selected.roleData.quality].ToString()), string.Format("<color=#9AC730FF>{0}</color>", selected.roleData.name)), 2,
                    () =>
                    {
                        // 金币不足
                        if (GameData.GameCoin < GameData.qualityPrice[selected.roleData.quality])
                        {
                            // The shop is opened through an Invoke 0.2 s later rather than
                            // directly from the callback.
                            MessageBox.OpenMessageBox(transform.parent.parent, "金币不足，是否前往金币商店？", 2,
                                () => { Invoke("LoadShop", 0.2f); },
                                null, new Vector3(269f, 33f, 0));
                        }
                        else
                        {
                            GameData.GameCoin -= GameData.qualityPrice[selected.roleData.quality];
                            Singleton<PlayerDataUI>.Instance.UpdateCoin();
                            GameData.AddRole(selected.roleData.id);
                            // The recursive call now finds the role owned and takes the equip
                            // branch, making the purchase the current role and playing the confirm
                            // sound again.
                            OnClickRole(selected);					// 递归
                            skinNumTxt.text = string.Format("<color=#3DBFC2FF>{0}</color><color=#FF5C38FF>/{1}</color>",
                                GameData.GetRoleOwnerCount(), Singleton<GameManager>.Instance.roleDataList.Count);
                        }
                    }, null, new Vector3(269f, 33f, 0));
            }
            else
            {
                // Equips the role, then redraws the previous cell without the in-use label and the
                // new one with it.
                GameData.CurrentRole = selected.roleData.id;

                if (currentSelected != null)
                {
                    currentSelected.SetRoleInSkin(currentSelected.roleData);
                }

                // 更换已拥有的角色
                selected.SetRoleInSkin(selected.roleData);
                currentSelected = selected;
            }

            // 选中的确认音
            Singleton<AudioManager>.Instance.PlayOK();
        }

        void LoadShop()
        {
            Singleton<MenuUIManager>.Instance.LoadShop();
        }

        //OnDisable()中手动调用DestroyImmediate()方法来销毁所有的实例显示
        void OnDisable()
        {
            // Rows are destroyed immediately rather than at frame end, so a re-enable in the same
            // frame does not find old rows still under the content.
            SkinGroupUI[] ssUIs = scrollRect.content.GetComponentsInChildren<SkinGroupUI>();
            foreach (SkinGroupUI item in ssUIs)
            {
                DestroyImmediate(item.gameObject);
            }
        }
    }
}
