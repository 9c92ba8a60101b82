/*
 * Shows the player's stamina. When GameData.GetStrength returns Infinity, unlimited mode shows the
 * days left and a countdown refreshed every real second by a coroutine. When the countdown goes
 * negative, the coroutine re-runs UpdateStrength and ends. Otherwise it shows "remaining/10" and
 * clears the unlimited texts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

namespace Snaker
{
    public class StrengthDataUI : MonoBehaviour
    {
        public Text normalStrengthTxt;
        public Text endlessStrengthTxt;
        public Text endlessTimeTxt;

        void OnEnable()
        {
            UpdateStrength();
        }

        public void UpdateStrength()
        {
            float strength = GameData.GetStrength();

            if (strength == Mathf.Infinity)
            {
                normalStrengthTxt.text = string.Empty;
                // EndlessTimeLimit is parsed with DateTime.Parse using the current culture, then
                // compared with local now.
                TimeSpan endlessTimeSpan = DateTime.Parse(GameData.EndlessTimeLimit).Subtract(DateTime.Now);
                // Adds one to the whole days, so 0 days and 5 hours displays as 1 day.
                endlessStrengthTxt.text = string.Format("无限体力{0}天", (endlessTimeSpan.Days + 1).ToString());
                // Strips the fractional seconds from TimeSpan's [-][d.]hh:mm:ss[.fffffff] form.
                // For example, "2.03:04:05.1234567" becomes "2.03:04:05", and replacing "." then
                // yields "2天03:04:05".
                string dateDiff = Regex.Replace(endlessTimeSpan.ToString(), @"\.\d+$", string.Empty);
                endlessTimeTxt.text = string.Format("剩余{0}", TimeSpan.Parse(dateDiff).ToString().Replace(".", "天"));
                // Uses string names so the stop matches the started coroutine. This keeps a single
                // countdown running across repeated OnEnable calls.
                StopCoroutine("ShowTimeRemaining");
                StartCoroutine("ShowTimeRemaining");
            }
            else
            {
                normalStrengthTxt.text = string.Format("体力剩余:{0}/{1}", strength.ToString(), 10f.ToString());
                endlessStrengthTxt.text = string.Empty;
                endlessTimeTxt.text = string.Empty;
            }
        }

        private IEnumerator ShowTimeRemaining()
        {
            while (true)
            {
                // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps ticking
                // while the game is paused.
                yield return new WaitForSecondsRealtime(1f);
                TimeSpan endlessTimeSpan = DateTime.Parse(GameData.EndlessTimeLimit).Subtract(DateTime.Now);
                endlessStrengthTxt.text = string.Format("无限体力{0}天", (endlessTimeSpan.Days + 1).ToString());
                string dateDiff = Regex.Replace(endlessTimeSpan.ToString(), @"\.\d+$", string.Empty);
                endlessTimeTxt.text = string.Format("剩余{0}", TimeSpan.Parse(dateDiff).ToString().Replace(".", "天"));

                // A negative span prints with a leading "-", meaning the limit has passed.
                // UpdateStrength then re-reads stamina, and this coroutine ends.
                if (endlessTimeSpan.ToString().Contains("-"))
                {
                    UpdateStrength();
                    yield break;
                }
            }
        }




    }
}
