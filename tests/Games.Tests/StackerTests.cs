/*
 * Drives the stacking game through a test host: each test saves a level number, loads the
 * "Stacker" scene, then presses keys, clicks buttons, moves pieces and advances time. Results are
 * read back from the scene objects, the game controller singleton, the saved level number and the
 * logged sound lines. Play must run first in every test, because the scene is loaded only there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StackerTests : HostTests
{
    public StackerTests() : base(null, 6) { }

    Stacker Piece(string name) => Engine.Find("Stackers/" + name, false).GetComponent<Stacker>();

    void Play(int level)
    {
        // The level is saved before the scene loads, so the scene starts on that level; two frames
        // then let it set itself up.
        PlayerPrefsManager.StackerPrefs.SaveCurrentLevel(level);
        host.Load("Stacker");
        host.Frames(2);
    }

    /// <summary>Drops the held piece; it comes to rest where the engine's physics puts it.</summary>
    void Drop(string name, float x, float y)
    {
        host.Button("Submit");
        // The piece is set to a fixed spot right after release, so each test chooses where it
        // comes to rest.
        host.Place("Stackers/" + name, new Vector3(x, y, 0));
    }

    [Fact]
    public void ALevelLaysItsFixedPiecesAndHandsEachPieceInTurnToMoveAndDrop()
    {
        Play(1);
        Assert.Contains("Canvas/Hud/LevelName: \"第一关\"", host.Show());
        Assert.Equal(new Vector3(0, -3, 0), Piece("Fixed1").transform.position);
        Assert.True(Piece("Fixed1").isFixedStack);
        Assert.Equal(StackerGameCtrl.Instance.holdingStacker, Piece("Stacker1"));
        // Each press moves the held piece 0.25 left, so two presses take it from x 0 to -0.5.
        host.Key("LeftArrow");
        host.Key("LeftArrow");
        Assert.Equal(new Vector3(-0.5f, 6, 0), Piece("Stacker1").transform.position);
        Drop("Stacker1", -0.5f, -2.25f);
        Assert.Null(StackerGameCtrl.Instance.holdingStacker);
        Assert.False(Piece("Stacker1").rigidbody2D.isKinematic);
        Assert.Contains("[sound] StackerAudioCtrl plays place", Engine.Lines);
        // Waiting just over a second after a drop is enough for the next piece to be handed over
        // at the spawn point.
        host.Wait(1.1f);
        Assert.Equal(Piece("Stacker2"), StackerGameCtrl.Instance.holdingStacker);
        Assert.Equal(new Vector3(0, 6, 0), Piece("Stacker2").transform.position);
    }

    [Fact]
    public void APieceTakesItsScaleAndMassFromItsSizeAndLosesItsFaceWhenLongOrSmall()
    {
        Play(2);
        var triangle = Piece("Stacker1");
        Assert.IsType<Triangle>(triangle);
        Assert.Equal(new Vector3(1, 1, 0), triangle.transform.localScale);
        // Mass is five times the area, using integer arithmetic: 100 * 100 / 2 = 5000, times 5
        // gives 25000.
        Assert.Equal(100 * 100 / 2 * 5, triangle.rigidbody2D.mass);
        Assert.Equal("TriangleFace_open", triangle.stackerRenderer.sprite.name);
        Drop("Stacker1", 0, -1);
        host.Wait(1.1f);
        var plank = Piece("Stacker2");
        // 250 * 40 = 10000, times 5 gives 50000; this long plank shows no face.
        Assert.Equal(250 * 40 * 5, plank.rigidbody2D.mass);
        Assert.Equal("SquareFace_none", plank.stackerRenderer.sprite.name);
        Drop("Stacker2", 0, 0);
        host.Wait(1.1f);
        var ball = Piece("Stacker3");
        // 3 * 2500 = 7500, and 7500 / 4 = 1875 in integer division, times 5 gives 9375.
        Assert.Equal(3 * 50 * 50 / 4 * 5, ball.rigidbody2D.mass);
        Assert.Equal("CircleFace_open", ball.stackerRenderer.sprite.name);
        Drop("Stacker3", 0, 1);
        host.Wait(1.1f);
        Assert.Equal("CircleFace_none", Piece("Stacker4").stackerRenderer.sprite.name);
    }

    [Fact]
    public void FacesBlinkAtRestAndShowTheMovingFaceWhileFalling()
    {
        Play(2);
        var triangle = Piece("Stacker1");
        host.Wait(2.1f);
        // After 2.1 seconds a blink may be under way, so either the open or the closed face is
        // allowed.
        Assert.Contains(triangle.stackerRenderer.sprite.name, new[] { "TriangleFace_open", "TriangleFace_closed" });
        triangle.rigidbody2D.velocity = Vector2.down * 3;
        // The moving face must hold on every one of the 150 frames, not just once.
        for (int i = 0; i < 150; i++)
        {
            host.Frames(1);
            Assert.Equal("TriangleFace_moving", triangle.stackerRenderer.sprite.name);
        }
        triangle.rigidbody2D.velocity = Vector2.zero;
        host.Frames(2);
        Assert.Equal("TriangleFace_open", triangle.stackerRenderer.sprite.name);
    }

    [Fact]
    public void TheLevelDataIsReadFromTheJsonResource()
    {
        Play(1);
        var data = StackerGameCtrl.Instance.stackerData;
        Assert.True(data.GetLevelCount() >= 3);
        Assert.Equal(new Vector2(0, 6), data.GetLevelSpawnPosByIndex(2));
        Assert.Equal("Triangle;Square;Circle;Circle", data.GetLevelStackerByIndex(2));
        Assert.Equal("-2,-3;2,-3", data.GetLevelFixedStackerPosByIndex(2));
        Assert.Equal("第三关", data.GetLevelNameByIndex(3));
    }

    [Fact]
    public void AllPiecesStayingInPassTheLevelAndUnlockTheNext()
    {
        Play(1);
        Drop("Stacker1", 0, -2.25f);
        host.Wait(1.1f);
        Drop("Stacker2", 0, -1.75f);
        host.Wait(1.1f);
        Drop("Stacker3", 0, -1.2f);
        // One second after the last drop the tick loop is playing, but the level is not yet won.
        host.Wait(1);
        Assert.Contains("[sound] StackerAudioCtrl plays tick (loop)", Engine.Lines);
        Assert.False(Shown("Canvas/Win"));
        // The win appears only after a further 2.2 seconds with all pieces still in, and the saved
        // level then moves on to 2.
        host.Wait(2.2f);
        Assert.True(Shown("Canvas/Win"));
        Assert.Contains("[sound] StackerAudioCtrl plays gameWin", Engine.Lines);
        Assert.Equal(2, PlayerPrefsManager.StackerPrefs.LoadCurrentLevel());
        host.Click("Canvas/Win/Next");
        host.Frames(2);
        Assert.Contains("Canvas/Hud/LevelName: \"第二关\"", host.Show());
    }

    [Fact]
    public void APieceFallingOutFailsTheLevelButTheHeldPieceDoesNot()
    {
        Play(1);
        // The piece being held is far out at x -20, yet the level does not fail.
        host.Place("Stackers/Stacker1", new Vector3(-20, 6, 0));
        host.Frames(2);
        Assert.False(Shown("Canvas/Fail"));
        host.Place("Stackers/Stacker1", new Vector3(0, 6, 0));
        Drop("Stacker1", 0, -2.25f);
        host.Wait(1.1f);
        // A dropped piece at y -9 fails the level within two frames, and the saved level stays at
        // 1.
        Drop("Stacker2", 3, -9);
        host.Frames(2);
        Assert.True(Shown("Canvas/Fail"));
        Assert.Contains("[sound] StackerAudioCtrl plays gameFail", Engine.Lines);
        Assert.Equal(1, PlayerPrefsManager.StackerPrefs.LoadCurrentLevel());
        host.Wait(2);
        // No further piece is spawned after a failure.
        Assert.Null(Engine.Find("Stackers/Stacker3", false));
        host.Click("Canvas/Fail/Restart");
        host.Frames(2);
        Assert.False(Shown("Canvas/Fail"));
        host.Key("LeftArrow");
        // After a restart the held piece is back at x 0, so one press puts it at -0.25.
        Assert.Equal(new Vector3(-0.25f, 6, 0), Piece("Stacker1").transform.position);
    }
}
