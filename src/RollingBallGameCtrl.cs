using PublicDefinitions;
using UnityEngine;

/// <summary>
/// The ball puzzle: the arrow keys tilt the board (gravity toward that side) at the cost of a
/// move; once every piece has stopped (once) the board is level again and the move is judged:
/// the ball taken by the goal wins, a lost ball or no moves left loses.
/// </summary>
public class RollingBallGameCtrl : Singleton<RollingBallGameCtrl>
{
    /// <summary>
    /// The moves of levels 1 to 15; index 0 is unused.
    /// </summary>
    public static int[] cMovesByLevel = new int[] { 0, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7 };
    public static readonly Vector3 cLevelGravity = new Vector3(0, -9.81f, 0);

    public int moveLeft;
    public int currentLevel;
    public GameStateClass gameState = new GameStateClass();
    public bool isWin;
    public BallGameUICtrl UICtrl;
    public BallLevelCtrl levelCtrl;

    private bool isTilting;
    private bool isLost;

    void OnEnable()
    {
        StartLevel();
    }

    private void StartLevel()
    {
        currentLevel = Singleton<BallGameManager>.Instance.currentLevel;
        levelCtrl.ShowLevel(currentLevel);
        moveLeft = cMovesByLevel[currentLevel];
        Physics.gravity = cLevelGravity;
        isTilting = false;
        isLost = false;
        isWin = false;
        gameState.CurState = GameStateClass.GameState.Playing;
        if (currentLevel == 1)
            UICtrl.ShowGameGuide(0);
    }

    void Update()
    {
        if (gameState.CurState != GameStateClass.GameState.Playing || isTilting || moveLeft <= 0)
            return;
        Vector3 dir = Vector3.zero;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            dir = Vector3.left;
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            dir = Vector3.right;
        else if (Input.GetKeyDown(KeyCode.UpArrow))
            dir = Vector3.forward;
        else if (Input.GetKeyDown(KeyCode.DownArrow))
            dir = Vector3.back;
        if (dir == Vector3.zero)
            return;
        levelCtrl.RecordMove(cMovesByLevel[currentLevel] - moveLeft);
        moveLeft--;
        Physics.gravity = cLevelGravity + dir * 9.81f;
        isTilting = true;
    }

    /// <summary>
    /// After the pieces' own updates and their stopping, so the level gravity is back before any
    /// piece starts rolling again. A ball taken while the board is level is judged at once.
    /// </summary>
    void LateUpdate()
    {
        if (gameState.CurState != GameStateClass.GameState.Playing)
            return;
        if (isTilting)
        {
            if (!levelCtrl.AllPiecesStoppedOnce())
                return;
            Physics.gravity = cLevelGravity;
            isTilting = false;
            JudgeMove();
        }
        else if (!levelCtrl.FindPiece("Ball").activeSelf)
        {
            JudgeMove();
        }
    }

    private void JudgeMove()
    {
        if (isLost || (moveLeft <= 0 && levelCtrl.FindPiece("Ball").activeSelf))
        {
            gameState.CurState = GameStateClass.GameState.Result;
            UICtrl.ShowGameResult();
        }
        else if (!levelCtrl.FindPiece("Ball").activeSelf)
        {
            isWin = true;
            gameState.CurState = GameStateClass.GameState.ReadyNextLevel;
            if (currentLevel + 1 > PlayerPrefsManager.RollingBallPrefs.LoadCurrentLevel())
                PlayerPrefsManager.RollingBallPrefs.SaveCurrentLevel(currentLevel + 1);
            UICtrl.ShowGameResult();
        }
    }

    /// <summary>
    /// The ball is lost: the move is judged once the pieces have stopped.
    /// </summary>
    public void GameLose()
    {
        if (gameState.CurState != GameStateClass.GameState.Playing)
            return;
        isLost = true;
        if (!isTilting)
            JudgeMove();
    }

    public void ClearGame()
    {
        Physics.gravity = cLevelGravity;
        isTilting = false;
        gameState.CurState = GameStateClass.GameState.MenuUI;
        levelCtrl.HideLevel();
    }

    public void RestartGame()
    {
        StartLevel();
    }

    public void NextGame()
    {
        Singleton<BallGameManager>.Instance.currentLevel++;
        StartLevel();
    }
}
