/*
 * Loads the Effects scene and checks small effect scripts frame by frame and over game time. They
 * cover a clicked attack that spawns a self-destroying effect, timed removal, a line aimed at a
 * ray hit, mesh fading and spin-up, camera and background toggles, a looped particle effect with
 * its mover, fading lights, a respawning loop, rotation speeds, a follower and a shadow. The tests
 * read a null result from Find as the object having been removed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EffectsTests : HostTests
{
    public EffectsTests() : base("Effects", 3) { }

    GameObject Find(string name) => Engine.Find(name, false);

    [Fact]
    public void AClickPlaysAttackThenIdleAndSpawnsAnEffectThatDestroysItself()
    {
        host.Frames(1);
        host.Click("Slasher");
        // One click queues the attack animation, then idle.
        Assert.Equal(new[] { "attack", "idle" }, Find("Character").GetComponent<Animation>().played);
        Assert.Null(Find("SlashEffect(Clone)"));
        // The effect is not spawned at once, only by 0.45 s. It then lasts until between 1.85 s
        // and 2.05 s after the click.
        host.Wait(0.45f);
        var effect = Find("SlashEffect(Clone)");
        Assert.NotNull(effect.GetComponent<EffectSelfDestruct>());
        Assert.Equal(new Vector3(-1.5f, 1.2f, -10), effect.transform.position);
        host.Wait(1.4f);
        Assert.NotNull(Find("SlashEffect(Clone)"));
        host.Wait(0.2f);
        Assert.Null(Find("SlashEffect(Clone)"));
    }

    [Fact]
    public void DeadTimeObjectsGoAfterTheirTimeButNotAtZero()
    {
        host.Wait(1.9f);
        // MeshDeadTime goes between 1.9 s and 2.1 s, and SlashDeadTime by 3.1 s. MeshKeep, which
        // the test name ties to a zero time, stays.
        Assert.NotNull(Find("MeshDeadTime"));
        host.Wait(0.2f);
        Assert.Null(Find("MeshDeadTime"));
        Assert.NotNull(Find("SlashDeadTime"));
        host.Wait(1);
        Assert.Null(Find("SlashDeadTime"));
        Assert.NotNull(Find("MeshKeep"));
    }

    [Fact]
    public void TheLineRunsFromItsSourceToTheRayHitWithTheLightThere()
    {
        host.Hit(new Vector3(4, 0, 2));
        host.Frames(2);
        var line = Find("Line").GetComponent<LineRenderer>();
        // The line starts at (0, 5, 0), ends at the ray hit, and puts the light there.
        Assert.Equal(new Vector3(0, 5, 0), line.GetPosition(0));
        Assert.Equal(new Vector3(4, 0, 2), line.GetPosition(1));
        Assert.Equal(new Vector3(4, 0, 2), Find("LineLight").transform.position);
        host.Hit(null);
        host.Frames(2);
        // With no hit, HitPoint keeps the last hit position. A new hit moves it again.
        Assert.Equal(new Vector3(4, 0, 2), Find("HitPoint").transform.position);
        host.Hit(new Vector3(-1, 1, 0));
        host.Frames(2);
        Assert.Equal(new Vector3(-1, 1, 0), Find("HitPoint").transform.position);
    }

    [Fact]
    public void TheMeshFadesOutWhileItsSwitchIsOn()
    {
        host.Frames(2);
        // After two frames the mesh animator runs at speed 1 with the FadeOut trigger set.
        Assert.Contains("Mesh (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) Animator[speed 1, triggers FadeOut]", host.Tree("MeshFade"));
    }

    [Fact]
    public void TheMeshRotationSpeedsUpEachFrame()
    {
        host.Frames(1);
        var mesh = Find("MeshRotate").transform;
        float before = mesh.localEulerAngles.y;
        host.Frames(1);
        // DeltaAngle handles wrapping past 360 degrees. Each frame's turn must be one degree
        // larger than the one before.
        float first = Mathf.DeltaAngle(before, mesh.localEulerAngles.y);
        before = mesh.localEulerAngles.y;
        host.Frames(1);
        float second = Mathf.DeltaAngle(before, mesh.localEulerAngles.y);
        Assert.Equal(first + 1, second, 2);
    }

    [Fact]
    public void AClickTogglesTheCameraAnimationAndTheBackground()
    {
        host.Frames(1);
        var camera = Find("CameraRig").GetComponent<Animator>();
        host.Click("StopCam");
        // Each StopCam click toggles the camera animator between speed 0 and speed 1. Each
        // VisibleBG click removes or restores the background.
        Assert.Equal(0, camera.speed);
        host.Click("StopCam");
        Assert.Equal(1, camera.speed);
        host.Click("VisibleBG");
        Assert.Null(Find("Background"));
        host.Click("VisibleBG");
        Assert.NotNull(Find("Background"));
    }

    [Fact]
    public void TheLoopedEffectStopsAfterItsDurationAndHaltsTheDemoMover()
    {
        host.Frames(1);
        var effect = Find("LoopedEffect");
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        host.Wait(1);
        // While it plays, the effect moves past z = 1.5 within a second.
        Assert.True(effect.transform.position.z > 1.5f);
        host.Wait(1.6f);
        // By 2.6 s the particles have stopped and the mover is disabled, so z no longer changes.
        Assert.False(effect.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(effect.GetComponent<CFX3_Demo_Translate>().enabled);
        float z = effect.transform.position.z;
        host.Wait(0.5f);
        Assert.Equal(z, effect.transform.position.z);
    }

    [Fact]
    public void TheLightsFadeToNothingAndRemoveThemselves()
    {
        host.Frames(2);
        // After two frames the light's intensity reads 6.59, and LightLong is already between 0.1
        // and 5.
        Assert.Contains("Light[intensity 6.59] lightScript", host.Tree("Light"));
        Assert.InRange(Find("LightLong").GetComponent<Light>().intensity, 0.1f, 5);
        // About 0.57 s and 1.6 s, whatever the frame rate.
        host.Wait(0.5f);
        Assert.NotNull(Find("Light"));
        host.Wait(0.1f);
        Assert.Null(Find("Light"));
        host.Wait(0.9f);
        Assert.NotNull(Find("LightLong"));
        host.Wait(0.2f);
        Assert.Null(Find("LightLong"));
    }

    [Fact]
    public void TheLoopSpawnsItsEffectAndReplacesItAfterItsTime()
    {
        host.Frames(1);
        var first = Find("LoopEffect(Clone)");
        Assert.NotNull(first);
        host.Wait(2.05f);
        // Unity's bool conversion is false for a destroyed object, so the first clone is gone by
        // 2.05 s and exactly one new clone exists.
        Assert.False(first);
        Assert.Single(Engine.AllObjects().Where(g => g.name == "LoopEffect(Clone)"));
    }

    [Fact]
    public void TheKunaiTurnsAtItsSpeeds()
    {
        host.Frames(1);
        Assert.StartsWith("Kunai (0, 0, 0) rot (0, 0, 6) ", host.Tree("Kunai"));
        host.Wait(0.25f);
        // The kunai turns 90 degrees in 0.25 s, that is 360 degrees per second, after being at 6
        // degrees after one frame.
        Assert.StartsWith("Kunai (0, 0, 0) rot (0, 0, 96) ", host.Tree("Kunai"));
    }

    [Fact]
    public void TheFollowerMovesTowardItsTargetAStepAFrame()
    {
        host.Frames(1);
        var follower = Find("Follower").transform;
        var start = follower.position;
        host.Frames(10);
        // Ten frames move the follower one unit, so 0.1 per frame. Within 3 s it reaches (3, 2,
        // -9) and stays there.
        Assert.Equal(1, Vector3.Distance(start, follower.position), 2);
        host.Wait(3);
        Assert.Equal(new Vector3(3, 2, -9), follower.position);
    }

    [Fact]
    public void TheShadowKeepsItsHeightAndNarrowsAsItsParentRises()
    {
        host.Frames(1);
        var jumper = Find("Jumper").transform;
        var shadow = Find("Jumper/Shadow").transform;
        host.Frames(1);
        // At rest the shadow's x scale is 0.15 - 0.03 * 0.2 = 0.144.
        Assert.Equal(0.15f - 0.03f * 0.2f, shadow.localScale.x, 3);
        jumper.position = new Vector3(0, 0.8f, 0);
        host.Frames(1);
        Assert.Equal(0, shadow.position.y, 3);
        // Raising the parent to 0.8 leaves the shadow at world height 0 and narrows it to 0.12.
        Assert.Equal(0.12f, shadow.localScale.x, 3);
    }
}
