/*
 * Runs one snake match. On enable it charges one strength point, or offers the shop or level
 * selection when none is left, then readies the player, the item spawner and the mode's timer.
 * Endless mode starts at once, while other modes wait on the "Prop" screen. Each frame in game, it
 * counts down timed modes and pauses on Escape or Fire2. GameOver adds experience by mode and
 * leaderboard rank, then shows the revive or result screens; BackToLevel and LoadShop set
 * GameManager's static start scene and page and reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using PublicDefinitions;

namespace Snaker
{
    public class GameController : Singleton<GameController>
    {
        /// <summary>
        /// Static, so it outlives the scene reload in BackToLevel, which resets it to NULL.
        /// </summary>
        public static GameMode gameMode;
        public EnemySpawner enemySpawner;
        public ItemSpawner itemSpawner;
        public SurvivalController survivalController;
        public GameUIManager uiManager;
        public GameObject player;
        public GameObject ballEffectPrefab;
        public GameObject protectEffectPrefab;
        public GameObject[] candyEffectPrefabs;
        public GameStateClass gameState = new GameStateClass();
        public readonly PublicDefinitions.Boundary cAlivingBoundary = new PublicDefinitions.Boundary(-86, 86, -48.5f, 48.5f);
        public int killCount = 0;
        /// <summary>
        /// Leaderboard kept in descending score order by UpdateHighBoard; GameOver finds the
        /// player's rank here by name.
        /// </summary>
        public List<SingleSnaker> snakerScoreList = new List<SingleSnaker>();
        public float gameTime = 0;
        /// <summary>
        /// Static switch set by FPSDisplay when the measured frame rate is low.
        /// </summary>
        public static bool enableOptimization = false;

        void OnEnable()
        {
            Singleton<AudioManager>.Instance.PlayGameMusic();
            Umeng.GA.StartLevel(gameMode.ToString());
			// With no strength left, the match is not loaded. The message box's two actions go to
			// the shop or back to level selection, each after 0.2 s via Invoke.
			if (GameData.GetStrength() <= 0) {
				MessageBox.OpenMessageBox(uiManager.messageBoxParent, "体力不足，是否前往礼包商店？", 
					2,  
						() => {
							Invoke("LoadShop", 0.2f);
							}
						,
                    () =>
                    {
                        Invoke("BackToLevel", 0.2f);
                    }
					);
			} else {
				// An infinite strength value costs nothing, so it is not decremented.
				if (GameData.GetStrength() != float.PositiveInfinity) {
					GameData.Strength--;
                    Singleton<PlayerDataUI>.Instance.UpdateStrength();
				}
				// Only endless mode calls StartGame here; other modes show the "Prop" group first.
				if (gameMode != GameMode.ENDLESS)
				{
					uiManager.SendMessage("ShowUIGroup", "Prop");
                    LoadingGame();
				}
				else
				{
					LoadingGame();
					StartGame();
				}
			}
        }

        void LoadingGame()
        {
            Singleton<GameManager>.Instance.inGame = true;
            GameData.ReviveState = 0;
            uiManager.ShowKillCount(killCount);
            if (gameMode == GameMode.TIME)
            {
                gameTime = GameData.timeLimit;
            }
            else if (gameMode == GameMode.SURVIVAL)
            {
                gameTime = GameData.survivalTimeLimit;
                survivalController.gameObject.SetActive(true);
            }
            player.SetActive(true);
            itemSpawner.gameObject.SetActive(true);
        }

        public void StartGame()
        {
            // Moves the state into play; GameOver advances it once more. With CanUnbeatable, the
            // player gets a protection ball at its current position.
            gameState.EnterToNextState();
            if (GameData.CanUnbeatable)
            {
                PlayerSnaker.Instance.protectionBall = (Instantiate(protectEffectPrefab, PlayerSnaker.Instance.transform.position, Quaternion.identity) as GameObject).GetComponent<ProtectionBall>();
                PlayerSnaker.Instance.protectionBall.Init(PlayerSnaker.Instance.transform);
                Debug.Log("生成护盾");
            }
        }

        void Update()
        {
            if (Time.frameCount % 50 == 0)
            {
                System.GC.Collect();
            }

            if (gameState.CheckIsInGame())
            {
                if (gameMode == GameMode.TIME || gameMode == GameMode.SURVIVAL)
                {
                    gameTime -= Time.deltaTime;
                    uiManager.ShowGameTime(GameData.FormatTime(gameTime, false, 2));
                    // The clock is clamped at zero before the match ends: 0.03 s left and a 0.05 s
                    // frame give -0.02. "00:00" is shown after the player is destroyed and
                    // GameOver(false) has run.
                    if (gameTime <= 0)
                    {
                        gameTime = 0;
                        PlayerSnaker.Instance.DestroySnaker();
                        GameOver(false);
                        uiManager.ShowGameTime("00:00");
                    }
                }

                if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
                {
                    // Pauses only from the running state; ContinueGame sets timeScale back to 1.
                    if (Time.timeScale == 1)
                    {
                        Time.timeScale = 0;
                        uiManager.SendMessage("ShowUIGroup", "Pause");
                    }
                }
            }
        }

        public void AddKillCount()
        {
            killCount++;
            uiManager.ShowKillCount(killCount);
        }

        public void UpdateHighBoard(SingleSnaker ss)
        {
            // Removes the entry and remembers its old index. It then inserts the entry before the
            // first one with a lower score, so ties go after existing equal scores, or appends it.
            // If its position changed, every row is redrawn; otherwise only its own. For example,
            // scores 50, 30, 10 with the last rising to 40 give 50, 40, 30 and a full redraw.
            int index = -1;
            if (snakerScoreList.Contains(ss))
            {
                index = snakerScoreList.IndexOf(ss);
                snakerScoreList.Remove(ss);
            }
            int i = 0;
            for (i = 0; i < snakerScoreList.Count; i++)
            {
                if (ss.score > snakerScoreList[i].score)
                {
                    if (!snakerScoreList.Contains(ss))
                    {
                        snakerScoreList.Insert(i, ss);
                    }
                    break;
                }
            }

            // Reached only when no lower score was found, including when the list is empty.
            if (i == snakerScoreList.Count)
            {
                snakerScoreList.Add(ss);
            }

            if (index != snakerScoreList.IndexOf(ss))
            {
                for (int j = 0; j < snakerScoreList.Count; j++)
                {
                    uiManager.ShowHighBoard(j, snakerScoreList[j].snakerName, snakerScoreList[j].score);
                }
            }
            else
            {
                uiManager.ShowHighBoard(index, snakerScoreList[index].snakerName, snakerScoreList[index].score);
            }
        }

        public void GameOver(bool deadByHit)
        {
            // Takes a working copy of the stored experience. The rewards below are added to the
            // copy, and the game over screen (GameUIManager.GameOver) stores it.
            GameData.experience = GameData.Experience;
            Umeng.GA.FinishLevel(gameMode.ToString());
            gameState.EnterToNextState();
            if (gameMode != GameMode.ENDLESS)
            {
                GameData.experience += GameData.gameOverPrice * (GameData.CanDoubleExperience ? 2 : 1);
                // Rank is the 1-based position of the entry named like the player. With no such
                // entry, Find gives null, IndexOf gives -1 and rank is 0, so there is no rank
                // bonus.
                int rank = snakerScoreList.IndexOf(snakerScoreList.Find((SingleSnaker obj) => { return obj.snakerName == PlayerSnaker.Instance.snakerName; })) + 1;
                if (rank == 1)
                {
                    GameData.experience += GameData.firstRankPrice * (GameData.CanDoubleExperience ? 2 : 1);
                    // First place also earns the win bonus: always in FFA, but in TIME and
                    // SURVIVAL only when the clock ran out. SCORE and COMPETITION win on their own
                    // limits below, whatever the rank.
                    if (gameMode == GameMode.TIME && gameTime <= 0)
                    {
                        GameData.experience += GameData.winGamePrice * (GameData.CanDoubleExperience ? 2 : 1);
                    }
                    else if (gameMode == GameMode.FFA)
                    {
						GameData.experience += GameData.winGamePrice * (GameData.CanDoubleExperience ? 2 : 1);
                    }
                    else if (gameMode == GameMode.SURVIVAL && gameTime <= 0)
                    {
                        GameData.experience += GameData.winGamePrice * (GameData.CanDoubleExperience ? 2 : 1);
                    }

				} else if (rank == 2) {
					GameData.experience += GameData.secondRankPrice * (GameData.CanDoubleExperience ? 2 : 1);
				} else if (rank == 3) {
					GameData.experience += GameData.thirdRankPrice * (GameData.CanDoubleExperience ? 2 : 1);
				}

				if (gameMode == GameMode.SCORE && PlayerSnaker.Instance.score >= GameData.scoreLimit)
                {
					GameData.experience += GameData.winGamePrice * (GameData.CanDoubleExperience ? 2 : 1);
				}
				if (gameMode == GameMode.COMPETITION && PlayerSnaker.Instance.ballCount >= GameData.ballCountLimit)
                {
					GameData.experience += GameData.winGamePrice * (GameData.CanDoubleExperience ? 2 : 1);
				}
			}
            // A death by hit offers revive after 1 s outside endless mode; other endings, such as
            // time running out, show the result at once.
            if (deadByHit)
            {
                if (gameMode != GameMode.ENDLESS)
                {
                    Invoke("ShowReviveUI", 1);
                }
                else
                {
                    Invoke("ShowGameOverUI", 1);
                }
            }
            else
            {
                ShowGameOverUI();
            }
        }

        void ShowReviveUI()
        {
            uiManager.ShowRevive();
        }

        public void ShowGameOverUI()
        {
            // A score at or above the red packet threshold opens the red packet instead of the
            // game over screen.
            if (PlayerSnaker.Instance.score >= GameData.redPacketRewardScore)
            {
                uiManager.OpenRedPacket(true);
            }
            else
            {
                uiManager.GameOver();
            }
        }

        public void PlayerRevive()
        {
            player.SetActive(true);
            PlayerSnaker.Instance.Revive();
            // Sets Playing directly instead of stepping the state machine.
            gameState.CurState = GameStateClass.GameState.Playing;
        }

        public void ContinueGame()
        {
            PlayerSnaker.Instance.raceTime = 0.2f;
            Time.timeScale = 1;
            uiManager.SendMessage("ShowUIGroup", "Game");
            uiManager.eventSystem.SetSelectedGameObject(null);
        }

        public void BackToLevel()
        {
            Time.timeScale = 1;
            GameManager.startScene = "Home";
            // Picks the home page to open by mode; NULL leaves the previous startPage.
            switch (gameMode)
            {
                case GameMode.ENDLESS:
                    GameManager.startPage = "SelectLevel";
                    break;
                case GameMode.TIME:
                case GameMode.SCORE:
				case GameMode.COMPETITION:
                    GameManager.startPage = "Chapter2";
                    break;
                case GameMode.FFA:
				case GameMode.SURVIVAL:
                    GameManager.startPage = "Chapter3";
                    break;
            }
            gameMode = GameMode.NULL;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        private void LoadShop()
		{
			GameManager.startScene = "Home";
			GameManager.startPage = "ShopFromGame";
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

        /// <summary>
        /// Names are sent to analytics through ToString, so renaming a member changes the reported
        /// level name.
        /// </summary>
        public enum GameMode
        {
            ENDLESS,
            TIME,
            SCORE,
			COMPETITION,
            FFA,
            NULL,
            SURVIVAL
        }
    }
}
