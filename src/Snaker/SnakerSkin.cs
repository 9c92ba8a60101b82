/*
 * Drives one cell of a skin list or lucky-draw result, showing a segmented snake skin, a head
 * picture or a coin reward. The Init methods store the group, data and callbacks before rendering,
 * and the Set methods switch the visible sub-objects and ownership labels. Every Set method writes
 * the item id into the GameObject name. SelectSnaker, SelectHead and OnSelectedGameObject later
 * read that name back as the id for GameData lookups. The lucky-draw path turns an already-owned
 * skin into its coin value after a delayed rotation tween, using the same tween, effect and
 * GameManager sprite arrays as the skin list.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

namespace Snaker
{
    public class SnakerSkin : MonoBehaviour
    {
        public Button button;
        public GameObject headObj;
        public GameObject snakerObj;
        public GameObject coinObj;
        public GameObject newObj;
        public GameObject lockObj;
        public Image headImg;
        public Image faceImg;
        public Image neckImg;
        public Image bodyImg;
        public Image borderImg;
        public Image bgImg;
        public Image headPicImg;
        public Image coinImg;
        public Text stateTxt;
        public Text nameTxt;
        public Text priceTxt;

        /// <summary>
        /// Only one of snakerData and headData is assigned, depending on which Init method ran.
        /// </summary>
        public SnakerData snakerData;
        public HeadPictureData headData;
        public SkinGroupUI skinGroup;
        public Action<SnakerSkin> onSelect;
        public Action<SnakerSkin> onclick;

        /// <summary>
        /// Rotation tween that WaitForShowCoin plays just before the cell switches to its coin
        /// display.
        /// </summary>
        public TweenRot tr;

        /// <summary>
        /// Callbacks are stored before rendering because rendering the current skin schedules
        /// EventSelect, which leads to selection handling.
        /// </summary>
        public void InitSnakerInSkin(SkinGroupUI _skinGroup, SnakerData _snakerData, Action<SnakerSkin> _onSelect, Action<SnakerSkin> _onClick)
        {
            skinGroup = _skinGroup;
            snakerData = _snakerData;
            onSelect = _onSelect;
            onclick = _onClick;
            SetSnakerInSkin(snakerData);
        }

        public void InitHeadInSkin(SkinGroupUI _skinGroup, HeadPictureData _headData, Action<SnakerSkin> _onSelect, Action<SnakerSkin> _onClick)
        {
            skinGroup = _skinGroup;
            headData = _headData;
            onSelect = _onSelect;
            onclick = _onClick;
            SetHeadInSkin(headData);
        }

        public void SetSnakerInSkin(SnakerData se)
        {
            // The id stored in the GameObject name is what SelectSnaker and OnSelectedGameObject
            // look up later.
            name = se.id;
            SetSnakerExterior(se);

            // Owned skins are unlocked, show a state label and a quality-coloured name, and use
            // normal materials. Unowned skins show the lock and price and are drawn with gray
            // materials.
            if (GameData.CheckSnakerIsOwner(se.id))
            {
                lockObj.SetActive(false);
                stateTxt.gameObject.SetActive(true);

                if (se.id.Equals(GameData.CurrentSnaker))
                {
                    stateTxt.text = string.Format("<color=#FF5232FF>{0}</color>", "使用中");
                    // Invoke takes the method by string name, so renaming EventSelect breaks this
                    // call without a compile error. Selection happens 0.02 seconds after setup
                    // rather than during it.
                    Invoke("EventSelect", 0.02f);
                }
                else
                {
                    stateTxt.text = string.Format("<color=#145002FF>{0}</color>", "已获得");
                }

                // Quality values 1 to 4 pick the name colour. Any other value leaves nameTxt
                // showing whatever it held before.
                switch (se.quality)
                {
                    case 1:
                        nameTxt.text = string.Format("<color=#654434FF>{0}</color>", se.name);
                        break;
                    case 2:
                        nameTxt.text = string.Format("<color=#1e5a89>{0}</color>", se.name);
                        break;
                    case 3:
                        nameTxt.text = string.Format("<color=#932491>{0}</color>", se.name);
                        break;
                    case 4:
                        nameTxt.text = string.Format("<color=#9a2913>{0}</color>", se.name);
                        break;
                }

                MaterialManager.SetNormalMat(headImg);
                MaterialManager.SetNormalMat(faceImg);
                MaterialManager.SetNormalMat(neckImg);
                MaterialManager.SetNormalMat(bodyImg);
                MaterialManager.SetNormalMat(borderImg);
                MaterialManager.SetNormalMat(bgImg);
            }
            else
            {
                lockObj.SetActive(true);
                stateTxt.gameObject.SetActive(false);

                // The price is indexed by quality directly, while border sprites are indexed by
                // quality - 1. For example, quality 2 reads qualityPrice[2] but borderSprites[1].
                priceTxt.text = string.Format("{0}金币", GameData.qualityPrice[se.quality].ToString());
                nameTxt.text = string.Format("<color=#686766FF>{0}</color>", se.name);

                MaterialManager.SetGrayMat(headImg);
                MaterialManager.SetGrayMat(faceImg);
                MaterialManager.SetGrayMat(neckImg);
                MaterialManager.SetGrayMat(bodyImg);
                MaterialManager.SetGrayMat(borderImg);
                MaterialManager.SetGrayMat(bgImg);
            }

            // The "new" marker depends only on the new-gain flag, whether or not the skin is
            // owned.
            newObj.SetActive(GameData.CheckIsNewGain(se.id));
        }
        /// <summary>
        /// Head cells never show the lock. An unowned head instead gets a gray "not obtained" state
        /// label, and only the owned branch touches button.interactable.
        /// </summary>
        public void SetHeadInSkin(HeadPictureData hp)
        {
            lockObj.SetActive(false);
            stateTxt.gameObject.SetActive(true);
            name = hp.id;
            SetHeadExterior(hp);
            if (GameData.CheckHeadIsOwner(hp.id))
            {
                button.interactable = true;
                if (hp.id.Equals(GameData.CurrentHead))
                {
                    stateTxt.text = string.Format("<color=#FF5232FF>{0}</color>", "使用中");
                    Invoke("EventSelect", 0.02f);
                }
                else
                {
                    stateTxt.text = string.Format("<color=#145002FF>{0}</color>", "已获得");
                }
                nameTxt.text = string.Format("<color=#654434FF>{0}</color>", hp.name);

                MaterialManager.SetNormalMat(headPicImg);
                MaterialManager.SetNormalMat(borderImg);
                MaterialManager.SetNormalMat(bgImg);

            }
            else
            {
                stateTxt.text = string.Format("<color=#686766FF>{0}</color>", "未获得");
                nameTxt.text = string.Format("<color=#686766FF>{0}</color>", hp.name);

                MaterialManager.SetGrayMat(headPicImg);
                MaterialManager.SetGrayMat(borderImg);
                MaterialManager.SetGrayMat(bgImg);
            }

            newObj.SetActive(GameData.CheckIsNewGain(hp.id));
        }
        /// <summary>
        /// In the lucky draw, lockObj has a different job: it marks a skin the player already owns,
        /// which is then converted to coins by WaitForShowCoin.
        /// </summary>
        public void SetSnakerInLuckyDraw(SnakerData se)
        {
            name = se.id;
            SetSnakerExterior(se);

            switch (se.quality)
            {
                case 1:
                    nameTxt.text = string.Format("<color=#654434FF>{0}</color>", se.name);
                    break;
                case 2:
                    nameTxt.text = string.Format("<color=#1e5a89>{0}</color>", se.name);
                    break;
                case 3:
                    nameTxt.text = string.Format("<color=#932491>{0}</color>", se.name);
                    break;
                case 4:
                    nameTxt.text = string.Format("<color=#9a2913>{0}</color>", se.name);
                    break;
            }

            if (GameData.CheckSnakerIsOwner(se.id))
            {
                lockObj.SetActive(true);
                StartCoroutine(WaitForShowCoin(se));
            }
            else
            {
                lockObj.SetActive(false);
            }
        }
        /// <summary>
        /// Waits 1 second, plays the rotation tween, waits 0.3 seconds and snaps the rotation back
        /// to tr.from. It then plays StarEffect on this cell and replaces the skin with its coin
        /// value. Unscaled time keeps this working while Time.timeScale is 0, and yield return 0
        /// waits one frame.
        /// </summary>
        private IEnumerator WaitForShowCoin(SnakerData se)
        {
            float t = 0f;

            while (t < 1f)
            {
                t += Time.unscaledDeltaTime;
                yield return 0;
            }
            tr.ResetToBeginning();
            tr.Play();

            t = 0f;
            while (t < 0.3f)
            {
                t += Time.unscaledDeltaTime;
                yield return 0;
            }
            tr.transform.localEulerAngles = tr.from;

            Singleton<EffectManager>.Instance.PlayEffect("StarEffect", transform, Vector3.zero, true);

            SetCoinInLuckyDraw(se);
        }
        /// <summary>
        /// Head draws get a plain uncoloured name and no ownership check, so they are never
        /// converted to coins.
        /// </summary>
        public void SetHeadInLuckyDraw(HeadPictureData hp)
        {
            name = hp.id;
            SetHeadExterior(hp);
            nameTxt.text = hp.name;
            lockObj.SetActive(false);
        }
        /// <summary>
        /// Coin value is read from qualityValue[quality], but the sprite from qualityCoins[quality -
        /// 1]. Quality must therefore be at least 1.
        /// </summary>
        public void SetCoinInLuckyDraw(SnakerData se)
        {
            switch (se.quality)
            {
                case 1:
                    nameTxt.text = string.Format("<color=#654434FF>金币：{0}</color>", GameData.qualityValue[se.quality]);
                    break;
                case 2:
                    nameTxt.text = string.Format("<color=#1e5a89>金币：{0}</color>", GameData.qualityValue[se.quality]);
                    break;
                case 3:
                    nameTxt.text = string.Format("<color=#932491>金币：{0}</color>", GameData.qualityValue[se.quality]);
                    break;
                case 4:
                    nameTxt.text = string.Format("<color=#9a2913>金币：{0}</color>", GameData.qualityValue[se.quality]);
                    break;
            }

            // Every other display is hidden so that only the coin remains visible.
            lockObj.SetActive(false);
            headObj.SetActive(false);
            snakerObj.SetActive(false);
            coinObj.SetActive(true);
            coinImg.sprite = Singleton<GameManager>.Instance.qualityCoins[se.quality - 1];
            coinImg.SetNativeSize();
        }
        /// <summary>
        /// Shows a plain coin amount with the first border sprite. The sprite is chosen by amount:
        /// 10 uses qualityCoins[1], 20 uses qualityCoins[2], and any other amount (for example 15)
        /// uses qualityCoins[3].
        /// </summary>
        public void SetCoinInLuckyDraw(int addCoin)
        {
            borderImg.sprite = Singleton<GameManager>.Instance.borderSprites[0];
            nameTxt.text = string.Format("<color=#654434FF>金币：{0}</color>", addCoin);
            lockObj.SetActive(false);
            headObj.SetActive(false);
            snakerObj.SetActive(false);
            coinObj.SetActive(true);

            coinImg.sprite = addCoin == 10 ? Singleton<GameManager>.Instance.qualityCoins[1] : addCoin == 20 ? Singleton<GameManager>.Instance.qualityCoins[2] : Singleton<GameManager>.Instance.qualityCoins[3];
            coinImg.SetNativeSize();
        }
        /// <summary>
        /// Colours are reset to white first, because the addColor branches only tint when set.
        /// Without the reset, a reused cell would keep the previous skin's tint.
        /// </summary>
        private void SetSnakerExterior(SnakerData se)
        {
            headObj.SetActive(false);
            // coinObj is hidden only if assigned. Unity's object bool conversion is false for null
            // or destroyed objects.
            if (coinObj)
            {
                coinObj.SetActive(false);
            }
            snakerObj.SetActive(true);

            headImg.color = Color.white;
            neckImg.color = Color.white;
            bodyImg.color = Color.white;

            // Without a head sprite, the head reuses body2 and is always tinted with bodyColor2,
            // whatever addColor says, and an optional face is overlaid. With a head sprite, the
            // face is hidden.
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

            // Without a neck sprite, the neck uses body1 and the body uses body2. With one, the
            // body uses body1. Tints apply only when addColor is true.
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

            // Quality 1 maps to borderSprites[0], so quality must be at least 1.
            borderImg.sprite = Singleton<GameManager>.Instance.borderSprites[se.quality - 1];

            // Per-skin offsets position each part, with z forced to 0.
            headImg.transform.localPosition = new Vector3(se.headOffset.x, se.headOffset.y, 0f);
            neckImg.transform.localPosition = new Vector3(se.neckOffset.x, se.neckOffset.y, 0f);
            bodyImg.transform.localPosition = new Vector3(se.bodyOffset.x, se.bodyOffset.y, 0f);
        }

        /// <summary>
        /// Head pictures always use the first border sprite, regardless of any quality.
        /// </summary>
        private void SetHeadExterior(HeadPictureData hp)
        {
            headObj.SetActive(true);
            snakerObj.SetActive(false);

            if (coinObj)
            {
                coinObj.SetActive(false);
            }

            headPicImg.sprite = hp.headSprite;
            headPicImg.SetNativeSize();
            borderImg.sprite = Singleton<GameManager>.Instance.borderSprites[0];
        }

        /// <summary>
        /// Refreshes only the lock and state label, reading the id from name. Name colour and
        /// materials keep what SetSnakerInSkin set.
        /// </summary>
        public void SelectSnaker(bool selected)
        {
            if (GameData.CheckSnakerIsOwner(name))
            {
                lockObj.SetActive(false);
                stateTxt.gameObject.SetActive(true);

                if (selected)
                {
                    stateTxt.text = string.Format("<color=#FF5232FF>{0}</color>", "使用中");
                }
                else
                {
                    stateTxt.text = string.Format("<color=#145002FF>{0}</color>", "已获得");

                }
            }
            else
            {
                lockObj.SetActive(true);
                stateTxt.gameObject.SetActive(false);

            }
        }
        /// <summary>
        /// Changes only the label text. Its visibility and the lock are left as SetHeadInSkin set
        /// them.
        /// </summary>
        public void SelectHead(bool selected)
        {
            if (GameData.CheckHeadIsOwner(name))
            {
                if (selected)
                {
                    stateTxt.text = string.Format("<color=#FF5232FF>{0}</color>", "使用中");
                }
                else
                {
                    stateTxt.text = string.Format("<color=#145002FF>{0}</color>", "已获得");

                }
            }
            else
            {
                stateTxt.text = string.Format("<color=#686766FF>{0}</color>", "未获得");
            }
        }
        /// <summary>
        /// Makes this cell's button the selected object in the menu UI's EventSystem.
        /// </summary>
        private void EventSelect()
        {
            Singleton<GameManager>.Instance.menuUIManager.eventSystem.SetSelectedGameObject(button.gameObject);
        }
        /// <summary>
        /// Clears the new-gain flag and its marker the first time the cell is selected, then
        /// notifies onSelect.
        /// </summary>
        public void OnSelectedGameObject()
        {
            if (GameData.CheckIsNewGain(name))
            {
                GameData.RemoveNewGain(name);
                newObj.SetActive(false);
            }
            if (onSelect != null)
            {
                onSelect(this);
            }
        }
        /// <summary>
        /// Forwards a click to the onclick callback given at Init, if there is one.
        /// </summary>
        public void Click()
        {
            if (onclick != null)
            {
                onclick(this);
            }            
        }
    }
}
