/*
 * Draws one cell of the skin screens and of the lucky-draw results. In the skin list,
 * InitRoleInSkin or InitHeadInSkin stores the owning row, the data and two callbacks, then draws
 * the cell as owned and in use, owned, or locked; OnSelectedGameObject and Click forward to those
 * callbacks, so the managing screen decides what selection and clicks do. The lucky-draw methods
 * draw a role, head or coin reward instead, and an already owned role is flipped into its coin
 * value by a real-time coroutine. The GameObject's name is set to the item id, and the new-item
 * check reads it back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace CrossyRoad
{
    public class SkinItemUI : MonoBehaviour
    {
        public Button button;
        public GameObject newObj;
        public GameObject lockObj;
        public Image bgImg;
        public Image headPicImg;
        public Image lockImg;
        public Sprite normalBgSp,selectBgSp;
        public Text nameTxt;
        public Text priceTxt;
        public Outline priceOutline;

        /// <summary>
        /// Head pictures are drawn at 0.3 scale and role sprites at full scale.
        /// </summary>
        Vector3 headSize = new Vector3(0.3f, 0.3f, 1f);
        Vector3 skinSize = Vector3.one;

        public RoleData roleData;
        public HeadPictureData headData;
        public SkinGroupUI skinGroup;

        public Action<SkinItemUI> onSelect;
        public Action<SkinItemUI> onclick;

        /// <summary>
        /// Flip tween played by WaitForShowCoin before the coin sprite is shown.
        /// </summary>
        public TweenRot tr;

        public void InitRoleInSkin(SkinGroupUI _skinGroup, RoleData _roleData, System.Action<SkinItemUI> _onSelect, System.Action<SkinItemUI> _onClick)
        {
            skinGroup = _skinGroup;
            roleData = _roleData;
            onSelect = _onSelect;
            onclick = _onClick;

            SetRoleInSkin(roleData);
        }

        public void InitHeadInSkin(SkinGroupUI _skinGroup, HeadPictureData _headData, System.Action<SkinItemUI> _onSelect, System.Action<SkinItemUI> _onClick)
        {
            skinGroup = _skinGroup;
            headData = _headData;
            onSelect = _onSelect;
            onclick = _onClick;

            SetHeadInSkin(headData);
        }

        // 角色购买界面设置条目信息
        public void SetRoleInSkin(RoleData role)
        {
            // 修改游戏物体名为角色id
            name = role.id;

            # region 交互

            headPicImg.sprite = role.headSprite;
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = skinSize;

            // 如果已经解锁
            if (GameData.CheckRoleIsOwner(role.id))
            {
                lockObj.SetActive(false);

                // The equipped role gets the gold in-use label, the selected background and, 0.02
                // s later, keyboard focus through EventSelect.
                if (role.id.Equals(GameData.CurrentRole))
                {
                    nameTxt.text = string.Format("<color=#FFCC1BFF>{0}(使用中)</color>", role.name);
                    bgImg.sprite = selectBgSp;
                    bgImg.SetNativeSize();
                    Invoke("EventSelect", 0.02f);
                }
                else
                {
                    nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", role.name);
                    bgImg.sprite = normalBgSp;
                    bgImg.SetNativeSize();
                }

                // Both images are set back to the normal material here, which undoes the gray of
                // an earlier locked draw when a purchase redraws this cell.
                MaterialManager.SetNormalMat(bgImg);
                MaterialManager.SetNormalMat(headPicImg);
            }
            else if (role.quality == -1)
            {
                lockObj.SetActive(false);
                nameTxt.text = string.Format("<color=#3F3F3FFF>{0}</color>", role.name);
                MaterialManager.SetGrayMat(bgImg);

                button.interactable = false;
            }
            else
            {
                lockObj.SetActive(true);
                nameTxt.text = string.Format("<color=#3F3F3FFF>{0}</color>", role.name);
                // Locked roles show the coin price looked up by quality in GameData.qualityPrice,
                // the same table SkinUIManager charges from.
                priceTxt.text = string.Format("<color=#FFCC1BFF>{0}金币</color>", GameData.qualityPrice[role.quality].ToString());
                // The channels are given in 0–255 and divided by 255 into Unity's 0–1 colour
                // range.
                priceOutline.effectColor = new Color(162, 61, 0, 255) / 255;
                MaterialManager.SetGrayMat(bgImg);
                MaterialManager.SetGrayMat(headPicImg);
                MaterialManager.SetNormalMat(lockImg);
            }

            // 设置新角色解锁标记
            newObj.SetActive(GameData.CheckIsNewGain(role.id));

            #endregion 交互
        }

        // 抽奖界面设置条目
        public void SetHeadInSkin(HeadPictureData hp)
        {
            name = hp.id;

            #region 交互

            headPicImg.sprite = hp.headSprite;
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = headSize;

            // Heads have two states, owned (in use or not) or not owned; unowned heads show a
            // fixed not-obtained label instead of a price.
            if (GameData.CheckHeadIsOwner(hp.id))
            {
                if (hp.id.Equals(GameData.CurrentHead))
                {

                    nameTxt.text = string.Format("<color=#FFCC1BFF>{0}(使用中)</color>", hp.name);
                    Invoke("EventSelect", 0.02f);
                    bgImg.sprite = selectBgSp;
                    bgImg.SetNativeSize();
                }
                else
                {
                    nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", hp.name);
                    bgImg.sprite = normalBgSp;
                    bgImg.SetNativeSize();
                }

                MaterialManager.SetNormalMat(headPicImg);
                MaterialManager.SetNormalMat(bgImg);
                lockObj.SetActive(false);
            }
            else
            {
                nameTxt.text = string.Format("<color=#3F3F3FFF>{0}</color>", hp.name);
                priceTxt.text = string.Format("<color=#E2E2E2FF>{0}</color>", "未获得");
                priceOutline.effectColor = new Color(63, 63, 63, 255) / 255;
                MaterialManager.SetGrayMat(headPicImg);
                MaterialManager.SetGrayMat(bgImg);
                MaterialManager.SetGrayMat(lockImg);
                lockObj.SetActive(true);
            }

            newObj.SetActive(GameData.CheckIsNewGain(hp.id));

            # endregion 交互
        }

        // 设置抽奖界面角色条目的信息
        public void SetRoleInLuckyDraw(RoleData role)
        {
            name = role.id;
            nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", role.name);
            headPicImg.sprite = role.headSprite;
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = skinSize;

            // 如果拥有
            if (GameData.CheckRoleIsOwner(role.id))
            {
                // In the lucky draw an already owned role is covered by the lock and, after the
                // coroutine's delays, replaced by its coin value.
                lockObj.SetActive(true);

                StartCoroutine(WaitForShowCoin(role));
            }
            // 否则不拥有，显示角色模型没有遮盖
            else
            {
                lockObj.SetActive(false);
            }
        }

        // 等一秒角色条目转下，等待 0.3s 加载角色转化成金币图片，并发射星星特效
        IEnumerator WaitForShowCoin(RoleData role)
        {
            // Timing: one second of reveal, then 0.3 s for the flip tween before the coin sprite
            // replaces the head. Real time, so it also runs in the red packet, which stops time.
            yield return new WaitForSecondsRealtime(1.0f);
            // Rewinds the tween so a cell that has flipped before plays from the start again.
            tr.ResetToBeginning();
            tr.Play();
            yield return new WaitForSecondsRealtime(0.3f);

            // Snaps the rotation back to the tween's starting angle before the sprite swap, so the
            // coin appears at that angle.
            tr.transform.localEulerAngles = tr.from;

            Singleton<EffectManager>.Instance.PlayEffect("StarEffect", transform, Vector3.zero, true); // 播放特效

            SetCoinInLuckyDraw(role);
        }

        // 设置金币
        void SetCoinInLuckyDraw(RoleData role)
        {
            // The coin amount comes from qualityValue[quality] while the sprite is
            // qualityCoins[quality - 1], so quality must be at least 1 here; quality 2 reads
            // qualityValue[2] and qualityCoins[1].
            nameTxt.text = string.Format("<color=#17BEF7FF>金币：{0}</color>", GameData.qualityValue[role.quality]);
            lockObj.SetActive(false);
            headPicImg.sprite = Singleton<GameManager>.Instance.qualityCoins[role.quality - 1];
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = skinSize;
        }

        // 按金币数量设置金币
        public void SetCoinInLuckyDraw(int addCoin)
        {
            nameTxt.text = string.Format("<color=#654434FF>金币：{0}</color>", addCoin);
            lockObj.SetActive(false);
            // 10 coins uses qualityCoins[1], 20 uses [2], and every other amount, such as 0 or 50,
            // falls to [3].
            if (addCoin == 10)
            {
                headPicImg.sprite = Singleton<GameManager>.Instance.qualityCoins[1];
            }
            else if (addCoin == 20)
            {
                headPicImg.sprite = Singleton<GameManager>.Instance.qualityCoins[2];
            }
            else
            {
                headPicImg.sprite = Singleton<GameManager>.Instance.qualityCoins[3];
            }
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = skinSize;
        }

        // 设置头像
        public void SetHeadInLuckyDraw(HeadPictureData hp)
        {
            name = hp.id;
            headPicImg.sprite = hp.headSprite;
            headPicImg.SetNativeSize();
            headPicImg.transform.localScale = headSize;

            nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", hp.name);
            // Draw results are always shown unlocked.
            lockObj.SetActive(false);
        }

        // 游戏内容修改界面的设置
        public void SelectRole(bool selected)
        {
            // For an owned role only the name label changes; an unowned one just shows its lock
            // and keeps its text.
            if (GameData.CheckRoleIsOwner(roleData.id))
            {
                lockObj.SetActive(false);

                // 如果选中
                if (selected)
                {
                    nameTxt.text = string.Format("<color=#FFCC1BFF>{0}(使用中)</color>", roleData.name);
                }
                else
                {
                    nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", roleData.name);
                }
            }
            else
            {
                lockObj.SetActive(true);
            }
        }

        // 游戏内容修改界面的设置
        public void SelectHead(bool selected)
        {
            // Unowned heads are left untouched; owned ones swap both label and background between
            // the in-use and normal look.
            if (GameData.CheckHeadIsOwner(headData.id))
            {
                // 如果选中
                if (selected)
                {
                    nameTxt.text = string.Format("<color=#FFCC1BFF>{0}(使用中)</color>", headData.name);
                    bgImg.sprite = selectBgSp;
                    bgImg.SetNativeSize();
                }
                else
                {
                    nameTxt.text = string.Format("<color=#17BEF7FF>{0}</color>", headData.name);
                    bgImg.sprite = normalBgSp;
                    bgImg.SetNativeSize();
                }
            }
        }

        void EventSelect()
        {
            // Focus goes through MenuUIManager's event system, so that singleton must exist when
            // the 0.02 s Invoke fires.
            Singleton<MenuUIManager>.Instance.eventSystem.SetSelectedGameObject(button.gameObject);
        }

        // 选中对应的角色条目
        public void OnSelectedGameObject()
        {
            // 如果是新解锁的，去除新标志
            if (GameData.CheckIsNewGain(name))
            {
                // Relies on the GameObject name equalling the item id, as set by the Set methods;
                // the flag is removed both in GameData and on screen.
                GameData.RemoveNewGain(name);
                newObj.SetActive(false);
            }

            // 如果父物体有逻辑Ui
            if (onSelect != null)
            {
                onSelect(this);
            }
        }

        // 角色条目进行操作
        public void Click()
        {
            // Does nothing when no click callback was given, as for cells never passed through an
            // Init method.
            if (onclick != null)
            {
                onclick(this);
            }
        }
    }
}
