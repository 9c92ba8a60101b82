/*
 * Animates one mode-selection card and handles its selected state. On enable it starts up to four
 * independent loops, each only when its parts are assigned: eyelid blinks, an eye glance tween, a
 * ball tween and a mouth squash. OnDisable stops the same set of loops and restores the position
 * saved at enable. OnSelectMode lights the card and replays its scale tween. OnDisSelectMode turns
 * these off and fixes the scale at the given factor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Snaker
{
    public class ModeUI : GameObjectCacher
    {

        public GameObject lightObj;

        public TweenScale ts;

        //单人关卡
        public int gameChapter;

        public GameController.GameMode gameMode;

        public AutoPlayAnim[] eyelipAnims;

        public TweenPos eyesTp;

        public TweenPos ballTp;

        public GameObject eyelashObj;

        public Transform mouthTrans;

        public GameObject effectObj;

        /// <summary>
        /// Saved on each enable and restored on disable, undoing any movement applied while the
        /// card was active.
        /// </summary>
        private Vector3 initPos;

        /// <summary>
        /// 1 means the next move plays forward and -1 in reverse, so the tween alternates between
        /// its two ends.
        /// </summary>
        private int eyeTpDirection = 1;

        private int ballTpDirection = 1;

        private void OnEnable()
        {
            // Blinking needs two eyelid animations, since it uses indices 0 and 1.
            if(this.eyelipAnims.Length > 1)
            {
                StartCoroutine("BlinkEyes");
            }
            if(this.eyesTp != null)
            {
                StartCoroutine("StartEyesTp");
            }
            if(this.ballTp != null)
            {
                StartCoroutine("StartBallTp");
            }
            if(this.mouthTrans != null)
            {
                StartCoroutine("ShakeMouth");
            }
            this.initPos = this.transform.localPosition;
        }

        private IEnumerator BlinkEyes()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(5f, 6f));
                if(this.eyelashObj)
                {
                    this.eyelashObj.SetActive(false);
                }
                // The eyelash is hidden for the blink and shown again from the first eyelid's
                // completion callback.
                this.eyelipAnims[0].Open(() =>
                    {
                        if (this.eyelashObj)
                        {
                            this.eyelashObj.SetActive(true);
                        }
                    });
                this.eyelipAnims[1].Open(null);
            }
        }

        private IEnumerator StartEyesTp()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(5f, 7f));
                // Random.Range(0, 3) gives 0, 1 or 2, so every 5 to 7 seconds the eyes move with a
                // two-in-three chance and otherwise stay where they are.
                if(Random.Range(0,3)<2)
                {
                    if(this.eyeTpDirection == 1)
                    {
                        this.eyesTp.PlayForward();
                        this.eyeTpDirection = -1;
                    }
                    else if(this.eyeTpDirection == -1)
                    {
                        this.eyesTp.PlayReverse();
                        this.eyeTpDirection = 1;
                    }
                }
            }
        }

        private IEnumerator StartBallTp()
        {
            while (true)
            {
                // Same alternation as the eyes, but checked every 1 to 2 seconds.
                yield return new WaitForSeconds(Random.Range(1f, 2f));
                if (Random.Range(0, 3) < 2)
                {
                    if (this.ballTpDirection == 1)
                    {
                        this.ballTp.PlayForward();
                        this.ballTpDirection = -1;
                    }
                    else if (this.ballTpDirection == -1)
                    {
                        this.ballTp.PlayReverse();
                        this.ballTpDirection = 1;
                    }
                }
            }
        }

        private IEnumerator ShakeMouth()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(6f, 9f));
                float time = 0;
                while (time < 0.6f)
                {
                    // Squashes y to 0.7 at 0.3 s and back to 1 at 0.6 s while keeping x and z;
                    // afterwards the whole scale is reset to one.
                    this.mouthTrans.localScale = new Vector3(this.mouthTrans.localScale.x, 1 - Mathf.PingPong(time, 0.3f), this.mouthTrans.localScale.z);
                    time += Time.deltaTime;
                    yield return 0;
                }
                this.mouthTrans.localScale = Vector3.one;
            }
        }

        //选中模式
        public void OnSelectMode()
        {
            this.lightObj.SetActive(true);
            this.effectObj.SetActive(true);
            this.ts.ResetToBeginning();
            this.ts.Play();
        }

        //取消选中
        public void OnDisSelectMode(float multiScale)
        {
            this.lightObj.SetActive(false);
            this.effectObj.SetActive(false);
            // Disabling the tween component stops it from driving the scale, so the fixed scale
            // set next is not overwritten.
            this.ts.enabled = false;
            this.transform.localScale = new Vector3(multiScale, multiScale, 1);
        }

        private void OnDisable()
        {
            if (this.eyelipAnims.Length > 1)
            {
                StopCoroutine("BlinkEyes");
            }
            if (this.eyesTp != null)
            {
                StopCoroutine("StartEyesTp");
            }
            if (this.ballTp != null)
            {
                StopCoroutine("StartBallTp");
            }
            if (this.mouthTrans != null)
            {
                StopCoroutine("ShakeMouth");
            }
            // Puts the card back at the position captured in OnEnable.
            this.transform.localPosition = initPos;
        }
    }
}
