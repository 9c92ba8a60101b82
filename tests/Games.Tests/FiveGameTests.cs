/*
 * Plays the FiveGame scene through a Host made with seed 7. It clicks menu buttons and presses
 * keys, then checks the text dump from host.Show(), the lines in Engine.Lines and, in one test,
 * AI.getBestPos on a hand-built board. Board points are grid indices drawn 50 units apart, with
 * the centre at (0, 0) and the edges at -9 and 9. Play reads the cursor afresh each time, so each
 * move steps from wherever the last one left it.
 */
using System.Linq;
using FiveGame;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FiveGameTests : HostTests
{
    public FiveGameTests() : base("FiveGame", 7) { }

    FiveGameCtrl Ctrl => Object.FindObjectOfType<FiveGameCtrl>();

    /// <summary>
    /// Keeps only dump lines for stones under a Pieces/ path with the given sprite, cut down to
    /// their position text. Length therefore counts the stones of that colour, and a stone at grid
    /// (1, 1) reads " at (50, 50)".
    /// </summary>
    string[] Stones(string sprite) => host.Show().Split('\n').Where(l => l.Contains("Pieces/") && l.Contains("sprite " + sprite)).Select(l => l.Substring(l.IndexOf(" at "))).ToArray();

    void Start(params int[] buttons)
    {
        host.Frames(1);
        // Indices 1 to 3 pick the three menu buttons. The buttons change meaning in the second
        // menu, so Start(1, 1) chooses player first, Start(1, 2) computer first, and Start(2)
        // alone a two-player game.
        foreach (int b in buttons) host.Click(new[] { "", "Canvas/Home/Single", "Canvas/Home/Pvp", "Canvas/Home/Exit" }[b]);
        host.Wait(0.3f);
    }

    /// <summary>Moves the cursor with the arrow keys to grid point (x, y) and places a stone with Space.</summary>
    void Play(int x, int y)
    {
        var c = Ctrl.cursor.localPosition;
        // Divides the cursor position by 50 and rounds to get grid indices, and only one loop of
        // each pair runs. From (50, 50), Play(-3, -3) sends four LeftArrow and four DownArrow
        // before Space.
        for (int i = Mathf.RoundToInt(c.x / 50); i < x; i++) host.Key("RightArrow");
        for (int i = Mathf.RoundToInt(c.x / 50); i > x; i--) host.Key("LeftArrow");
        for (int i = Mathf.RoundToInt(c.y / 50); i < y; i++) host.Key("UpArrow");
        for (int i = Mathf.RoundToInt(c.y / 50); i > y; i--) host.Key("DownArrow");
        host.Key("Space");
    }

    [Fact]
    public void SubmitOnSinglePlayerOpensTheSecondMenuAndBackRestoresIt()
    {
        host.Frames(1);
        host.Button("Submit");
        string show = host.Show();
        Assert.Contains("Canvas/Home/Single/Text: \"玩家先手\"", show);
        Assert.Contains("Canvas/Home/Pvp/Text: \"电脑先手\"", show);
        Assert.Contains("Canvas/Home/Exit/Text: \"返 回\"", show);
        host.Select("Canvas/Home/Exit");
        host.Button("Submit");
        show = host.Show();
        Assert.Contains("Canvas/Home/Single/Text: \"单人模式\"", show);
        Assert.Contains("Canvas/Home/Exit/Text: \"退出游戏\"", show);
    }

    [Fact]
    public void PlayerFirstPlacesBlackAndTheComputerAnswersWhite()
    {
        Start(1, 1);
        Assert.False(Shown("Canvas/Home"));
        host.Key("RightArrow");
        host.Key("UpArrow");
        Assert.Contains("Canvas/Board/Cursor: [sprite cursor] at (50, 50)", host.Show());
        host.Key("Space");
        Assert.Equal(new[] { " at (50, 50)" }, Stones("black"));
        // The computer's white answer comes within the same press, at a point the test does not
        // fix.
        Assert.Single(Stones("white"));
        Assert.Contains("[sound] AudioManager plays move", Engine.Lines);
    }

    [Fact]
    public void TheCursorStaysOnTheBoard()
    {
        Start(2);
        for (int i = 0; i < 12; i++) host.Key("LeftArrow");
        for (int i = 0; i < 12; i++) host.Key("DownArrow");
        Assert.Contains("Canvas/Board/Cursor: [sprite cursor] at (-450, -450)", host.Show());
    }

    [Fact]
    public void TheComputerWinningShowsTheLosePicture()
    {
        Start(1, 1);
        // The player scatters stones along the board's edge; the computer builds its five.
        int[][] far = { new[] { -9, -9 }, new[] { 9, -9 }, new[] { -9, 9 }, new[] { 9, 9 }, new[] { -9, -5 }, new[] { 9, -5 }, new[] { -5, 9 }, new[] { 5, -9 }, new[] { -9, 3 }, new[] { 9, 3 } };
        foreach (var p in far)
        {
            // The game ends once the computer has five, so the loop stops at the result panel
            // instead of moving on a finished board.
            if (Shown("Canvas/Result")) break;
            Play(p[0], p[1]);
        }
        string show = host.Show();
        Assert.Contains("Canvas/Result/WinLose: [sprite lose]", show);
        Assert.DoesNotContain("Canvas/Result/NameBg", show);
        Assert.Contains("[sound] AudioManager plays gameFail", Engine.Lines);
    }

    [Fact]
    public void ComputerFirstOpensAtTheCentre()
    {
        Start(1, 2);
        Assert.Equal(new[] { " at (0, 0)" }, Stones("black"));
        string show = host.Show();
        Assert.Contains("Canvas/Name1: \"电脑\"", show);
        Assert.Contains("Canvas/Name2: \"玩家1\"", show);
    }

    [Fact]
    public void TwoPlayersAlternateAndFiveWhitesMakePlayerTwoTheWinner()
    {
        Start(2);
        for (int i = 0; i < 5; i++)
        {
            // Black's x values run from -8 to 0 in steps of two, so black never gets five. White
            // fills x = 0 to 4 on row -3 and wins with its fifth stone, and the check between the
            // two moves shows no early end.
            Play(i * 2 - 8, 3);
            Assert.False(Shown("Canvas/Result"));
            Play(i, -3);
        }
        Assert.Equal(5, Stones("black").Length);
        string show = host.Show();
        Assert.Contains("Canvas/Result/WinLose: [sprite win]", show);
        Assert.Contains("Canvas/Result/NameBg/Name: \"玩家2\"", show);
        Assert.Contains("[sound] AudioManager plays gameWin", Engine.Lines);
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(0, 1)]
    [InlineData(1, 1)]
    [InlineData(1, -1)]
    public void FiveInARowWinsInEachDirection(int dx, int dy)
    {
        Start(2);
        // Black plays the line out of order; white plays far away.
        foreach (int i in new[] { 0, 1, 3, 4 })
        {
            // Black takes offsets -2, -1, 1 and 2 along (dx, dy), for example (-2, 2), (-1, 1),
            // (1, -1) and (2, -2) for (1, -1). White's top-row stones have gaps, and Play(0, 0)
            // then fills the middle for five.
            Play(i * dx - 2 * dx, i * dy - 2 * dy);
            Play(-9 + i * 2, 9);
        }
        Assert.False(Shown("Canvas/Result"));
        Play(0, 0);
        Assert.Contains("Canvas/Result/NameBg/Name: \"玩家1\"", host.Show());
    }

    [Fact]
    public void FourInARowDoesNotWinAndAnOverlineDoes()
    {
        Start(2);
        foreach (int x in new[] { -3, -2, -1, 1, 2, 3 })
        {
            // Three black stones on each side of the centre do not win. The stone at (0, 0) then
            // makes seven in a row, which still wins.
            Play(x, 0);
            Play(x, 5);
            if (x == 3) break;
        }
        Assert.False(Shown("Canvas/Result"));
        Play(0, 0);
        Assert.Contains("Canvas/Result/NameBg/Name: \"玩家1\"", host.Show());
    }

    [Fact]
    public void TheComputerBuildsItsOpenThreeRatherThanBlockAThreeClosedOnOneSide()
    {
        // d[row][col]: -1 the computer, 1 the player. The computer has an open two on row 9; the
        // player's two on row 3 is closed on the left by a computer stone.
        var d = Enumerable.Range(0, 19).Select(_ => new int[19]).ToArray();
        // X is the row and Y the column, so the asserts accept either end of the computer's pair
        // at row 9, columns 8 and 9.
        d[9][8] = d[9][9] = d[3][2] = -1;
        d[3][3] = d[3][4] = 1;
        var best = AI.getBestPos(d);
        Assert.Equal(9, best.X);
        Assert.Contains(best.Y, new[] { 7, 10 });
    }

    [Fact]
    public void AStoneOnAnOccupiedPointIsIgnored()
    {
        Start(2);
        Play(0, 0);
        // Space on the occupied centre places nothing and leaves white to move, as the next Play
        // shows.
        host.Key("Space");
        Assert.Single(Stones("black"));
        Assert.Empty(Stones("white"));
        Play(1, 0);
        Assert.Single(Stones("white"));
    }

    [Fact]
    public void EscapeAgainstTheComputerTakesBackBothMoves()
    {
        Start(1, 1);
        Play(2, 2);
        Play(-3, -3);
        Assert.Equal(2, Stones("black").Length);
        Assert.Equal(2, Stones("white").Length);
        // Escape against the computer removes the player's last black stone and the white answer
        // to it. The stone left at (100, 100) is grid (2, 2).
        host.Key("Escape");
        Assert.Equal(new[] { " at (100, 100)" }, Stones("black"));
        Assert.Single(Stones("white"));
        Assert.Contains("[sound] AudioManager plays goback", Engine.Lines);
        host.Key("Escape");
        // The third press meets an empty board, and Dispose fails the test if that logs an error.
        host.Key("Escape");
        Assert.Empty(Stones("black"));
        Assert.Empty(Stones("white"));
    }

    [Fact]
    public void PauseContinueRestartAndHome()
    {
        Start(2);
        Play(0, 0);
        // Space while the pause panel is open places no stone. Submit on the selected Continue
        // closes the panel.
        host.Key("Alpha1");
        Assert.True(Shown("Canvas/Pause"));
        Assert.Contains("selected: Canvas/Pause/Continue", host.Show());
        host.Key("Space");
        Assert.Single(Stones("black"));
        host.Button("Submit");
        Assert.False(Shown("Canvas/Pause"));
        Play(1, 0);
        Assert.Single(Stones("white"));

        host.Button("Fire3");
        host.Click("Canvas/Pause/Restart");
        host.Wait(0.3f);
        Assert.Empty(Stones("black"));
        Play(2, 2);
        Assert.Single(Stones("black"));

        host.Key("Menu");
        host.Click("Canvas/Pause/Home");
        Assert.True(Shown("Canvas/Home"));
        Assert.Empty(Stones("black"));
        Assert.Contains("[sound] Music plays menuMusic (loop)", Engine.Lines);
    }

    [Fact]
    public void QuitAsksFirstThenQuitsOrReturns()
    {
        Start(3);
        Assert.True(Shown("Canvas/Quit"));
        // Cancel returns the selection to the first menu button. After Exit reopens the panel,
        // Submit on its selected Confirm quits.
        Assert.Contains("selected: Canvas/Quit/Confirm", host.Show());
        host.Click("Canvas/Quit/Cancel");
        Assert.False(Shown("Canvas/Quit"));
        Assert.Contains("selected: Canvas/Home/Single", host.Show());
        Assert.False(Engine.QuitRequested);
        host.Click("Canvas/Home/Exit");
        host.Button("Submit");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("[quit] the application quit", Engine.Lines);
    }
}
