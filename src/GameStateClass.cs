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
            MenuUI,
            Menu,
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
        /// A menu leads into the game (Menu into Ingame, MenuUI into Playing), the game into its
        /// result, the result back to MenuUI, the state where nothing plays.
        /// </summary>
        public void EnterToNextState()
        {
            if (CurState == GameState.Menu)
                CurState = GameState.Ingame;
            else if (CurState == GameState.MenuUI)
                CurState = GameState.Playing;
            else if (CheckIsInGame())
                CurState = GameState.Result;
            else if (CurState == GameState.Result)
                CurState = GameState.MenuUI;
        }

        public bool CheckIsInGame()
        {
            return CurState == GameState.Ingame || CurState == GameState.Playing || CurState == GameState.GAMING || CurState == GameState.cGameStateInGame;
        }
    }

    /// <summary>
    /// A rectangle of the play field: xMin..xMax by yMin..yMax.
    /// </summary>
    public class Boundary
    {
        public float xMin, xMax, yMin, yMax;

        public Boundary(float _xMin, float _xMax, float _yMin, float _yMax)
        {
            xMin = _xMin;
            xMax = _xMax;
            yMin = _yMin;
            yMax = _yMax;
        }

        public bool Contains(UnityEngine.Vector3 pos)
        {
            return Contains(pos, 0);
        }

        public bool Contains(UnityEngine.Vector2 pos)
        {
            return Contains(pos, 0);
        }

        /// <summary>
        /// True when a circle of the radius lies wholly inside.
        /// </summary>
        public bool Contains(UnityEngine.Vector3 pos, float radius)
        {
            return pos.x - radius >= xMin && pos.x + radius <= xMax && pos.y - radius >= yMin && pos.y + radius <= yMax;
        }

        /// <summary>
        /// A random point at least inset away from each edge.
        /// </summary>
        public UnityEngine.Vector2 RandomArea(UnityEngine.Vector2 inset)
        {
            return new UnityEngine.Vector2(UnityEngine.Random.Range(xMin + inset.x, xMax - inset.x), UnityEngine.Random.Range(yMin + inset.y, yMax - inset.y));
        }
    }
}
