namespace PublicDefinitions
{
    /// <summary>
    /// The state of a game. The games share one enum and each uses its own names for the in-game
    /// state: Ingame (FiveGame), Playing, GAMING and cGameStateInGame.
    /// </summary>
    public class GameStateClass
    {
        public enum GameState
        {
            Menu,
            MenuUI,
            Ingame,
            Playing,
            GAMING,
            cGameStateInGame,
            Pause,
            Result,
            ReadyNextLevel,
        }

        public GameState CurState { get; set; }

        /// <summary>
        /// Menu leads into the game, the game into its result, the result back to the menu.
        /// </summary>
        public void EnterToNextState()
        {
            if (CurState == GameState.Menu || CurState == GameState.MenuUI)
                CurState = GameState.Ingame;
            else if (CheckIsInGame())
                CurState = GameState.Result;
            else if (CurState == GameState.Result)
                CurState = GameState.Menu;
        }

        public bool CheckIsInGame()
        {
            return CurState == GameState.Ingame || CurState == GameState.Playing || CurState == GameState.GAMING || CurState == GameState.cGameStateInGame;
        }
    }
}
