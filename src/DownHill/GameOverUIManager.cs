/*
 * Fills in the game-over screen each time it is enabled. It shows the current character, replays
 * every child tween, picks an evaluation sprite and writes both scores with per-digit text sizes.
 * FinishTween then reveals the buttons and focuses the second one. The two navigation methods set
 * GameManager's static start fields and then reload the active scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DownHill
{
    public class GameOverUIManager : MonoBehaviour
    {

        public GameObject[] gameOverButtons;

        public Text currentScoreTxt;
        public Text bestScoreTxt;

        public Image evaluationImg;
        public Sprite perfectEvaluation;
        public Sprite goodEvaluation;

        public PlayerJumping playerJumping;
        public Transform playerTrans;

        private TweenMain[] tweens;
        private void Awake()
        {
            // The tweens are collected once here, so OnEnable can replay them on every activation.
            tweens = GetComponentsInChildren<TweenMain>();
        }

        private void OnEnable()
        {
            playerTrans.GetChild(GameData.UserInfo.currentCharacter).gameObject.SetActive(true);

            foreach (var item in tweens)
            {
                item.ResetToBeginning();
                item.Play();
            }

            // The perfect sprite needs a step count strictly above the stored best; an equal count
            // gets the good sprite.
            if (Singleton<GameCtrl>.Instance.stepCount > GameData.UserInfo.maxStep)
            {
                evaluationImg.sprite = perfectEvaluation;
            }
            else
            {
                evaluationImg.sprite = goodEvaluation;
            }

            evaluationImg.SetNativeSize();

            string currentString = Singleton<GameCtrl>.Instance.stepCount.ToString();
            string bestString = GameData.UserInfo.maxStep.ToString();

            int startSize = 60;
            // Each digit of the current score is 5 smaller than the one before, starting at 60, so
            // 123 is written at sizes 60, 55 and 50.
            for(int i=0;i<currentString.Length;++i)
            {
                currentScoreTxt.text += string.Format("<size={0}>{1}</size>", startSize - 5 * i, currentString.Substring(i, 1));
            }

            startSize = 40;
            // The best score grows instead: 45 is written at sizes 40 and then 45.
            for (int i = 0; i < bestString.Length; ++i)
            {
                bestScoreTxt.text += string.Format("<size={0}>{1}</size>", startSize + 5 * i, bestString.Substring(i, 1));
            }
        }

        public void FinishTween()
        {
            foreach (var item in gameOverButtons)
            {
                item.SetActive(true);
            }
            // gameOverButtons needs at least two entries; the one at index 1 gets controller
            // focus.
            Singleton<GameCtrl>.Instance.gameUIManager.eventSystem.SetSelectedGameObject(gameOverButtons[1]);
            playerJumping.enabled = true;
        }

        public void SelectPlayer()
        {
            GameManager.startScene = "Home";
            GameManager.startPage = "SelectPlayer";

            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        public void RestartGame()
        {
            GameManager.startScene = "Game";

            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
