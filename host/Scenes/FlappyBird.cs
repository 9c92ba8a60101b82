/*
 * Builds the two FlappyBird scenes. The menu lays out five bird items under a Content object whose
 * TweenPos is left disabled, then adds the arrow, Start and exit buttons on a canvas. The game
 * scene has a camera that follows the bird. The scroller, the ceiling and the column spawner are
 * children of that camera. A GameControlScript is linked to the spawner, the camera and the HUD
 * texts. The HUD and the three panels are registered as GroupUIManager groups on the controller's
 * object, next to an EffectManager and an AudioManager. BirdAnims supplies the seven animator
 * controllers to both scenes.
 */
using System.Linq;
using FlappyBird;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// Range(1, 7) yields 1 to 7, giving the names bird1 to bird7. Each call builds new
    /// controllers, so no two callers share an array.
    /// </summary>
    static RuntimeAnimatorController[] BirdAnims() => Enumerable.Range(1, 7).Select(i => Anim("bird" + i)).ToArray();

    /// <summary>FlappyBird's menu: a carousel of five birds, the arrows, Start and the lock tip.</summary>
    static void FlappyBirdMainMenu()
    {
        Camera();
        var events = EventSystem();
        var menu = Add<FlappyBird.MenuUIManager>("MenuUI");
        var content = Go("Content");
        menu.contentTp = content.AddComponent<TweenPos>();
        // The tween is switched off so it does not run when the scene loads.
        menu.contentTp.duration = 0.3f;
        menu.contentTp.enabled = false;
        menu.birdItem = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The items are named "1" to "5" and are children of Content, so moving Content moves
            // all of them.
            var item = Go((i + 1).ToString(), content.transform).AddComponent<BirdItem>();
            // (i - 2) * 4.5 gives x = -9, -4.5, 0, 4.5, 9, which puts the third item at the
            // centre.
            item.transform.localPosition = new Vector3((i - 2) * 4.5f, -1.34f, 0);
            item.spriteRender = item.gameObject.AddComponent<SpriteRenderer>();
            item.spriteRender.sprite = Sprite("bird");
            item.animator = item.gameObject.AddComponent<Animator>();
            item.birdAnims = BirdAnims();
            item.locker = Go("Lock", item.transform);
            item.locker.AddComponent<SpriteRenderer>().sprite = Sprite("lock");
            // The menu stores the item's GameObject, not its BirdItem component.
            menu.birdItem[i] = item.gameObject;
        }
        var canvas = Ui("Canvas", null).transform;
        Button("Left", canvas, "<", menu.LeftArrow);
        Button("Right", canvas, ">", menu.RightArrow);
        menu.startButton = Button("Start", canvas, "开始游戏", menu.StartGame);
        menu.startButton.image.sprite = Sprite("start");
        // The Start button is the EventSystem's first selection.
        events.firstSelectedGameObject = menu.startButton.gameObject;
        menu.unlockTipObj = Ui("UnlockTip", canvas);
        // The tip text keeps its {0} slot as written.
        menu.unlockTipTxt = Text("Text", menu.unlockTipObj.transform, "达到{0}分解锁");

        var exit = Add<ExitCheckerManager>("ExitChecker");
        // The exit button gets no click listener here. The ExitBox is created inactive under the
        // same canvas.
        exit.exitButton = Button("Exit", canvas, "退出");
        exit.useExitBox = true;
        exit.eb = ExitBox(canvas);
    }

    /// <summary>FlappyBird's game: the bird, the column spawner, the scenery, the HUD and the panels as groups.</summary>
    static void FlappyBirdGame()
    {
        var cam = Camera();
        // The follow component goes on the camera itself, with an x offset of 2.
        var follow = cam.gameObject.AddComponent<CameraFollow>();
        follow.xOffset = 2;
        var scroller = Go("Scroller", cam.transform).AddComponent<ScrollScript>();
        // The camera sits at z = -10, so a local z of 10 puts the scroller at world z 0, 12 units
        // to the left of the camera.
        scroller.transform.localPosition = new Vector3(-12, 0, 10);
        scroller.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        EventSystem();

        var bird = Go("Bird").AddComponent<BirdScript>();
        bird.upForce = 200;
        bird.forwardSpeed = 1.5f;
        bird.birdAnims = BirdAnims();
        bird.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("bird");
        bird.gameObject.AddComponent<Animator>();
        bird.gameObject.AddComponent<Rigidbody2D>();
        bird.gameObject.AddComponent<CircleCollider2D>();
        follow.target = bird.transform;
        // The ceiling's local y of 5.5 sits just above the view: with orthographicSize 5, the
        // camera shows y from -5 to 5.
        Go("top", cam.transform).AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(0, 5.5f, 10);
        for (int i = 0; i < 2; i++)
        {
            var ground = Go("Ground" + (i + 1));
            ground.tag = "Scenery";
            // The two grounds lie at x = 0 and x = 27.3, both at y = -4.5 and tagged "Scenery".
            ground.transform.position = new Vector3(i * 27.3f, -4.5f, 0);
            ground.AddComponent<BoxCollider2D>();
            ground.AddComponent<SpriteRenderer>().sprite = Sprite("ground");
        }

        // The spawner and the ceiling travel with the camera, as the Scroller does.
        var spawner = Go("ColumnSpawner", cam.transform).AddComponent<ColumnSpawnScript>();
        // Local (10, 0, 10) puts the spawner 10 units to the right of the camera, at world z 0.
        spawner.transform.localPosition = new Vector3(10, 0, 10);
        spawner.columnPrefab = Prefab(() =>
        {
            var column = Go("Column");
            // The column root carries a trigger collider. Its top and bottom parts at y = 3.5 and
            // -3.5 carry solid colliders and the sprites. The prefab is parked at x = -25.
            column.transform.position = new Vector3(-25, 0, 0);
            column.AddComponent<ColumnScript>();
            column.AddComponent<BoxCollider2D>().isTrigger = true;
            foreach (var (part, y) in new[] { ("ColumnTop", 3.5f), ("ColumnBottom", -3.5f) })
            {
                var p = Go(part, column.transform);
                p.transform.localPosition = new Vector3(0, y, 0);
                p.AddComponent<BoxCollider2D>();
                p.AddComponent<SpriteRenderer>().sprite = Sprite("column");
            }
            return column;
        });

        var ctrl = Add<GameControlScript>("GameCtrl");
        ctrl.columnSpawner = spawner;
        // The controller and the EffectManager below receive the same camera.
        ctrl.effectCamera = cam;
        var canvas = Ui("Canvas", null).transform;
        var hud = Ui("Game", canvas);
        ctrl.scoreText = Text("Score", hud.transform, "0");
        ctrl.bestScoreText = Text("Best", hud.transform, "0");

        var unlock = Ui("UnlockBird", canvas, false).AddComponent<UnlockPanel>();
        unlock.ts = unlock.gameObject.AddComponent<TweenScale>();
        // The panel's scale tween starts from zero and lasts 0.3, like the tween on the high-score
        // board.
        unlock.ts.from = Vector3.zero;
        unlock.ts.duration = 0.3f;
        unlock.contentTxt = Text("Content", unlock.transform, "恭喜解锁{0}色小鸟");
        unlock.stepTxt = Text("Step", unlock.transform, "达到{0}分");
        Button("Continue", unlock.transform, "继续", unlock.Continue);

        var board = Ui("HighBoard", canvas, false).AddComponent<HighBoardPanel>();
        board.ts = board.gameObject.AddComponent<TweenScale>();
        board.ts.from = Vector3.zero;
        board.ts.duration = 0.3f;
        // Unlike the unlock panel, the board's content text starts empty.
        board.contentTxt = Text("Content", board.transform);
        board.stepTxt = Text("Step", board.transform, "得分：{0}");
        Button("Continue", board.transform, "继续", board.Continue);

        var over = Ui("GameOver", canvas, false);
        Button("Restart", over.transform, "重新开始", ctrl.RestartGame);
        Button("Menu", over.transform, "主菜单", ctrl.BackToMainMenu);
        // Groups puts a GroupUIManager on the controller's object with four keys. Each key holds
        // one object, and each key matches that object's name.
        Groups(ctrl.gameObject, ("Game", new[] { hud }), ("UnlockBird", new[] { unlock.gameObject }), ("HighBoard", new[] { board.gameObject }), ("GameOver", new[] { over }));

        // Each key gets a ParticleSystem prefab with the default duration of 2, played under a
        // root "Effects" object.
        Effects("Success1", "Success2", "Success3", "Success4", "Success5").effectCamera = cam;

        var audio = Add<AudioManager>("AudioManager");
        // A single AudioSource is added directly, so unlike FiveGame there is no looping "Music"
        // child.
        audio.gameObject.AddComponent<AudioSource>();
        audio.goback = Clip("goback");
        audio.ok = Clip("ok");
        audio.jump = Clip("jump");
        audio.hit = Clip("hit");
        audio.celebration = Clip("celebration");
    }
}
