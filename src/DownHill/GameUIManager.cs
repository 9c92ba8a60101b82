/*
 * Drives the in-game HUD and the pause flow. Screens are switched with SendMessage to ShowUIGroup
 * and HideAllUIGroup on components of the same GameObject. Pausing sets Time.timeScale to 0, and
 * Resume or MainMenu set it back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace DownHill
{
    public class GameUIManager : MonoBehaviour
    {
        public Sprite[] allBgs;
        public Image bgImg;
        public Text scoreTxt;
        public Text starTxt;

        public EventSystem eventSystem;
        public GameObject resumeButtonObj;
        public BoxUIManager boxUIManager;

        private void Awake()
        {
            // Random.Range with int arguments excludes the upper bound, so every index of allBgs
            // can be drawn.
            bgImg.sprite = allBgs[UnityEngine.Random.Range(0, allBgs.Length)];

            SendMessage("HideAllUIGroup");
            SendMessage("ShowUIGroup", "Game");
        }

        #region Mono Behaviour

        private void Update()
        {
            if (Singleton<GameCtrl>.Instance.gameState.CheckIsInGame())
            {
                // Requiring a timeScale of 1 stops a second press from pausing again while the
                // game is already paused.
                if (Time.timeScale == 1)
                {
                    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
                    {
						Singleton<AudioManager>.Instance.PlayOK();
                        SendMessage("ShowUIGroup", "Pause");

                        // Focusing the resume button lets keyboard and gamepad input work in the
                        // pause menu.
                        eventSystem.SetSelectedGameObject(resumeButtonObj);

                        Time.timeScale = 0;
                    }
                }
            }


        }
        #endregion

        #region Public Methods

        public void UpdateScore(int score)
        {
            scoreTxt.text = score.ToString();
        }

        public void UpdateStar(int star)
        {
            starTxt.text = star.ToString();
        }

        public void OpenBox(string reward, System.Action onFinish)
        {
            boxUIManager.ShowBox(reward, onFinish);
        }

        public void GameOver()
        {
            SendMessage("ShowUIGroup", "GameOver");
        }

        public void MainMenu()
        {
            GameManager.startScene = "Home";
            GameManager.startPage = "MainMenu";

            GameData.SaveUserInfo();

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            // timeScale is global and survives the scene load, so it is set back to 1 after a
            // paused session.
            Time.timeScale = 1;
        }

        public void Resume()
        {
            SendMessage("ShowUIGroup", "Game");
            eventSystem.SetSelectedGameObject(null);
            Time.timeScale = 1;
        }
        #endregion
    }
}
