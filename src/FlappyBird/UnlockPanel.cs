/*
 * Announces a newly unlocked bird: on enable it replays its tween and fills cached text templates
 * with that bird's score step and name. Continue hides it and asks GameControlScript for any
 * further unlock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlappyBird
{
    public class UnlockPanel : MonoBehaviour
    {
        public TweenScale ts;
        public Text contentTxt;
        public Text stepTxt;
        private string initContentStr;
        private string initStepStr;

        void Awake()
        {
            initContentStr = contentTxt.text;
            initStepStr = stepTxt.text;
        }

        void OnEnable()
        {
            ts.ResetToBeginning();
            ts.Play();
            int unlockIndex = PlayerPrefsManager.FlappyBirdPrefs.LoadUnlockBird();
            // The saved count was just raised to i + 1, so unlockIndex - 1 is the step
            // CheckIfUnlock tested.
            stepTxt.text = string.Format(initStepStr, GameManager.unlockSteps[unlockIndex - 1]);
            contentTxt.text = string.Format(initContentStr, GameManager.birdNames[unlockIndex - 1]);
        }

        public void Continue()
        {
            GameControlScript.current.SendMessage("HideUIGroup", "UnlockBird");
            GameControlScript.current.CheckIfUnlock();
        }
    }
}
