/*
 * Holds the builders for the Stacker scene and both HeadSoccer scenes. Stacker wires a
 * StackerGameCtrl to its data, a parent for spawned pieces and three piece prefabs from
 * StackerPrefab. It then groups the HUD, win and fail panels on the game object. HeadSoccerMenu
 * lays five role items in a row under one tweened content object. HeadSoccerGame builds the match
 * UI groups, a 3-2-1 countdown, the controllers, a ball and two goal triggers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>Stacker: the controller with the level data, the three piece prefabs, the level name and the result groups.</summary>
    static void Stacker()
    {
        // This camera is set up with 8, while the HeadSoccer scenes use the default call.
        Camera(8);
        EventSystem();
        var audio = Add<StackerAudioCtrl>("StackerAudioCtrl");
        Audio(audio.gameObject, out audio.musicAS);
        Fill(audio);
        var canvas = Ui("Canvas", null).transform;
        var game = Go("StackerGame");
        var ctrl = game.AddComponent<StackerGameCtrl>();
        // The level data sits on the same object as the controller, and spawned pieces go under
        // the separate "Stackers" object.
        ctrl.stackerData = game.AddComponent<StackerData>();
        ctrl.stackerParent = Go("Stackers").transform;
        // The prefab order is Circle, Square, Triangle, and any index into stackerPrefabs follows
        // it.
        ctrl.stackerPrefabs = new[] { StackerPrefab<Circle>("Circle"), StackerPrefab<Square>("Square"), StackerPrefab<Triangle>("Triangle") };
        var hud = Ui("Hud", canvas);
        ctrl.levelNameTxt = Text("LevelName", hud.transform);
        // Win and Fail are built with false as the third argument; the HUD is built without it.
        var win = Ui("Win", canvas, false);
        Text("Title", win.transform, "过关！");
        // Next on the win panel and Restart on the fail panel both call the same PlayLevel.
        Button("Next", win.transform, "下一关", ctrl.PlayLevel);
        var fail = Ui("Fail", canvas, false);
        Text("Title", fail.transform, "失败了");
        Button("Restart", fail.transform, "重新开始", ctrl.PlayLevel);
        // The groups live on the game object, next to the controller.
        Groups(game, ("Game", new[] { hud }), ("Win", new[] { win }), ("Fail", new[] { fail }));
    }

    /// <summary>A piece: a body, its sprite with the four faces (none, open, closed, moving) and the blinking face.</summary>
    static Stacker StackerPrefab<T>(string name) where T : Stacker
    {
        var go = Prefab(() =>
        {
            var piece = Go(name).AddComponent<T>();
            piece.gameObject.AddComponent<Rigidbody2D>();
            piece.gameObject.AddComponent<PolygonCollider2D>();
            piece.stackerRenderer = piece.gameObject.AddComponent<SpriteRenderer>();
            // Faces follow the order none, open, closed, moving, with sprite names such as
            // "CircleFace_open".
            piece.faces = new[] { "none", "open", "closed", "moving" }.Select(f => Sprite(name + "Face_" + f)).ToArray();
            // Element [1] is the open face, so a new piece shows open eyes.
            piece.stackerRenderer.sprite = piece.faces[1];
            piece.gameObject.AddComponent<StackerBlinkEyes>().stacker = piece;
            return piece.gameObject;
        });
        // The result is read back as the base Stacker type, so all three prefabs fit in one array.
        return go.GetComponent<Stacker>();
    }

    /// <summary>HeadSoccer's menu: the carousel of five heads, the arrows, Start and the select effect.</summary>
    static void HeadSoccerMenu()
    {
        Camera();
        var events = EventSystem();
        var menu = Add<FootballMenuUIManager>("FootballMenu");
        var content = Go("Content");
        // The content tween starts disabled and calls the menu's UpdateTransition.
        menu.contentTp = Tween(content, Vector3.zero, Vector3.zero, 0.3f, false, menu.UpdateTransition);
        menu.forSelectItem = Enumerable.Range(0, 5).Select(i =>
        {
            var item = Go((i + 1).ToString(), content.transform).AddComponent<RoleItem>();
            // The five items sit at x -9.6, -4.8, 0, 4.8 and 9.6, named "1" to "5", with item 3 in
            // the middle.
            item.transform.localPosition = new Vector3((i - 2) * 4.8f, 0, 0);
            item.roleSprite = item.gameObject.AddComponent<SpriteRenderer>();
            item.shadow = Go("Shadow", item.transform).AddComponent<SpriteRenderer>();
            // Every item gets a disabled scale tween from 1 to 1.1 over 0.5 s.
            Scale(item.gameObject, Vector3.one, Vector3.one * 1.1f, 0.5f, false);
            return item.gameObject;
        }).ToArray();
        menu.selectEffect = Go("SelectEffect");
        menu.selectPs = new[] { Add<ParticleSystem>("Glow", menu.selectEffect.transform) };
        var canvas = Ui("Canvas", null).transform;
        Button("Left", canvas, "<", menu.LeftArrow);
        Button("Right", canvas, ">", menu.RightArrow);
        // Start becomes the first selected object, so a key or pad press acts on it before the
        // arrows are chosen.
        events.firstSelectedGameObject = Button("Start", canvas, "开始比赛", menu.StartGame).gameObject;
    }

    /// <summary>HeadSoccer's match: the HUD, pause and game over groups with their buttons, the countdown and the match clock.</summary>
    static void HeadSoccerGame()
    {
        Camera();
        EventSystem();
        var canvas = Ui("Canvas", null).transform;
        var ui = Ui("MatchUI", canvas).AddComponent<FootballUIManager>();
        var hud = Ui("Game", ui.transform);
        ui.playerGoalsTxt = Text("PlayerGoals", hud.transform, "0");
        ui.cpuGoalsTxt = Text("CpuGoals", hud.transform, "0");
        ui.timeTxt = Text("Time", hud.transform);
        Button("Pause", hud.transform, "暂停", ui.Btn_Pause);
        var pause = Ui("Pause", ui.transform, false);
        Button("Resume", pause.transform, "继续", ui.Btn_Resume);
        Button("Restart", pause.transform, "重新开始", ui.Btn_Restart);
        Button("Menu", pause.transform, "主菜单", ui.Btn_Menu);
        var over = Ui("GameOver", ui.transform, false);
        ui.gameOverScore = Text("Score", over.transform);
        ui.gameOverStateImg = Image("State", over.transform);
        ui.lightImg = Image("Light", over.transform);
        ui.playerImg = Image("PlayerHead", Ui("Player", over.transform).transform);
        ui.cpuImg = Image("CpuHead", Ui("Cpu", over.transform).transform);
        var player = ui.playerImg.transform.parent.gameObject;
        var cpu = ui.cpuImg.transform.parent.gameObject;
        // The player and CPU heads slide from the centre to x -500 and 500 over 0.5 s.
        ui.playerTP = Tween(player, Vector3.zero, new Vector3(-500, 0, 0), 0.5f, true);
        ui.cpuTP = Tween(cpu, Vector3.zero, new Vector3(500, 0, 0), 0.5f, true);
        // The winner's head grows, the loser's tilts.
        ui.playerTS = Scale(player, Vector3.one * 0.9f, Vector3.one, 0.5f, false);
        ui.cpuTS = Scale(cpu, Vector3.one * 0.9f, Vector3.one, 0.5f, false);
        (ui.playerTR = player.AddComponent<TweenRot>()).to = new Vector3(0, 0, 15);
        (ui.cpuTR = cpu.AddComponent<TweenRot>()).to = new Vector3(0, 0, -15);
        // One chained assignment disables both rotation tweens.
        ui.playerTR.enabled = ui.cpuTR.enabled = false;
        ui.playerSuccessLight = Image("SuccessLight", over.transform, "successLight").gameObject;
        ui.playerSuccessLight.SetActive(false);
        Button("Restart", over.transform, "再来一局", ui.Btn_Restart);
        Button("Menu", over.transform, "主菜单", ui.Btn_Menu);
        Fill(ui);
        Groups(ui.gameObject, ("Game", new[] { hud }), ("Pause", new[] { pause }), ("GameOver", new[] { over }));

        var counter = Image("Counter", canvas).gameObject.AddComponent<CounterController>();
        counter.numImg = counter.GetComponent<Image>();
        // Sprites are listed in countdown order, 3, 2, 1.
        counter.number = new[] { Sprite("number3"), Sprite("number2"), Sprite("number1") };
        Add<GameController>("GameController").uiManager = ui;
        Add<CpuController>("Cpu");

        // The ball and the two goal mouths; the engine reports the ball entering a mouth (touch Ball GoalRight).
        Go("Ball").AddComponent<CircleCollider2D>();
        // The goals sit at x -8 and 8, y -3, with trigger colliders.
        foreach (var (side, x) in new[] { ("GoalLeft", -8), ("GoalRight", 8) })
        {
            var goal = Go(side).AddComponent<GoalMouth>();
            goal.transform.position = new Vector3(x, -3, 0);
            goal.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            // playerScores is true only for the right goal (x > 0), so the left goal counts for
            // the CPU.
            goal.playerScores = x > 0;
        }
    }
}
