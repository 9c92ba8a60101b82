using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Snaker
{
    /// <summary>
    /// The match's HUD and panels: length, kills, time, the score board, revive, red packet, game
    /// over and level-up, as groups on this object.
    /// </summary>
    public class GameUIManager : MonoBehaviour
    {
        public EventSystem eventSystem;
        public Transform messageBoxParent;
        public Text snakerLengthTxt;
        public Text killCountTxt;
        public Text gameTimeTxt;
        public HighBoardItem[] highBoardItems;
        public GameObject redPacketObj;

        /// <summary>
        /// ENDLESS skips the boost screen, so the HUD is shown here; other modes show it when the
        /// boost screen closes.
        /// </summary>
        void OnEnable()
        {
            if (GameController.gameMode == GameController.GameMode.ENDLESS)
                SendMessage("ShowUIGroup", "Game");
        }

        public void ShowSnakerLength(int length)
        {
            snakerLengthTxt.text = length.ToString();
        }

        public void ShowKillCount(int count)
        {
            killCountTxt.text = count.ToString();
        }

        public void ShowGameTime(string time)
        {
            gameTimeTxt.text = time;
        }

        public void ShowHighBoard(int row, string snakerName, int score)
        {
            if (row >= 0 && row < highBoardItems.Length)
                highBoardItems[row].ShowBoard(snakerName, score);
        }

        public void ShowRevive()
        {
            SendMessage("AddUIGroup", "Revive");
        }

        /// <summary>
        /// At game over the result follows once the packet has closed itself.
        /// </summary>
        public void OpenRedPacket(bool gameOver)
        {
            SendMessage("AddUIGroup", "RedPacket");
            if (gameOver)
                StartCoroutine(WaitForGameOver());
        }

        private IEnumerator WaitForGameOver()
        {
            while (redPacketObj.activeSelf)
                yield return 0;
            GameOver();
        }

        /// <summary>
        /// Settles the match: the experience GameController counted is stored, lucky boxes are
        /// added by score, the boosts are spent, and a new level shows the upgrade panel.
        /// </summary>
        public void GameOver()
        {
            SendMessage("ShowUIGroup", "GameOver");
            int oldLevel = GameData.GetLevelByExperience(GameData.Experience);
            GameData.Experience = GameData.experience;
            GameData.BoxCount += Mathf.Max(0, GameData.HighBoard(PlayerSnaker.Instance.score));
            // The boosts of the match are spent with it, the free ones too.
            if (GameController.gameMode != GameController.GameMode.ENDLESS)
            {
                GameData.DoubleLength = 0;
                GameData.DoubleExperience = 0;
                GameData.UnBeatableChance = 0;
            }
            if (GameData.GetLevelByExperience(GameData.Experience) > oldLevel)
                SendMessage("AddUIGroup", "Upgrade");
        }
    }
}
