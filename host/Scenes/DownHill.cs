/*
 * Builds the DownHill scene. The camera rides under a CamTarget that the player is given, and
 * audio clips are filled in, along with effects whose fire and poison loop. GameManager's groups
 * switch between Home, with its main menu and character select, and Game. Game holds the step
 * manager with its tile and bus prefabs, the player and its mirror, and the game UI with its HUD,
 * pause, game-over and box panels. The helpers Roles, Tween and Scale build the hidden character
 * sets and the tweens, whose finish callbacks chain the menu, game-over and box-opening steps.
 */
using System;
using System.Linq;
using DownHill;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>Six characters as children named Role0..Role5, each with a mesh.</summary>
    static void Roles(Transform parent, bool withMesh = false)
    {
        for (int i = 0; i < 6; i++)
        {
            var role = Go("Role" + i, parent);
            if (withMesh) Go("Mesh", role.transform).AddComponent<MeshRenderer>().material = Material("role" + i);
            role.SetActive(false);
        }
    }

    /// <summary>
    /// A tween built disabled waits for a script to enable it; the optional callback is added as a
    /// runtime listener that runs when the tween finishes.
    /// </summary>
    static TweenPos Tween(GameObject go, Vector3 from, Vector3 to, float duration, bool enabled, Action onFinished = null)
    {
        var tp = go.AddComponent<TweenPos>();
        tp.from = from; tp.to = to; tp.duration = duration; tp.enabled = enabled;
        if (onFinished != null) tp.onFinished.AddListener(() => onFinished());
        return tp;
    }

    static TweenScale Scale(GameObject go, Vector3 from, Vector3 to, float duration, bool enabled, Action onFinished = null)
    {
        var ts = go.AddComponent<TweenScale>();
        ts.from = from; ts.to = to; ts.duration = duration; ts.enabled = enabled;
        if (onFinished != null) ts.onFinished.AddListener(() => onFinished());
        return ts;
    }

    /// <summary>DownHill: the home menu (main menu and character select) and the game (level, player, HUD, pause, game over, box).</summary>
    static void DownHill()
    {
        var es = EventSystem();
        var camTarget = Go("CamTarget");
        camTarget.transform.position = new Vector3(2, 1, -2);
        // Passing false keeps the camera's local offset, so it follows CamTarget, which starts at
        // the player's position (2, 1, -2).
        Camera().transform.SetParent(camTarget.transform, false);

        var audio = Add<DownHill.AudioManager>("AudioManager");
        Audio(audio.gameObject, out audio.musicAS);
        audio.menuMusic = Clip("menuMusic"); audio.ok = Clip("ok"); audio.getItem = Clip("getItem"); audio.jump = Clip("jump"); audio.debuff = Clip("debuff");
        var effects = Effects("Antidote", "Die_Poison", "grass", "sand", "Die_Fire", "poison", "water", "star", "Die_Spike", "Die_AI", "fire", "tnt");
        // Fire burns on its tile and poison follows the player until they are taken away.
        foreach (var e in effects.effectClasses.Where(e => e.key == "fire" || e.key == "poison")) e.effectObj.GetComponent<ParticleSystem>().loop = true;

        var manager = Add<GameManager>("GameManager");
        var canvas = Ui("Canvas", null).transform;

        // ---- home: main menu and character select ----
        var home = Ui("Home", canvas);
        var menu = home.AddComponent<DownHill.MenuUIManager>();
        manager.menuUIManager = menu;
        var mainPage = Ui("MainMenu", home.transform);
        var main = mainPage.AddComponent<MainMenuUIManager>();
        main.eventSystem = es;
        // The logo slides from y 400 to 200 over 0.5 s once a script enables it, and its finish
        // calls ShowMenuObjects.
        main.logoTp = Tween(Image("Logo", mainPage.transform, "logo").gameObject, new Vector3(0, 400, 0), new Vector3(0, 200, 0), 0.5f, false, main.ShowMenuObjects);
        main.menuObjects = new[] { Button("SelectPlayer", mainPage.transform, "选择角色", menu.LoadSelectPlayer).gameObject, Button("Start", mainPage.transform, "开始游戏", menu.StartGame).gameObject };

        var selectPage = Ui("SelectPlayer", home.transform);
        var select = selectPage.AddComponent<SelectRoleUIManager>();
        select.eventSystem = es;
        select.normalColor = Color.white;
        select.grayColor = Color.gray;
        var content = Go("Content", selectPage.transform);
        select.contentTp = Tween(content, Vector3.zero, Vector3.zero, 0.3f, false, select.UpdateTransition);
        select.forSelectItem = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            var item = Go(i.ToString(), content.transform).AddComponent<global::DownHill.RoleItem>();
            // Items are spaced by the component's deltaPosition, with item 2 at x 0, so item 0
            // sits at -2 × delta and item 5 at 3 × delta.
            item.transform.localPosition = new Vector3((i - 2) * select.deltaPosition, 0, 0);
            item.roleTrans = Go("Roles", item.transform).transform;
            Roles(item.roleTrans);
            // Each item gets a scale tween from 3.5 to 3.8 that starts disabled.
            Scale(item.gameObject, Vector3.one * 3.5f, Vector3.one * 3.8f, 0.5f, false);
            select.forSelectItem[i] = item.gameObject;
        }
        select.selectEffect = Go("SelectEffect", selectPage.transform);
        select.selectPs = new[] { Add<ParticleSystem>("Glow1", select.selectEffect.transform), Add<ParticleSystem>("Glow2", select.selectEffect.transform) };
        foreach (var ps in select.selectPs) ps.loop = true;
        Button("Left", selectPage.transform, "<", select.LeftArrow);
        Button("Right", selectPage.transform, ">", select.RightArrow);
        select.selectPlayerButton = Button("Select", selectPage.transform, "选择", select.SelectPlayer).gameObject;
        // The unlock button carries the star image and an outlined price, and it starts hidden.
        var unlock = Button("Unlock", selectPage.transform, null, select.BuyPlayer);
        select.unlockPlayerButton = unlock.gameObject;
        select.unlockImg = unlock.image;
        unlock.image.sprite = Sprite("unlock");
        select.starImg = Image("Star", unlock.transform, "star");
        select.priceTxt = Text("Price", unlock.transform);
        select.priceTxt.gameObject.AddComponent<Outline>();
        unlock.gameObject.SetActive(false);
        select.starTxt = Text("Stars", selectPage.transform);
        Groups(home, ("MainMenu", new[] { mainPage }), ("SelectPlayer", new[] { selectPage }));

        // ---- game: level, player, HUD ----
        var game = Go("Game");
        var ctrl = game.AddComponent<GameCtrl>();
        var stepManager = Go("StepManager", game.transform).AddComponent<StepManager>();
        ctrl.stepManager = stepManager;
        stepManager.stepParent = Go("Steps", game.transform).transform;
        stepManager.mapText = Resources.Load<TextAsset>("DownHill/map");
        stepManager.stepPrefab = Prefab(StepPrefab);
        stepManager.busPrefab = Prefab(() =>
        {
            var bus = Go("Bus").AddComponent<MovingAI>();
            bus.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            bus.displayObjs = new[] { "Animal", "Bus1", "Bus2" }.Select(n => { var d = Go(n, bus.transform); d.SetActive(false); return d; }).ToArray();
            return bus.gameObject;
        });

        var player = Go("Player", game.transform).AddComponent<global::DownHill.Player>();
        player.transform.position = new Vector3(2, 1, -2);
        // The player's collider is solid, while pickups, spikes and buses use triggers.
        player.gameObject.AddComponent<BoxCollider>();
        Roles(player.transform, true);
        player.shieldObj = Go("Shield", player.transform);
        player.shieldObj.SetActive(false);
        player.camTarget = camTarget.transform;
        var mirror = Go("Mirror", game.transform).AddComponent<MirrorPlayer>();
        // The mirror starts at y -1, the player's height of 1 reflected through zero, and it
        // points back at the player.
        mirror.transform.position = new Vector3(2, -1, -2);
        mirror.player = player.gameObject;
        Roles(mirror.transform);
        player.mirrorPlayer = mirror;

        var gameUI = Ui("GameUI", canvas);
        var ui = gameUI.AddComponent<GameUIManager>();
        ctrl.gameUIManager = ui;
        ui.eventSystem = es;
        ui.allBgs = new[] { Sprite("bg1"), Sprite("bg2") };
        ui.bgImg = Image("Bg", gameUI.transform);
        var hud = Ui("Hud", gameUI.transform);
        ui.scoreTxt = Text("Score", hud.transform, "0");
        ui.starTxt = Text("Stars", hud.transform, "0");

        var pause = Ui("Pause", gameUI.transform);
        ui.resumeButtonObj = Button("Resume", pause.transform, "继续", ui.Resume).gameObject;
        Button("MainMenu", pause.transform, "主菜单", ui.MainMenu);

        var overPanel = Ui("GameOver", gameUI.transform);
        var over = overPanel.AddComponent<GameOverUIManager>();
        // The title's scale tween runs at once, and its finish calls FinishTween.
        Scale(Text("Title", overPanel.transform, "游戏结束").gameObject, Vector3.zero, Vector3.one, 0.5f, true, over.FinishTween);
        over.playerTrans = Go("Character", overPanel.transform).transform;
        Roles(over.playerTrans);
        over.playerJumping = over.playerTrans.gameObject.AddComponent<PlayerJumping>();
        over.playerJumping.player = over.playerTrans.gameObject;
        over.playerJumping.initPlayerScale = Vector3.one;
        // The jump stays off until a script enables it.
        over.playerJumping.enabled = false;
        over.currentScoreTxt = Text("Score", overPanel.transform);
        over.bestScoreTxt = Text("Best", overPanel.transform);
        over.evaluationImg = Image("Evaluation", overPanel.transform);
        over.perfectEvaluation = Sprite("perfect");
        over.goodEvaluation = Sprite("good");
        over.gameOverButtons = new[] { Button("SelectPlayer", overPanel.transform, "选择角色", over.SelectPlayer).gameObject, Button("Restart", overPanel.transform, "再来一次", over.RestartGame).gameObject };
        // Both game-over buttons start hidden.
        foreach (var b in over.gameOverButtons) b.SetActive(false);
        Groups(gameUI, ("Game", new[] { hud }), ("Pause", new[] { pause }), ("GameOver", new[] { overPanel }));

        var boxPanel = Ui("Box", gameUI.transform);
        var box = boxPanel.AddComponent<BoxUIManager>();
        ui.boxUIManager = box;
        box.boxTrans = Go("Chest", boxPanel.transform).transform;
        var reward = Ui("Reward", boxPanel.transform);
        Roles(reward.transform);
        Image("Star", reward.transform, "star").gameObject.SetActive(false);
        // The lid's finish calls ShowPlayer, and the reward's scale tween calls JumpPlayer when it
        // ends.
        box.playerTs = Scale(reward, Vector3.zero, Vector3.one, 0.3f, false, box.JumpPlayer);
        box.playerJumping = reward.AddComponent<PlayerJumping>();
        box.playerJumping.player = reward;
        box.playerJumping.initPlayerScale = Vector3.one;
        box.playerJumping.enabled = false;
        reward.SetActive(false);
        box.starNumTs = Scale(Text("StarNum", boxPanel.transform).gameObject, Vector3.zero, Vector3.one, 0.3f, false);
        // The lid rises by 100 and the base drops by 100, each over 0.3 s.
        box.upBox = Tween(Image("Up", box.boxTrans, "boxUp").gameObject, Vector3.zero, new Vector3(0, 100, 0), 0.3f, false, box.ShowPlayer);
        box.downBox = Tween(Image("Down", box.boxTrans, "boxDown").gameObject, Vector3.zero, new Vector3(0, -100, 0), 0.3f, false);
        boxPanel.SetActive(false);

        Groups(manager.gameObject, ("Home", new[] { home }), ("Game", new[] { game, gameUI }));
    }

    /// <summary>A tile: a model per kind (named after it), the trees and pickups, the spikes, the spent TNT and the opened chest.</summary>
    static GameObject StepPrefab()
    {
        var step = Go("Step").AddComponent<Step>();
        step.gameObject.AddComponent<BoxCollider>();
        var spare = Go("Model", step.transform);
        spare.SetActive(false);
        // All 72 entries point at the same hidden spare, so an index with no StepType still holds
        // a model.
        step.stepModels = Enumerable.Repeat(spare, 72).ToArray();
        foreach (Step.StepType kind in Enum.GetValues(typeof(Step.StepType)))
        {
            var model = Go(kind.ToString(), step.transform);
            model.SetActive(false);
            step.stepModels[(int)kind] = model;
        }
        // One one-sided spike model serves both sides: the right-hand tile is the left one turned.
        step.stepModels[(int)Step.StepType.HorizontalSpikeRight] = step.stepModels[(int)Step.StepType.HorizontalSpikeLeft];
        step.trees = new GameObject[6];
        step.trees[0] = Go("Tree1", step.transform);
        step.trees[1] = Go("Tree2", step.transform);
        step.trees[2] = Go("Rock", step.transform);
        // Pickup item types 10, 11 and 12 go into tree slots 3..5; each bobs in ping-pong between
        // heights 1 and 1.3 over 0.5 s.
        foreach (var (name, type, i) in new[] { ("StarItem", 10, 3), ("AntidoteItem", 11, 4), ("ShieldItem", 12, 5) })
        {
            var item = Go(name, step.transform).AddComponent<GetItem>();
            item.itemType = type;
            item.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            item.pos = Tween(item.gameObject, new Vector3(0, 1, 0), new Vector3(0, 1.3f, 0), 0.5f, true);
            item.pos.style = TweenMain.Style.PingPong;
            step.trees[i] = item.gameObject;
        }
        // Every scenery object and pickup starts hidden.
        foreach (var t in step.trees) t.SetActive(false);
        // The spikes sit in their models: 0 vertical, 1 one-sided, 2 and 3 the two sides of the both-sided trap.
        var spikeModels = new[] { Step.StepType.VerticalSpike, Step.StepType.HorizontalSpikeLeft, Step.StepType.HorizontalSpikeBoth, Step.StepType.HorizontalSpikeBoth };
        step.spikes = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Spikes 2 and 3 both go under the HorizontalSpikeBoth model, and spike 1 under the
            // left model that also serves the right-hand kind.
            var spike = Go("Spike" + i, step.stepModels[(int)spikeModels[i]].transform).AddComponent<SpikeTrigger>();
            spike.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            step.spikes[i] = spike.transform;
        }
        step.deadTNT = Go("DeadTNT", step.transform);
        step.deadTNT.SetActive(false);
        step.openedBox = Go("OpenedBox", step.transform);
        step.openedBox.SetActive(false);
        return step.gameObject;
    }
}
