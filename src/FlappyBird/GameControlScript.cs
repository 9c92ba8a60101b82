/*
 * Runs one round: each point raises the score, saves any new best and sets off a sound and a burst
 * of effects, and the bird's death stops column spawning and, one second later, opens the next
 * panel. CheckIfUnlock raises the saved unlock count and shows UnlockBird, or else HighBoard.
 * Because UnlockPanel.Continue calls it again, several unlocks earned in one round are shown one
 * after another.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Umeng;

namespace FlappyBird
{
    public class GameControlScript : MonoBehaviour
    {
        /// <summary>
        /// Read by HighBoardPanel and UnlockPanel for the score and for sending UI messages; the
        /// first instance to wake claims it.
        /// </summary>
        public static GameControlScript current;
        public ColumnSpawnScript columnSpawner;
        public Text scoreText;
        public Text bestScoreText;
        public EventSystem eventSystem;

        public int score;
        public int bestScore;

        // False when game begins, true when bird dies, when true, no more column will generate
        private bool isGameOver = false;

        public Camera effectCamera;
        public Material[] effectMats;

        void Awake()
        {
            //Ensure this class only exists once in the scene
            if (current == null)
            {
                current = this;
            }
            else if (current != this)
            {
                Destroy(gameObject);
            }

            scoreText.text = score.ToString();

            bestScore = PlayerPrefsManager.FlappyBirdPrefs.LoadBestScore();
            bestScoreText.text = bestScore.ToString();

            SendMessage("ShowUIGroup", "Game");
        }

        public void BirdScored()
        {
            if (isGameOver)
                return;

            // Add one to the score
            score++;

            // Change the text field to the new score
            scoreText.text = score.ToString();
            if (score > bestScore)
            {
                bestScore = score;
                bestScoreText.text = bestScore.ToString();
                PlayerPrefsManager.FlappyBirdPrefs.SaveBestScore(bestScore);
                GA.SetUserLevel(bestScore);
            }

            AudioManager.Instance.PlayCelebration();
            StartCoroutine(PlayMultiEffects());
        }

        /// <summary>
        /// Spreads 20 effects 0.05 s apart, about one second in all. x is anywhere across the
        /// screen and y is in the lowest fifth. z is a depth of -30 to 20 less the camera's local
        /// z, which ScreenToWorldPoint takes as distance from the camera.
        /// </summary>
        private IEnumerator PlayMultiEffects()
        {
            for (int i = 0; i < 20; i++)
            {
                Vector3 randomPos = new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height * 0.2f), Random.Range(-30f, 20f) - effectCamera.transform.localPosition.z);
                EffectManager.Instance.PlayEffect("Success" + Random.Range(1, 6), effectCamera.ScreenToWorldPoint(randomPos), true);
                yield return new WaitForSeconds(0.05f);
            }
        }

        // Call this function from the BirdScript when the bird dies.
        public void BirdDied()
        {
            if (!isGameOver)
            {
                columnSpawner.StopSpawn();
                // The one-second delay lets the death play out before a panel appears; isGameOver
                // also makes any later BirdScored do nothing.
                Invoke("CheckIfUnlock", 1);
                isGameOver = true;
            }
        }

        public void CheckIfUnlock()
        {
            for (int i = 1; i < 7; i++)
            {
                // Each pass checks only the bird right after the current unlock count. With 2
                // unlocked and a score of at least unlockSteps[2], bird 3 is unlocked and this
                // returns; UnlockPanel's Continue runs it again to test bird 4.
                if (PlayerPrefsManager.FlappyBirdPrefs.LoadUnlockBird() == i && score >= GameManager.unlockSteps[i])
                {
                    PlayerPrefsManager.FlappyBirdPrefs.SaveUnlockBird(i + 1);
                    SendMessage("ShowUIGroup", "UnlockBird");
                    return;
                }
            }
            SendMessage("ShowUIGroup", "HighBoard");
        }

        /// <summary>
        /// UI button action
        /// </summary>
        public void RestartGame()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        public void BackToMainMenu()
        {
            SceneManager.LoadSceneAsync("FlappyBird_MainMenu");
        }
    }
}
