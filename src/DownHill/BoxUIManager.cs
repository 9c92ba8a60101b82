/*
 * Plays the reward-box sequence. ShowBox sets up the reward visuals from a reward string, starts
 * the ShakeBox coroutine and schedules HideBox five seconds later. ShakeBox wobbles the box and
 * then calls SplitBox, which replays the two lid tweens. ShowPlayer and JumpPlayer are public
 * steps that reveal and animate the reward. HideBox resets the box and runs the stored onFinish,
 * which by then also holds the cleanup added for the chosen reward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace DownHill
{
    public class BoxUIManager : MonoBehaviour
    {
        public Transform boxTrans;
        public TweenPos upBox, downBox;

        public TweenScale playerTs, starNumTs;
        public PlayerJumping playerJumping;

        private Action onFinish;
        /// <summary>
        /// Only a "star" or "role" prefix shows a reward; any other string still shakes and hides
        /// the box. The suffix goes through int.Parse, so a non-numeric suffix throws.
        /// </summary>
        public void ShowBox(string reward, Action _onfinish)
        {
            onFinish = _onfinish;
            gameObject.SetActive(true);

            // Init the reward here...
            if (reward.StartsWith("star"))
            {
                playerTs.transform.GetChild(6).gameObject.SetActive(true);
                // For "star5" the suffix parses to 5, child 6 of the player display is shown and
                // the label reads "+5". The appended lambda hides child 6 again when HideBox runs.
                int starNum = int.Parse(reward.Replace("star", string.Empty));
                starNumTs.GetComponent<Text>().text = "+" + starNum.ToString();
                onFinish += () => { playerTs.transform.GetChild(6).gameObject.SetActive(false); };
            }
            else if (reward.StartsWith("role"))
            {
                // For "role2", child 2 of the player display is shown; the captured index hides
                // the same child on finish.
                int roleIndex = int.Parse(reward.Replace("role", string.Empty));
                playerTs.transform.GetChild(roleIndex).gameObject.SetActive(true);
                onFinish += () => { playerTs.transform.GetChild(roleIndex).gameObject.SetActive(false); };
            }
            // end the init of reward

            StartCoroutine("ShakeBox");
            // HideBox fires on a fixed five-second timer, whatever the shake and tweens take.
            Invoke("HideBox", 5);
        }

        /// <summary>
        /// PingPong(t, 1) runs from 0 to 1, giving a tilt of ±5° and a bob of ±0.15 while t climbs
        /// to 6 at 10 per second (about 0.6 s). The second phase reaches 10 at 20 per second (about
        /// 0.5 s) with a tilt of ±10°.
        /// </summary>
        public IEnumerator ShakeBox()
        {
            Vector3 initPos = boxTrans.position;
            float t = 0;
            while (t < 6)
            {
                boxTrans.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10f - 5f, 0, Mathf.PingPong(t, 1) * 10f - 5f);
                boxTrans.position = new Vector3(boxTrans.position.x, initPos.y + Mathf.PingPong(t, 1) * 0.3f - 0.15f, boxTrans.position.z);
                t += Time.deltaTime * 10;
                yield return 0;
            }

            t = 0;

            while (t < 10)
            {
                boxTrans.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 20f - 10f, 0, Mathf.PingPong(t, 1) * 20f - 10f);
                boxTrans.position = new Vector3(boxTrans.position.x, initPos.y + Mathf.PingPong(t, 1) * 0.3f - 0.15f, boxTrans.position.z);
                t += Time.deltaTime * 20;
                yield return 0;
            }

            boxTrans.localEulerAngles = Vector3.zero;
            boxTrans.position = initPos;
            // end the shake of box

            SplitBox();
        }

        private void SplitBox()
        {
            upBox.ResetToBeginning();
            downBox.ResetToBeginning();
            upBox.Play();
            downBox.Play();
        }

        public void ShowPlayer()
        {
            playerTs.gameObject.SetActive(true);
            playerTs.ResetToBeginning();
            playerTs.Play();

            starNumTs.ResetToBeginning();
            starNumTs.Play();

        }

        public void JumpPlayer()
        {
            playerJumping.enabled = true;
        }

        /// <summary>
        /// Zeroing the lids and the label scale returns them to a closed box for the next ShowBox.
        /// </summary>
        private void HideBox()
        {
            upBox.transform.localPosition = Vector3.zero;
            downBox.transform.localPosition = Vector3.zero;
            starNumTs.transform.localScale = Vector3.zero;
            starNumTs.GetComponent<Text>().text = string.Empty;

            gameObject.SetActive(false);
            playerTs.gameObject.SetActive(false);
            if (onFinish != null)
                onFinish();
        }
    }
}
