/*
 * Drives the FlappyBird menu and game scenes through a Host with seed 3 and no starting scene, so
 * each test loads its own. Progress is read back from the PlayerPrefs keys FlappyBird_UnlockBird,
 * FlappyBird_CurrentBird and FlappyBird_BestScore, with -1 meaning unset. Points come from
 * touching the bird with a column clone, and death from touching ColumnTop. After a death, the
 * unlock, high-board and game-over panels are checked in that order.
 */
using System.Linq;
using FlappyBird;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FlappyBirdTests : HostTests
{
    public FlappyBirdTests() : base(null, 3) { }

    int Pref(string key) => PlayerPrefs.GetInt(key, -1);

    void StartGame()
    {
        host.Load("FlappyBird_MainMenu");
        host.Frames(1);
        host.Button("Submit");
    }

    void Score(int points)
    {
        for (int i = 0; i < points; i++) host.Touch("Bird", "Column(Clone)");
    }

    void Die()
    {
        host.Touch("Bird", "ColumnTop");
        // Tests check the panels that follow a death only after this wait of just over a second.
        host.Wait(1.05f);
    }

    [Fact]
    public void TheMenuShowsFiveBirdsAndTheArrowsTurnTheCarouselWithWrapAround()
    {
        host.Load("FlappyBird_MainMenu");
        host.Frames(1);
        var names = Object.FindObjectOfType<FlappyBird.MenuUIManager>().contentTp.transform.Cast<Transform>().Select(t => t.name).ToArray();
        // The carousel keeps two neighbours on each side of the selected bird 1. Its left
        // neighbours are 7 and 6, so the selection wraps from the first bird to the last.
        Assert.Equal(new[] { "6", "7", "1", "2", "3" }, names);
        Assert.Contains("Content/1: [sprite bird] at (0, -0.73)", Show());
        Assert.DoesNotContain("Content/1/Lock", Show());
        Assert.Contains("Content/2/Lock", Show());

        host.Click("Canvas/Right");
        host.Wait(0.5f);
        Assert.Equal(7, Object.FindObjectOfType<FlappyBird.MenuUIManager>().currentSelectBird);
        Assert.Contains("Content/7: [sprite bird] at (-4.5, -0.73)", Show());
        host.Click("Canvas/Left");
        // Right went from 1 to 7, so Left steps upward. The second Left comes with no wait while
        // the carousel is still turning, and the selection ends at 1, so that click is dropped.
        host.Click("Canvas/Left");
        Assert.Equal(1, Object.FindObjectOfType<FlappyBird.MenuUIManager>().currentSelectBird);
    }

    [Fact]
    public void ALockedBirdGreysStartAndShowsTheScoreNeeded()
    {
        host.Load("FlappyBird_MainMenu");
        host.Frames(1);
        Assert.Contains("Canvas/Start: [sprite start, material Materials/normal]", Show());
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        string show = Show();
        Assert.Contains("Canvas/Start: [sprite start, material Materials/gray, not interactable]", show);
        Assert.Contains("Canvas/UnlockTip/Text: \"达到10分解锁\"", show);
        // With bird 2 still locked, Start is grey and not interactable, and clicking it leaves the
        // menu scene loaded.
        host.Click("Canvas/Start");
        host.Frames(2);
        Assert.Equal("FlappyBird_MainMenu", Engine.ActiveScene);
    }

    [Fact]
    public void StartSavesTheBirdAndLoadsTheGameWhereSubmitFlaps()
    {
        // Saving 2 here makes bird 2 playable, so Start loads the game with it.
        PlayerPrefs.SetInt("FlappyBird_UnlockBird", 2);
        host.Load("FlappyBird_MainMenu");
        host.Frames(1);
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        host.Click("Canvas/Start");
        host.Frames(2);
        Assert.Equal("FlappyBird_Game", Engine.ActiveScene);
        Assert.Equal(2, Pref("FlappyBird_CurrentBird"));
        var bird = host.Find("Bird").GetComponent<Animator>();
        Assert.Equal("bird2", bird.runtimeAnimatorController.name);
        host.Button("Submit");
        host.Wait(0.05f);
        Assert.Contains("Flap", bird.triggers);
        Assert.Contains("[sound] AudioManager plays jump", Engine.Lines);
        // Submit and then the key named "10" each fire one Flap trigger, two in all.
        host.Key("10");
        host.Wait(0.05f);
        Assert.Equal(2, bird.triggers.Count(t => t == "Flap"));
    }

    [Fact]
    public void ColumnsComeFromThePoolAtTheSpawnRateWithRandomHeights()
    {
        StartGame();
        var columns = Object.FindObjectsOfType<ColumnScript>();
        Assert.Equal(5, columns.Length);
        host.Place("Bird", new Vector3(30, 0, 0));
        // Columns are compared against the bird's placed x of 30. After 6.1 s, two of the five
        // pooled columns lie beyond it, each at a height from -1 to 3.5, and their heights differ.
        host.Wait(6.1f);
        var placed = columns.Where(c => c.transform.position.x > 30).ToArray();
        Assert.Equal(2, placed.Length);
        Assert.All(placed, c => Assert.InRange(c.transform.position.y, -1f, 3.5f));
        Assert.NotEqual(placed[0].transform.position.y, placed[1].transform.position.y);
        Die();
        host.Wait(6);
        // Six seconds after death the count is still two, so no more columns are placed once the
        // bird dies.
        Assert.Equal(2, columns.Count(c => c.transform.position.x > 30));
    }

    [Fact]
    public void APointUpdatesTheScoreSavesANewBestAndCelebrates()
    {
        StartGame();
        Score(1);
        string show = Show();
        Assert.Contains("Canvas/Game/Score: \"1\"", show);
        Assert.Contains("Canvas/Game/Best: \"1\"", show);
        Assert.Equal(1, Pref("FlappyBird_BestScore"));
        Assert.Contains("[sound] AudioManager plays celebration", Engine.Lines);
        host.Wait(1.05f);
        // The scene's effects play for two seconds, so none of the twenty is reused yet.
        var played = Object.FindObjectOfType<EffectManager>().effectDic;
        // The first point sets both score and best, and starts twenty effects whose keys all begin
        // with Success.
        Assert.Equal(20, played.Values.Sum(l => l.Count(e => e.activeSelf)));
        Assert.All(played.Keys, k => Assert.StartsWith("Success", k));
    }

    [Fact]
    public void TheBestScoreIsSavedOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("FlappyBird_BestScore", 3);
        StartGame();
        Score(2);
        Assert.Equal(3, Pref("FlappyBird_BestScore"));
        Assert.Contains("Canvas/Game/Best: \"3\"", Show());
        // Two points stay below the saved best of 3 and are not saved. Two more reach 4, which is
        // saved.
        Score(2);
        Assert.Equal(4, Pref("FlappyBird_BestScore"));
        Assert.Contains("Canvas/Game/Best: \"4\"", Show());
    }

    [Fact]
    public void DeathReachingTheThresholdUnlocksTheNextBirdThenTheHighBoardAndGameOver()
    {
        StartGame();
        Score(10);
        host.Touch("Bird", "top");
        Assert.False(Object.FindObjectOfType<BirdScript>().isDead);
        Die();
        Assert.True(Shown("Canvas/UnlockBird"));
        Assert.Contains("Canvas/UnlockBird/Content: \"恭喜解锁橙色小鸟\"", Show());
        Assert.Contains("Canvas/UnlockBird/Step: \"达到10分\"", Show());
        Assert.Equal(2, Pref("FlappyBird_UnlockBird"));
        host.Click("Canvas/UnlockBird/Continue");
        Assert.False(Shown("Canvas/UnlockBird"));
        Assert.Contains("Canvas/HighBoard/Step: \"得分：10\"", Show());
        // The high-board message is picked by score, here index 10 of
        // GameManager.highBoardIntroduce.
        Assert.Contains("Canvas/HighBoard/Content: \"" + GameManager.highBoardIntroduce[10] + "\"", Show());
        host.Click("Canvas/HighBoard/Continue");
        Assert.True(Shown("Canvas/GameOver"));
        host.Click("Canvas/GameOver/Restart");
        host.Frames(1);
        Assert.Contains("Canvas/Game/Score: \"0\"", Show());
        Assert.Contains("Canvas/Game/Best: \"10\"", Show());
        // Restart begins with score 0 and keeps best 10. Back in the menu, bird 2 is no longer
        // grey.
        host.Find("GameCtrl").GetComponent<GameControlScript>().BackToMainMenu();
        host.Frames(2);
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        Assert.Contains("Canvas/Start: [sprite start, material Materials/normal]", Show());
    }

    [Fact]
    public void EachCheckUnlocksOneBirdAndAScoreBelowTheThresholdUnlocksNone()
    {
        StartGame();
        Score(25);
        Die();
        Assert.Equal(2, Pref("FlappyBird_UnlockBird"));
        host.Click("Canvas/UnlockBird/Continue");
        // Each Continue on the unlock panel runs one more check. Twenty-five points unlocked bird
        // 2 at death and bird 3 on the first Continue; the second Continue found nothing more and
        // showed the high board.
        Assert.Equal(3, Pref("FlappyBird_UnlockBird"));
        Assert.Contains("Canvas/UnlockBird/Content: \"恭喜解锁黄色小鸟\"", Show());
        host.Click("Canvas/UnlockBird/Continue");
        Assert.Equal(3, Pref("FlappyBird_UnlockBird"));
        Assert.True(Shown("Canvas/HighBoard"));

        host.Load("FlappyBird_Game");
        host.Frames(1);
        // In a fresh game, 34 points unlock no further bird, so the high board comes straight
        // after death.
        Score(34);
        Die();
        Assert.False(Shown("Canvas/UnlockBird"));
        Assert.True(Shown("Canvas/HighBoard"));
    }

    [Fact]
    public void TheHighBoardMessageStopsAtTheLastEntry()
    {
        PlayerPrefs.SetInt("FlappyBird_UnlockBird", 7);
        StartGame();
        // The unlock level is set to 7 and the score to 200 directly. The high-board message is
        // then the entry at index 141, the last one.
        GameControlScript.current.score = 200;
        Die();
        Assert.Contains("Canvas/HighBoard/Content: \"" + GameManager.highBoardIntroduce[141] + "\"", Show());
    }

    [Fact]
    public void EscapeOpensTheExitBoxOrQuitsWithoutIt()
    {
        host.Load("FlappyBird_MainMenu");
        host.Frames(1);
        host.Key("Escape");
        Assert.True(Shown("Canvas/ExitBox"));
        host.Click("Canvas/ExitBox/Cancel");
        Assert.False(Shown("Canvas/ExitBox"));
        Assert.False(Engine.QuitRequested);
        // With useExitBox turned off, Fire2 quits at once instead of opening the box.
        Object.FindObjectOfType<ExitCheckerManager>().useExitBox = false;
        host.Button("Fire2");
        Assert.True(Engine.QuitRequested);
    }
}
