/*
 * Drives the HeadSoccer menu and match scenes through a Host with seed 8 and no starting scene.
 * Match loads the game scene and sets GameController.gameTime before any frame runs, so the clock
 * starts from the given seconds. Goals come from touching the ball with GoalRight for the player
 * and GoalLeft for the computer. Tests read the dump, Time.timeScale, AudioListener.volume and the
 * saved role.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FootballTests : HostTests
{
    public FootballTests() : base(null, 8) { }

    string[] Heads() => Engine.Find("Content", false).transform.Cast<Transform>().Select(t => t.name).ToArray();

    void Match(int seconds = 90)
    {
        host.Load("HeadSoccer_Game");
        UnityEngine.Object.FindObjectOfType<GameController>().gameTime = seconds;
        host.Frames(2);
    }

    [Fact]
    public void TheCarouselTurnsWithWrapAroundAndEnlargesTheSelectedHead()
    {
        host.Load("HeadSoccer_Menu");
        host.Frames(2);
        // Four heads are shown, with two neighbours on each side of the selected head 1. The
        // selected head is drawn at scale 1 to 1.1 and the others at 0.55.
        Assert.Equal(new[] { "3", "4", "1", "2", "3" }, Heads());
        Assert.InRange(Engine.Find("Content/1", false).transform.localScale.x, 1, 1.1f);
        Assert.Equal(Vector3.one * 0.55f, Engine.Find("Content/2", false).transform.localScale);
        host.Click("Canvas/Right");
        host.Wait(0.5f);
        // Right goes from 1 to 4, and two Lefts from 4 reach 2, each after the turn finishes.
        Assert.Equal(4, FootballMenuUIManager.Instance.currentSelect);
        Assert.InRange(Engine.Find("Content/4", false).transform.localScale.x, 1, 1.1f);
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        Assert.Equal(2, FootballMenuUIManager.Instance.currentSelect);
        Assert.Contains("Content/2: [sprite Players/Player-Head-02-", Show());
    }

    [Fact]
    public void StartSavesTheHeadAndLoadsTheMatchAgainstARandomComputerHead()
    {
        host.Load("HeadSoccer_Menu");
        host.Frames(2);
        host.Click("Canvas/Left");
        host.Wait(0.5f);
        host.Button("Submit");
        Assert.Equal("HeadSoccer_Game", Engine.ActiveScene);
        Assert.Equal(2, PlayerPrefsManager.FootballPrefs.LoadCurrentRole());
        // The computer's head is a random index from 0 to 3.
        Assert.InRange(CpuController.selectedCpuAvatar, 0, 3);
    }

    [Fact]
    public void TheCountdownRunsThenTheClockCountsDown()
    {
        Match();
        Assert.Contains("Canvas/Counter: [sprite number3]", Show());
        Assert.Contains("Canvas/MatchUI/Game/Time: \"90\"", Show());
        host.Wait(1.1f);
        Assert.Contains("Canvas/Counter: [sprite number2]", Show());
        host.Wait(2);
        Assert.Null(Engine.Find("Canvas/Counter", false));
        Assert.Contains("Canvas/MatchUI/Game/Time: \"90\"", Show());
        // The counter shows 3, then 2, and is gone after about three seconds. The clock holds at
        // 90 until then and reads 88 about two seconds later.
        host.Wait(2.1f);
        Assert.Contains("Canvas/MatchUI/Game/Time: \"88\"", Show());
    }

    [Fact]
    public void POrEscapePausesAndResumeRestartAndMenuLeaveIt()
    {
        Match();
        host.Key("P");
        Assert.True(Shown("Canvas/MatchUI/Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        host.Click("Canvas/MatchUI/Pause/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Canvas/MatchUI/Game"));
        host.Key("Escape");
        Assert.True(Shown("Canvas/MatchUI/Pause"));
        host.Click("Canvas/MatchUI/Pause/Restart");
        host.Frames(2);
        // Pausing set time scale and volume to 0. After Restart from the pause panel, both are
        // back at 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("HeadSoccer_Game", Engine.ActiveScene);
        host.Key("P");
        host.Click("Canvas/MatchUI/Pause/Menu");
        host.Frames(2);
        Assert.Equal("HeadSoccer_Menu", Engine.ActiveScene);
    }

    [Theory]
    [InlineData(3, 1, "win", "3:1")]
    [InlineData(2, 2, "draw", "2:2")]
    [InlineData(0, 1, "lose", "0:1")]
    public void TimeUpEndsTheMatchWithThePicturesAndTheScore(int player, int cpu, string state, string score)
    {
        PlayerPrefsManager.FootballPrefs.SaveCurrentRole(3);
        CpuController.selectedCpuAvatar = 1;
        Match(2);
        for (int i = 0; i < player; i++) host.Touch("Ball", "GoalRight");
        for (int i = 0; i < cpu; i++) host.Touch("Ball", "GoalLeft");
        // 5.2 s covers the three-second countdown and the two-second match. Saved role 3 shows
        // head 03 for the player, and avatar 1 shows head 02 for the computer. Only a win lights
        // SuccessLight, and P no longer pauses once the match is over.
        host.Wait(5.2f);
        string show = Show();
        Assert.Contains("Canvas/MatchUI/GameOver/State: [sprite " + state + "Sprite]", show);
        Assert.Contains("Canvas/MatchUI/GameOver/Score: \"" + score + "\"", show);
        if (state == "win") Assert.Contains("Canvas/MatchUI/GameOver/Player/PlayerHead: [sprite Players/Player-Head-03-c]", show);
        if (state == "lose") Assert.Contains("Canvas/MatchUI/GameOver/Cpu/CpuHead: [sprite Players/Player-Head-02-c]", show);
        Assert.Equal(state == "win", Shown("Canvas/MatchUI/GameOver/SuccessLight"));
        host.Key("P");
        Assert.False(Shown("Canvas/MatchUI/Pause"));
    }
}
