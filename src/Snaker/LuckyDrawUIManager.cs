/*
 * Runs the box-opening screen. On enable it rewinds the opening tweens to their from values, moves
 * the decoration out from under the lower box and starts WaitForOpenBox, which shakes the box
 * three times. The box opens on Space, Return, Submit or Fire1 while unopened, or automatically
 * after the shakes when not in game. Opening rolls a reward for every skin slot, plays the tweens,
 * spends one box and deactivates the screen after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Snaker;
using System;

namespace Snaker
{
    public class LuckyDrawUIManager : MonoBehaviour
    {
        public Transform boxTrans;

        public Transform downBoxTrans;

        public Transform decorationTrans;

        public TweenMain[] openBoxTm;

        public SnakerSkin[] snakerSkins;

        public Text boxStateTxt;

        public Image lightImg;

        public CoinDataUI coinDataUI;

        /// <summary>
        /// Makes Open run only once per enable, and ends any running shake early.
        /// </summary>
        private bool hasOpen = false;

        /// <summary>
        /// The first Play starts from the tweens' initial state; later opens rewind them first.
        /// </summary>
        private bool firstTime = true;

        private void OnEnable()
        {
            this.hasOpen = false;
            this.boxStateTxt.text = "开启宝箱";
            this.lightImg.color = new Color(1, 1, 1, 0);
            // Only TweenPos and TweenScale are reset by hand; the match is on the exact type, so
            // subclasses do not count.
            foreach(var tm in this.openBoxTm)
            {
                if(tm.GetType() == typeof(TweenPos))
                {
                    tm.transform.localPosition = ((TweenPos)tm).from;
                }
                else if(tm.GetType() == typeof(TweenScale))
                {
                    tm.transform.localScale = ((TweenScale)tm).from;
                }
            }
            this.decorationTrans.SetParent(this.boxTrans.parent);
            StartCoroutine("WaitForOpenBox");
        }

        /// <summary>
        /// t advances ten units per second up to 6, so one shake lasts about 0.6 s. Over that time
        /// PingPong(t, 1) swings the x and z angles between -5 and 5 degrees three times.
        /// </summary>
        private IEnumerator ShakeBox(Action onFinish = null)
        {
            float t = 0;
            while(t < 6 && !this.hasOpen)
            {
                this.boxTrans.transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10 - 5, 0, Mathf.PingPong(t, 1) * 10 - 5);
                t += Time.deltaTime * 10;
                yield return 0;
            }
            this.boxTrans.transform.localEulerAngles = Vector3.zero;
            if(onFinish != null)
            {
                onFinish();
            }
        }

        private void Update()
        {
            if(!this.hasOpen)
            {
                if(Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Submit") || Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Fire1"))
                {
                    this.Open();
                }
            }
        }

        private void Open()
        {
            float waitTime = 2f;
            AudioManager.Instance.PlayOK();
            hasOpen = true;
            // Cancels the pending automatic open; shakes already running see hasOpen and stop on
            // their next frame.
            this.StopCoroutine("WaitForOpenBox");
            this.boxTrans.transform.rotation = Quaternion.identity;
            this.decorationTrans.SetParent(this.downBoxTrans);
            this.boxStateTxt.text = "恭喜获得";
            for (int i = 0; i < this.snakerSkins.Length; i++)
            {
                // A roll below 4 out of 10 gives about a 40% chance of a snake per slot; otherwise
                // the slot gets a head.
                float rValue = UnityEngine.Random.Range(0f, 10f);
                if(rValue < 4)
                {
                    SnakerData sd = GameData.GetLuckyDrawSnaker();
                    snakerSkins[i].SetSnakerInLuckyDraw(sd);
                    if(GameData.CheckSnakerIsOwner(sd.id))
                    {
                        // A snake the player already owns becomes coins according to its quality,
                        // and the screen stays up 4 s instead of 2.
                        GameData.GameCoin += GameData.qualityValue[sd.quality];
                        coinDataUI.UpdateCoin();
                        waitTime = 4f;
                    }
                    else
                    {
                        GameData.AddSnaker(sd.id);
                    }
                }
                else
                {
                    HeadPictureData hp = GameData.GetLuckyDrawHead();
                    snakerSkins[i].SetHeadInLuckyDraw(hp);
                    GameData.AddHead(hp.id);
                }
            }

            foreach (var tm in this.openBoxTm)
            {
                if (!firstTime)
                {
                    tm.ResetToBeginning();
                }
                tm.Play();
            }
            firstTime = false;
            // One box is spent per open, whatever the rolls were.
            GameData.BoxCount--;
            this.Invoke("HideLuckyDraw", waitTime);
        }

        private IEnumerator WaitForOpenBox()
        {
            // Three shakes 1.5 s apart; then, in game, the screen closes without opening, and
            // otherwise the box opens itself.
            for (int i = 0; i < 3; i++)
            {
                this.StartCoroutine(this.ShakeBox());
                yield return new WaitForSeconds(1.5f);
            }
            if (GameManager.Instance.inGame)
            {
                this.HideLuckyDraw();
            }
            else
            {
                this.Open();
            }
        }

        private void HideLuckyDraw()
        {
            this.gameObject.SetActive(false);
        }
    }
}
