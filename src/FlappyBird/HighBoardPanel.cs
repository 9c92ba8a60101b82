/*
 * Shows the end-of-round board: each time it is enabled it replays its scale tween, fills the step
 * text with the score and picks a message by score. Continue swaps it for the GameOver group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlappyBird
{
    public class HighBoardPanel : MonoBehaviour
    {
        public TweenScale ts;
        public Text contentTxt;
        public Text stepTxt;
        private string initStepStr;

        void Awake()
        {
            initStepStr = stepTxt.text;
        }

        void OnEnable()
        {
            ts.ResetToBeginning();
            ts.Play();
            int currentScore = GameControlScript.current.score;
            stepTxt.text = string.Format(initStepStr, currentScore.ToString());
            // Scores above 140 all use entry 141.
            contentTxt.text = currentScore > 140 ? GameManager.highBoardIntroduce[141] : GameManager.highBoardIntroduce[currentScore];
        }

        public void Continue()
        {
            GameControlScript.current.SendMessage("HideUIGroup", "HighBoard");
            GameControlScript.current.SendMessage("ShowUIGroup", "GameOver");
        }
    }
}
