using System;
using UnityEngine;
using PublicDefinitions;

namespace DownHill
{
    /// <summary>
    /// The game root: it starts play when the "Game" group shows, turns the two arrow keys into
    /// hops of the player, ends the run once on a loss and grants the treasure rewards.
    /// </summary>
    public class GameCtrl : Singleton<GameCtrl>
    {
        /// <summary>
        /// Facings for the two moves: down-left faces -x, down-back faces -z.
        /// </summary>
        public static Vector3 cFaceLeftDir = new Vector3(0, 180, 0);
        public static Vector3 cFaceRightDir = new Vector3(0, 270, 0);

        public GameStateClass gameState = new GameStateClass();
        public int stepCount;
        public GameUIManager gameUIManager;
        public StepManager stepManager;

        private bool isOpeningBox;

        void OnEnable()
        {
            stepCount = 0;
            gameState.CurState = GameStateClass.GameState.Ingame;
            gameUIManager.UpdateScore(stepCount);
            gameUIManager.UpdateStar(GameData.UserInfo.getStar);
        }

        void Update()
        {
            Player player = Singleton<Player>.Instance;
            // No hop while paused, while a box is open or while the player is still in the air.
            if (!gameState.CheckIsInGame() || Time.timeScale == 0 || isOpeningBox || player.isJumping || !player.gameObject.activeSelf)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                player.StartCoroutine(player.PlayJump(Vector3.down + Vector3.left));
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                player.StartCoroutine(player.PlayJump(Vector3.down + Vector3.back));
            }
        }

        /// <summary>
        /// Ends the run once, however often it is called. The game over screen compares the run
        /// with the old best before the best is raised and saved.
        /// </summary>
        public void GameLose()
        {
            if (!gameState.CheckIsInGame())
            {
                return;
            }
            gameState.EnterToNextState();
            gameUIManager.GameOver();
            if (stepCount > GameData.UserInfo.maxStep)
            {
                GameData.UserInfo.maxStep = stepCount;
            }
            GameData.SaveUserInfo();
        }

        /// <summary>
        /// Grants a treasure: a character not owned yet, or a handful of stars, and shows it in the
        /// box overlay. No hop is taken until the box closes.
        /// </summary>
        public void OpenBox(Action onFinish)
        {
            isOpeningBox = true;
            UserInfo userInfo = GameData.UserInfo;
            string reward;
            int role = UnityEngine.Random.Range(1, 6);
            if (UnityEngine.Random.Range(0, 2) == 0 && !userInfo.GetBoughtCharacter(role))
            {
                userInfo.SetBoughtCharacter(role);
                reward = "role" + role;
            }
            else
            {
                int star = UnityEngine.Random.Range(5, 21);
                userInfo.getStar += star;
                gameUIManager.UpdateStar(userInfo.getStar);
                reward = "star" + star;
            }
            gameUIManager.OpenBox(reward, () =>
            {
                isOpeningBox = false;
                if (onFinish != null)
                    onFinish();
            });
        }
    }
}
