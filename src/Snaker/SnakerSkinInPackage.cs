/*
 * Drives one item cell of a package or draw result that shows either a snake skin or a coin. Each
 * enable replays a scale and position intro tween after animDelay. SetSnaker renders the skin with
 * package-specific border and line colours, and an owned skin is swapped to its coin value after a
 * delayed rotation tween. SetCoin(int) switches the cell to its coin-type container instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Snaker
{
    public class SnakerSkinInPackage : MonoBehaviour
    {
        public GameObject typeSnakerObj;
        public GameObject typeCoinObj;
        public TweenScale ts;
        public TweenPos tp;
        public float animDelay;
        /// <summary>
        /// False until the first OnEnable, so tweens are only reset from the second enable onward.
        /// </summary>
        private bool reset;

        public GameObject snakerObj;
        public GameObject coinObj;
        public GameObject ownerObj;
        public Image headImg;
        public Image faceImg;
        public Image neckImg;
        public Image bodyImg;
        public Image borderImg;
        public Image borderLineImg;
        public Image coinImg;
        public Text nameTxt;

        public TweenRot tr;

        public Image typeCoinImg;

        /// <summary>
        /// Each enable forces the start scale and position and applies animDelay before playing, so
        /// a reused cell animates in again.
        /// </summary>
        void OnEnable()
        {
            if (reset)
            {
                ts.ResetToBeginning();
                tp.ResetToBeginning();
            }

            reset = true;

            ts.transform.localScale = ts.from;
            ts.delay = animDelay;
            ts.Play();

            tp.transform.localPosition = tp.from;
            tp.delay = animDelay;
            tp.Play();

        }

        public void SetSnaker(SnakerData se)
        {
            typeSnakerObj.SetActive(true);
            typeCoinObj.SetActive(false);
            name = se.id;
            SetSnakerExterior(se);

            // Quality 4 gets a dark name colour; every other quality uses white.
            nameTxt.text = string.Format("<color=#{0}>{1}</color>", se.quality == 4 ? "723B22FF" : "FFFFFFFF", se.name);
            // This must run after SetSnakerExterior, which sets borderImg from borderSprites.
            // Overwriting it here makes the package border win. Both package lookups use quality -
            // 1.
            borderImg.sprite = Singleton<GameManager>.Instance.packageBorderSprites[se.quality - 1];
            borderImg.SetNativeSize();
            borderLineImg.color = Singleton<GameManager>.Instance.packageLineColor[se.quality - 1];

            // An owned skin shows ownerObj first, then WaitForShowCoin replaces it with the coin
            // value.
            if (GameData.CheckSnakerIsOwner(se.id))
            {
                ownerObj.SetActive(true);
                StartCoroutine(WaitForShowCoin(se));
            }
            else
            {
                ownerObj.SetActive(false);
            }
        }
        /// <summary>
        /// Same timing as the skin-list version: 1 second, rotation tween, 0.3 seconds, rotation
        /// reset, star effect, then the coin. All of it runs on unscaled time.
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
            SetCoin(se);
        }
        /// <summary>
        /// Switches the inner objects within the snake-type container, which stays active. The
        /// value comes from qualityValue[quality], while the sprite comes from qualityCoins[quality
        /// - 1].
        /// </summary>
        public void SetCoin(SnakerData se)
        {
            ownerObj.SetActive(false);
            snakerObj.SetActive(false);
            coinObj.SetActive(true);

            nameTxt.text = string.Format("<color=#{0}>金币：{1}</color>", se.quality == 4 ? "723B22FF" : "FFFFFFFF", GameData.qualityValue[se.quality]);
            coinImg.sprite = Singleton<GameManager>.Instance.qualityCoins[se.quality - 1];
            coinImg.SetNativeSize();
        }
        /// <summary>
        /// Swaps the outer containers to the coin type. nameTxt and the inner objects are left
        /// untouched.
        /// </summary>
        public void SetCoin(int packageIndex)
        {
            typeSnakerObj.SetActive(false);
            typeCoinObj.SetActive(true);
            // Offset by one: packageIndex 0 shows qualityCoins[1]. packageIndex must be at most the
            // array length minus 2.
            typeCoinImg.sprite = Singleton<GameManager>.Instance.qualityCoins[packageIndex + 1];
            typeCoinImg.SetNativeSize();
        }
        /// <summary>
        /// Renders skin parts the same way as SnakerSkin. Colours are reset to white before
        /// optional tints, and the head reuses body2 when there is no head sprite.
        /// </summary>
        private void SetSnakerExterior(SnakerData se)
        {
            coinObj.SetActive(false);
            snakerObj.SetActive(true);

            headImg.color = Color.white;
            neckImg.color = Color.white;
            bodyImg.color = Color.white;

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

            borderImg.sprite = Singleton<GameManager>.Instance.borderSprites[se.quality - 1];

            headImg.transform.localPosition = new Vector3(se.headOffset.x, se.headOffset.y, 0f);
            neckImg.transform.localPosition = new Vector3(se.neckOffset.x, se.neckOffset.y, 0f);
            bodyImg.transform.localPosition = new Vector3(se.bodyOffset.x, se.bodyOffset.y, 0f);

        }

    }
}
