/*
 * Plays the opening of a reward package and credits what it holds. OnEnable resets the box and
 * starts WaitForOpenBox, which runs ShakeBox for half a second and then starts Open. Open sets
 * hasOpen to end the shake, shows the rewards from GameData.rewardSnakerList on the skin slots,
 * adds them to the player, clears the list and calls Hide after a wait. The event system's
 * selection is saved just after enabling and restored in Hide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Snaker
{
    public class ShopPackageUIManager : MonoBehaviour
    {
        public Transform boxTrans;
        public Transform downBoxTrans;
        public Transform decorationTrans;
        public TweenMain[] openBoxTm;
        public SnakerSkinInPackage[] skins;
        public Image lightImg;
        /// <summary>
        /// From the second opening on, each tween is rewound before it plays.
        /// </summary>
        bool firstTime = true;
        bool hasOpen = false;
        private GameObject currentSelectObj;
        public CoinDataUI coinDataUI;

        void OnEnable()
        {
            hasOpen = false;
            lightImg.color = new Color(1, 1, 1, 0);
            // Only position and scale tweens are moved back to their start values, so a re-enabled
            // panel shows a closed box.
            foreach (TweenMain tm in openBoxTm)
            {
                if (tm.GetType() == typeof(TweenPos))
                {
                    tm.transform.localPosition = ((TweenPos)tm).from;
                }
                else if (tm.GetType() == typeof(TweenScale))
                {
                    tm.transform.localScale = ((TweenScale)tm).from;
                }
            }

            // Detached from downBoxTrans while the box shakes; Open puts it back under
            // downBoxTrans so it follows that transform again.
            decorationTrans.SetParent(boxTrans.parent);

            StartCoroutine("WaitForOpenBox");
            Invoke("SetSelectObj", 0.1f);
        }

        void SetSelectObj()
        {
            currentSelectObj = Singleton<GameManager>.Instance.menuUIManager.eventSystem.currentSelectedGameObject;
            //设置不可选择物体为null

            Singleton<GameManager>.Instance.menuUIManager.eventSystem.SetSelectedGameObject(null);
        }

        IEnumerator ShakeBox(System.Action onFinish = null)
        {
            float t = 0;
            while (t < 6 && !hasOpen)
            {
                // Both angles swing between -5 and 5 degrees. t gains ten units per second, so one
                // sweep takes 0.1 s and the loop would stop at 0.6 s, but Open sets hasOpen after
                // about 0.5 s.
                boxTrans.transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10 - 5, 0, Mathf.PingPong(t, 1) * 10 - 5);

                t += Time.unscaledDeltaTime * 10;

                yield return 0;
            }

            boxTrans.transform.localEulerAngles = Vector3.zero;

            if (onFinish != null)
                onFinish();
        }

        IEnumerator Open()
        {
            float waitTime = 2;

            Singleton<AudioManager>.Instance.PlayOK();
            hasOpen = true;

			StopCoroutine("WaitForOpenBox");
            boxTrans.transform.rotation = Quaternion.identity;
            decorationTrans.SetParent(downBoxTrans);
            // Expects one reward or at least three. One reward fills slots 1 and 2; otherwise slot
            // 0 shows coins and slots 1 to 3 take the first three rewards.
            if (GameData.rewardSnakerList.Count == 1)
            {
                skins[0].gameObject.SetActive(false);
                skins[3].gameObject.SetActive(false);
                skins[1].animDelay = 0.1f;
                skins[1].gameObject.SetActive(true);
                skins[1].SetCoin(GameData.rewardSnakerList[0].quality - 3);
                skins[2].animDelay = 0.2f;
                skins[2].gameObject.SetActive(true);
                skins[2].SetSnaker(GameData.rewardSnakerList[0]);
                // A skin the player already owns is paid out as qualityValue[quality] coins and
                // the wait grows to 4 s; a new skin is added to the player's skins.
                if (GameData.CheckSnakerIsOwner(GameData.rewardSnakerList[0].id))
                {
                    GameData.GameCoin += GameData.qualityValue[GameData.rewardSnakerList[0].quality];
                    coinDataUI.UpdateCoin();
                    waitTime = 4;
                }
                else
                {
                    GameData.AddSnaker(GameData.rewardSnakerList[0].id);
                }
            }
            else
            {
                waitTime = 3;
                skins[0].animDelay = 0.1f;
                skins[0].gameObject.SetActive(true);
                skins[0].SetCoin(2);
                for (int i = 1; i < 4; i++)
                {
                    skins[i].animDelay = 0.1f * (i + 1);
                    skins[i].gameObject.SetActive(true);
                    skins[i].SetSnaker(GameData.rewardSnakerList[i - 1]);
                    if (GameData.CheckSnakerIsOwner(GameData.rewardSnakerList[i - 1].id))
                    {
                        GameData.GameCoin += GameData.qualityValue[GameData.rewardSnakerList[i - 1].quality];
                        coinDataUI.UpdateCoin();
                        // Any already owned skin among the three raises the wait from 3 s to 5 s.
                        waitTime = 5;
                    }
                    else
                    {
                        GameData.AddSnaker(GameData.rewardSnakerList[i - 1].id);
                    }
                }
            }
            // Clearing stops the same rewards from being credited again on a later opening.
            GameData.rewardSnakerList.Clear();

            foreach (TweenMain tm in openBoxTm)
            {
                if (!firstTime)
                    tm.ResetToBeginning();
                tm.Play();
            }

            firstTime = false;

            float t = 0;

            while (t < waitTime)
            {
                // Unscaled time keeps the wait running even when Time.timeScale is zero.
                t += Time.unscaledDeltaTime;

                yield return 0;
            }

            Hide();
        }


        IEnumerator WaitForOpenBox()
        {
            for (int i = 0; i < 1; ++i)
            {
                StartCoroutine(ShakeBox());
                float t = 0;
                while (t < 0.5f)
                {
                    t += Time.unscaledDeltaTime;

                    yield return 0;
                }
            }
            StartCoroutine("Open");
        }

        void Hide()
        {
            gameObject.SetActive(false);
            foreach (SnakerSkinInPackage ssi in skins)
            {
                ssi.gameObject.SetActive(false);
            }
            Singleton<GameManager>.Instance.menuUIManager.eventSystem.SetSelectedGameObject(currentSelectObj);
        }
    }
}
