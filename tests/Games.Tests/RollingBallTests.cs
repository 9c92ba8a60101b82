/*
 * Plays RollingBall levels through a Host with seed 2. Play opens a level from the list; Tilt
 * presses an arrow key, which spends a move, then places a piece at the spot the test gives. Cells
 * sit at whole coordinates on x and z, so a ball left at (3.6, 0, 0.2) is at (4, 0, 0) a second
 * later. Tests read moveLeft and isWin on the controller, Physics.gravity, piece positions and the
 * result panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class RollingBallTests : HostTests
{
    public RollingBallTests() : base(null, 2) { }

    GameObject Piece(string name) => Engine.Find(name, false);
    RollingBallGameCtrl Ctrl => RollingBallGameCtrl.Instance;

    /// <summary>Opens the level from the list.</summary>
    void Play(int level)
    {
        // Raises the saved level to at least the one asked for, so its button is unlocked, without
        // lowering progress that a test saved earlier.
        PlayerPrefsManager.RollingBallPrefs.SaveCurrentLevel(Math.Max(level, PlayerPrefsManager.RollingBallPrefs.LoadCurrentLevel()));
        host.Load("RollingBall");
        host.Frames(1);
        host.Click("Canvas/Home/Menu/Start");
        host.Click("Canvas/Home/Level/Levels/Level" + level);
        host.Frames(1);
    }

    /// <summary>Tilts the board; the piece rolls to where the engine's physics would take it.</summary>
    void Tilt(string key, string piece = null, float x = 0, float z = 0)
    {
        host.Key(key);
        if (piece != null) host.Place(piece, new Vector3(x, 0, z));
    }

    [Fact]
    public void TheMenuShowsItsTweensAfterASecondAndTheSoundButtonMutesAndRemembers()
    {
        host.Load("RollingBall");
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/Menu"));
        var title = Engine.Find("Canvas/Home/Menu/Title", false).GetComponent<UnityEngine.UI.TweenPos>();
        Assert.False(title.enabled);
        host.Wait(1.1f);
        Assert.True(title.enabled);
        Assert.Contains("[sound] Music plays menuMusic (loop)", Engine.Lines);

        // The sound button sets the music and effect sources to volume 0, saves 0 and shows
        // soundOff. The reloaded scene keeps the music at 0, and a second click brings it back to
        // 1.
        host.Click("Canvas/AudioButton");
        var audio = BallAudioCtrl.Instance;
        Assert.Equal(0, audio.musicAS.volume);
        Assert.Equal(0, audio.audio.volume);
        Assert.Equal(0, PlayerPrefsManager.LoadVolume());
        Assert.Contains("Canvas/AudioButton: [sprite soundOff]", Show());
        host.Load("RollingBall");
        host.Frames(2);
        Assert.Equal(0, BallAudioCtrl.Instance.musicAS.volume);
        host.Click("Canvas/AudioButton");
        Assert.Equal(1, BallAudioCtrl.Instance.musicAS.volume);

        // Setting firstShowPage to Level makes the return from the game open the level list
        // instead of the first menu.
        BallGameManager.Instance.firstShowPage = "Level";
        BallGameManager.Instance.LoadLevel("Game");
        BallGameManager.Instance.LoadLevel("Home");
        host.Frames(1);
        Assert.True(Shown("Canvas/Home/Level"));
    }

    [Fact]
    public void TheListNumbersTheLevelsUnlocksUpToTheSavedOneAndSlidesThemIn()
    {
        PlayerPrefsManager.RollingBallPrefs.SaveCurrentLevel(3);
        host.Load("RollingBall");
        host.Frames(1);
        host.Click("Canvas/Home/Menu/Start");
        // With level 3 saved, Level3 is normal, while Level4 is grey and not interactable, and
        // clicking it leaves the list open. The buttons start off to the left, below x -4, and
        // Level2 reaches (2, 0) after 0.6 s.
        Assert.Equal("15", Text("Canvas/Home/Level/Levels/Level15/Text"));
        string show = Show();
        Assert.Contains("Canvas/Home/Level/Levels/Level3: [sprite level, material Materials/normal]", show);
        Assert.Contains("Canvas/Home/Level/Levels/Level4: [sprite level, material Materials/gray, not interactable]", show);
        Assert.True(Engine.Find("Canvas/Home/Level/Levels/Level1", false).transform.localPosition.x < -4);
        host.Wait(0.6f);
        Assert.Contains("Canvas/Home/Level/Levels/Level2: [sprite level, material Materials/normal] at (2, 0)", Show());
        host.Click("Canvas/Home/Level/Levels/Level4");
        Assert.True(Shown("Canvas/Home/Level"));
        host.Button("Fire2");
        Assert.True(Shown("Canvas/Home/Menu"));
        host.Click("Canvas/Home/Menu/Start");
        host.Click("Canvas/Home/Level/Levels/Level2");
        Assert.True(Shown("Board/Level2"));
        Assert.Equal(2, Ctrl.currentLevel);
    }

    [Fact]
    public void ATiltCostsAMoveThePieceSnapsToItsCellAndTheEyesCloseWhileRolling()
    {
        Play(2);
        Assert.Equal(2, Ctrl.moveLeft);
        var bar = Engine.Find("Canvas/GameUI/Hud/MoveLeft", false).GetComponent<RectTransform>();
        // Level 2 gives two moves and the bar is 100 wide, 50 per move. After one tilt the bar is
        // 50 wide, while its background stays at 100.
        Assert.Equal(new Vector2(100, 50), bar.sizeDelta);
        var ball = Piece("Ball");
        var eyes = ball.GetComponent<MeshRenderer>().material;
        host.Wait(0.3f);
        Assert.Contains(eyes.mainTexture.name, new[] { "openEyes", "closeEyes" });
        Tilt("RightArrow", "Ball", 3.6f, 0.2f);
        Assert.Equal(1, Ctrl.moveLeft);
        // While pieces roll, gravity is the downward 9.81 plus 9.81 in the tilt's direction, and
        // the eyes use noneEyes. After the roll, gravity points straight down again and the eyes
        // change back.
        Assert.Equal(new Vector3(0, -9.81f, 0) + Vector3.right * 9.81f, Physics.gravity);
        Assert.Equal("noneEyes", eyes.mainTexture.name);
        host.Wait(1);
        Assert.Equal(new Vector3(4, 0, 0), ball.transform.position);
        Assert.Equal(new Vector3(0, -9.81f, 0), Physics.gravity);
        Assert.Equal(new Vector2(50, 50), bar.sizeDelta);
        Assert.Equal(new Vector2(100, 50), Engine.Find("Canvas/GameUI/Hud/MoveLeftBg", false).GetComponent<RectTransform>().sizeDelta);
        host.Wait(0.3f);
        Assert.NotEqual("noneEyes", eyes.mainTexture.name);
    }

    [Fact]
    public void AYellowCrossStopsTheBallOnItsCell()
    {
        Play(3);
        Tilt("RightArrow", "Ball", 2.4f, 0);
        // Touching a yellow cross stops the ball on that cell at (2, 0, 0), though it was placed
        // at 2.4. It plays the stop sound and ends nothing.
        host.Touch("Ball", "YellowCross");
        host.Wait(1);
        Assert.Equal(new Vector3(2, 0, 0), Piece("Ball").transform.position);
        Assert.Contains("[sound] BallAudioCtrl plays stop", Engine.Lines);
        Assert.False(Shown("Canvas/GameUI/GameResult"));
    }

    [Fact]
    public void ARedCrossExplodesTheBallAndTheLevelIsLostThenConfirmRestarts()
    {
        Play(4);
        Tilt("RightArrow", "Ball", 3, 0);
        host.Touch("Ball", "RedCross");
        // A red cross removes the ball at once, and a second later the lose panel shows. Confirm
        // restarts the level with the ball at the origin and level 4's three moves.
        Assert.Null(Piece("Ball"));
        host.Wait(1);
        Assert.True(Shown("Canvas/GameUI/GameResult"));
        Assert.False(Ctrl.isWin);
        Assert.Equal("重新开始游戏", Text("Canvas/GameUI/GameResult/contentTxt"));
        Assert.Contains("Canvas/GameUI/GameResult/titleImg: [sprite loseTitle]", Show());
        host.Click("Canvas/GameUI/GameResult/Confirm");
        Assert.NotNull(Piece("Ball"));
        Assert.Equal(Vector3.zero, Piece("Ball").transform.position);
        Assert.Equal(3, Ctrl.moveLeft);
    }

    [Fact]
    public void ARedBallRollingIntoTheBallExplodesBoth()
    {
        Play(6);
        Tilt("LeftArrow", "Ball_Red", 1, 0);
        // A red ball reaching the ball removes both and plays boom, which also loses the level.
        host.Touch("Ball_Red", "Ball");
        Assert.Null(Piece("Ball"));
        Assert.Null(Piece("Ball_Red"));
        Assert.Contains("[sound] BallAudioCtrl plays boom", Engine.Lines);
        host.Wait(1);
        Assert.True(Shown("Canvas/GameUI/GameResult"));
        Assert.False(Ctrl.isWin);
    }

    [Fact]
    public void ReachingTheGoalWinsUnlocksTheNextLevelAndContinues()
    {
        Play(1);
        Tilt("RightArrow", "Ball", 4, 0);
        host.Touch("Ball", "GamePoint");
        host.Wait(1);
        Assert.True(Ctrl.isWin);
        Assert.Equal("继续玩下一关", Text("Canvas/GameUI/GameResult/contentTxt"));
        // Winning level 1 saves 2 as the current level. Confirm then opens level 2's board, and
        // level 1's board is gone.
        Assert.Equal(2, PlayerPrefsManager.RollingBallPrefs.LoadCurrentLevel());
        host.Click("Canvas/GameUI/GameResult/Confirm");
        Assert.Equal(2, BallGameManager.Instance.currentLevel);
        Assert.True(Shown("Board/Level2"));
        Assert.False(Shown("Board/Level1"));
    }

    [Fact]
    public void TheNinthLevelIsWonWithItsFiveTilts()
    {
        Play(9);
        // Each Tilt and Place puts the ball and obstacle where level 9's five moves take them.
        // After the second tilt the ball has no free way right, and the third stops on a yellow
        // cross. One move is left before the fifth tilt wins.
        Tilt("DownArrow", "Ball", 0, -2);
        host.Place("Obstacle", new Vector3(3, 0, -2));
        host.Wait(1);
        Tilt("RightArrow", "Ball", 1, -2);
        host.Place("Obstacle", new Vector3(4, 0, -2));
        host.Wait(1);
        Assert.False(Piece("Ball").GetComponent<RollingBall>().GetCanMoveByDir(Vector3.right));
        Tilt("UpArrow", "Ball", 1, -1);
        host.Touch("Ball", "YellowCross");
        host.Place("Obstacle", new Vector3(4, 0, 0));
        host.Wait(1);
        Tilt("RightArrow", "Ball", 4, -1);
        host.Wait(1);
        Assert.Equal(1, Ctrl.moveLeft);
        Tilt("DownArrow", "Ball", 4, -2);
        host.Touch("Ball", "GamePoint");
        host.Wait(1);
        Assert.True(Ctrl.isWin);
    }

    [Fact]
    public void TheLastLevelIsWonByItsShortestSixTiltsWhilePiecesRollAgainOnTheTiltedBoard()
    {
        Play(15);
        Tilt("RightArrow", "Ball", 2, 0);
        host.Place("Obstacle", new Vector3(4, 0, -2));
        host.Touch("Ball", "YellowCross");
        host.Wait(1);
        host.Key("Escape");
        // Escape after the first tilt undoes it: the ball is back at the origin and all seven of
        // level 15's moves are available again.
        Assert.Equal(7, Ctrl.moveLeft);
        Assert.Equal(Vector3.zero, Piece("Ball").transform.position);
        Tilt("RightArrow", "Ball", 2, 0);
        host.Place("Obstacle", new Vector3(4, 0, -2));
        host.Touch("Ball", "YellowCross");
        host.Wait(1);
        Tilt("DownArrow", "Ball", 2, -3);
        host.Place("Obstacle", new Vector3(4, 0, -3));
        host.Place("Ball_Red", new Vector3(5, 0, -3));
        host.Touch("Ball_Red", "Wall");
        host.Wait(1);
        Tilt("RightArrow", "Ball", 4, -3);
        host.Place("Obstacle", new Vector3(5, 0, -3));
        host.Wait(1);
        Tilt("UpArrow", "Ball", 4, -2);
        host.Place("Obstacle", new Vector3(5, 0, 0));
        host.Wait(1);
        Tilt("RightArrow", "Ball", 5, -2);
        host.Wait(1);
        Assert.Equal(2, Ctrl.moveLeft);
        // The last tilt gets no placement. Touching the goal wins after six tilts, with one of the
        // seven moves unspent.
        Tilt("DownArrow");
        host.Touch("Ball", "GamePoint");
        host.Wait(1);
        Assert.True(Ctrl.isWin);
        Assert.Equal(1, Ctrl.moveLeft);
    }

    [Fact]
    public void WinningTheLastLevelGivesTheClosingMessageAndReturnsToTheList()
    {
        Play(15);
        Tilt("DownArrow", "Ball", 5, -3);
        host.Touch("Ball", "GamePoint");
        host.Wait(1);
        Assert.Equal("游戏会更新解锁\n更多关卡，等待您的挑战！", Text("Canvas/GameUI/GameResult/contentTxt"));
        host.Click("Canvas/GameUI/GameResult/Confirm");
        // After the last level, Confirm returns to the level list instead of opening a next level.
        Assert.True(Shown("Canvas/Home/Level"));
    }

    [Fact]
    public void RunningOutOfMovesLoses()
    {
        Play(1);
        Tilt("DownArrow");
        host.Wait(1);
        Assert.False(Shown("Canvas/GameUI/GameResult"));
        Tilt("UpArrow");
        host.Wait(1);
        // Both of level 1's moves are spent without reaching the goal, so the no-steps panel
        // shows. A further arrow leaves moveLeft at 0.
        Assert.True(Shown("Canvas/GameUI/GameResult"));
        Assert.Contains("Canvas/GameUI/GameResult/titleImg: [sprite noStepTitle]", Show());
        host.Key("LeftArrow");
        Assert.Equal(0, Ctrl.moveLeft);
    }

    [Fact]
    public void EscapeUndoesTheLastMoveSubmitRestartsAndMenuLeavesToTheList()
    {
        Play(5);
        Tilt("RightArrow", "Ball", 4, 0);
        host.Wait(1);
        Tilt("DownArrow", "Ball", 4, -2);
        host.Wait(1);
        Assert.Equal(1, Ctrl.moveLeft);
        host.Key("Escape");
        // Escape undoes the last tilt and refunds its move. Fire2 and Submit each restart the
        // level with three moves, and Escape with nothing to undo changes nothing.
        Assert.Equal(new Vector3(4, 0, 0), Piece("Ball").transform.position);
        Assert.Equal(2, Ctrl.moveLeft);
        host.Button("Fire2");
        Assert.Equal(Vector3.zero, Piece("Ball").transform.position);
        Assert.Equal(3, Ctrl.moveLeft);
        host.Key("Escape");
        Assert.Equal(3, Ctrl.moveLeft);

        Tilt("RightArrow", "Ball", 4, 0);
        host.Wait(1);
        host.Button("Submit");
        Assert.Equal(Vector3.zero, Piece("Ball").transform.position);
        Assert.Equal(3, Ctrl.moveLeft);

        host.Key("Alpha1");
        Assert.True(Shown("Canvas/Home/Level"));
        Assert.False(Shown("Board/Level5"));

        // No undo while the pieces still roll: the move stays spent.
        Play(2);
        host.Key("RightArrow");
        host.Frames(5);
        // Escape five frames after a tilt, while the pieces still roll, undoes nothing. The ball
        // ends at (4, 0, 0) with one of level 2's moves left.
        host.Key("Escape");
        host.Place("Ball", new Vector3(4, 0, 0));
        host.Wait(1);
        Assert.Equal(1, Ctrl.moveLeft);
        Assert.Equal(new Vector3(4, 0, 0), Piece("Ball").transform.position);
    }

    [Fact]
    public void AnObstacleMovesOnlyWhereTheCellIsFree()
    {
        Play(5);
        var obstacle = Piece("Obstacle").GetComponent<Obstacle>();
        // The obstacle reports a free cell to its right and a blocked one two cells back. After an
        // up tilt it moves, and once it stops it can go left while the ball cannot.
        Assert.True(obstacle.GetCanMoveByDir(Vector3.right));
        Assert.False(obstacle.GetCanMoveByDir(Vector3.back * 2));
        Tilt("UpArrow");
        Assert.True(obstacle.isMoving);
        host.Wait(1);
        Assert.True(obstacle.GetCanMoveByDir(Vector3.left));
        Assert.False(Piece("Ball").GetComponent<RollingBall>().GetCanMoveByDir(Vector3.left));
    }
}
