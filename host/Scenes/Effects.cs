/*
 * Builds a test scene with one object for each effect component and sets that component's public
 * fields to new objects, colliders and prefabs. Objects made with Go or Add sit at the origin
 * unless a position is set, and Prefab wraps each builder lambda. The camera is made first, and
 * apart from it the effect objects share nothing.
 */
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>Effects: one object for each effect script, with what it needs.</summary>
    static void EffectsScene()
    {
        Camera();

        // The Slasher's BoxCollider goes on its own object, while the Animation goes on the
        // separate Character object it animates. The effect is a ParticleSystem prefab with a
        // duration of 1.5, passed in as its transform.
        var slasher = Go("Slasher").AddComponent<FT_Slasher.Button>();
        slasher.gameObject.AddComponent<BoxCollider>();
        slasher.objectToAnimate = Go("Character").transform;
        slasher.objectToAnimate.gameObject.AddComponent<Animation>();
        slasher.effectToPlay = Prefab(() => { var ps = Add<ParticleSystem>("SlashEffect"); ps.duration = 1.5f; return ps.gameObject; }).transform;

        // MeshDeadTime and MeshKeep differ only in deadtime, 2 against 0, so both values are
        // present in the scene.
        Add<FTME02_DeadTime>("MeshDeadTime").deadtime = 2;
        Add<FTME02_DeadTime>("MeshKeep").deadtime = 0;
        Add<FTSL_DeadTime>("SlashDeadTime").deadTime = 3;

        // The source point is raised to (0, 5, 0), while the hit point is left at the origin.
        var line = Add<FTME02_LineRender>("Line");
        line.lineSourcePoint = Go("Source").transform;
        line.lineSourcePoint.position = new Vector3(0, 5, 0);
        line.lineHitPoint = Add<FTME02_LineHitPoint>("HitPoint").transform;
        line.lightObject = Add<Light>("LineLight");

        var fade = Add<FTME02_MeshFadeOut>("MeshFade");
        // Go with a parent calls SetParent with worldPositionStays false, so the mesh sits at the
        // fade object's local origin. The mesh, not the fade object, carries the Animator.
        fade.meshObject = Go("Mesh", fade.transform).transform;
        fade.meshObject.gameObject.AddComponent<Animator>();
        fade.fadeOutSwitch = true;
        Add<FTME02_MeshRotate>("MeshRotate").rotateSpeed = 1;

        // The camera rig is a plain object with an Animator and is handed to StopCam as a
        // GameObject. StopCam and VisibleBG each get their own BoxCollider.
        var cameraRig = Go("CameraRig");
        cameraRig.AddComponent<Animator>();
        var stopCam = Add<FTSL_StopCam>("StopCam");
        stopCam.gameObject.AddComponent<BoxCollider>();
        stopCam.camObject = cameraRig;
        var visible = Add<FTSL_VisibleBG>("VisibleBG");
        visible.gameObject.AddComponent<BoxCollider>();
        visible.BG = Go("Background");
        visible.BG.AddComponent<SpriteRenderer>().sprite = Sprite("background");

        var looped = Add<CFX3_AutoStopLoopedEffect>("LoopedEffect");
        looped.GetComponent<ParticleSystem>().loop = true;
        // The translate component goes on the looped effect's own object.
        looped.gameObject.AddComponent<CFX3_Demo_Translate>().speed = 2;

        Add<Light>("Light").gameObject.AddComponent<lightScript>();
        Add<Light>("LightLong").gameObject.AddComponent<lightScriptLong>();

        var loop = Add<loopScript>("Loop");
        // This particle prefab keeps the default duration, unlike the slash effect above.
        loop.chosenEffect = Prefab(() => { var ps = Add<ParticleSystem>("LoopEffect"); return ps.gameObject; });
        loop.loopTimeLimit = 2;

        var kunai = Add<KunaiRotation>("Kunai");
        // Only the z axis turns, at 360.
        kunai.xSpeed = 0; kunai.ySpeed = 0; kunai.zSpeed = 360;

        var follow = Add<SmoothFollow2D>("Follower");
        follow.target = Go("FollowTarget").transform;
        // The target starts at (3, 2, 0), apart from the follower at the origin.
        follow.target.position = new Vector3(3, 2, 0);

        var jumper = Go("Jumper");
        jumper.transform.position = new Vector3(0, 0, 0);
        // The shadow is a child of Jumper, flattened to 0.15 by 0.1 in local scale.
        var shadow = Go("Shadow", jumper.transform).AddComponent<Shadow>();
        shadow.transform.localScale = new Vector3(0.15f, 0.1f, 1);
    }
}
