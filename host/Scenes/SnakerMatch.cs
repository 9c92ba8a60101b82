/*
 * Builds the Snaker match. SnakeHead makes a snake as a root object holding a head and a name
 * label; it is used directly for the player and through a prefab for the enemies. SnakerMatch
 * wires the GameController to the UI manager, spawners, survival zones and effect prefabs, then
 * builds the HUD and panels under the game UI. The player, the item spawner, the survival
 * controller, the HUD and each panel in the final list start inactive. The closing Groups calls
 * name which objects each revive option and each game UI group shows.
 */
using System.Collections.Generic;
using System.Linq;
using Snaker;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>A snake: a root (alive while active) with the head, its face and its name label.</summary>
    static T SnakeHead<T>(string name) where T : SingleSnaker
    {
        // The root is what gets activated and deactivated. The head and the name label are
        // siblings under it, so the label is not a child of the head.
        var root = Go(name);
        var snake = Go("Head", root.transform).AddComponent<T>();
        snake.headSR = snake.gameObject.AddComponent<SpriteRenderer>();
        // The head draws at sorting order 1000, above sprites using lower orders.
        snake.headSR.sortingOrder = 1000;
        snake.faceSR = Go("Face", snake.transform).AddComponent<SpriteRenderer>();
        var label = Go("Name", root.transform).AddComponent<SnakerName>();
        snake.nickNameTM = label.gameObject.AddComponent<TextMesh>();
        label.mr = label.gameObject.AddComponent<MeshRenderer>();
        // The label's target is the head's transform, which is the only link between the two.
        label.target = snake.transform;
        return snake;
    }

    /// <summary>The match: controller, spawners, player, fire zones, and the HUD and panels as groups of the game UI.</summary>
    static void SnakerMatch(GameObject game, GameObject gameUI, Camera cam)
    {
        // The controller lives on the game root and the UI manager on the game canvas, and they
        // are linked through uiManager.
        var ctrl = game.AddComponent<global::Snaker.GameController>();
        var ui = gameUI.AddComponent<Snaker.GameUIManager>();
        ctrl.uiManager = ui;
        ui.messageBoxParent = gameUI.transform;

        var player = SnakeHead<PlayerSnaker>("Player");
        player.snakerCamera = cam;
        // SnakeHead returns the head component, so the player root is reached through its parent.
        // It is moved under game with local values kept, then left inactive.
        ctrl.player = player.transform.parent.gameObject;
        ctrl.player.transform.SetParent(game.transform, false);
        ctrl.player.SetActive(false);
        // The camera follows the head transform, not the root.
        cam.gameObject.AddComponent<SmoothFollow2D>().target = player.transform;

        var enemies = Go("Enemies", game.transform).AddComponent<EnemySpawner>();
        enemies.enemySnakerList = new List<EnemySnaker>();
        // The enemy prefab is the snake's root object, mirroring how the player root is taken
        // above.
        enemies.enemyPrefab = Prefab(() => SnakeHead<EnemySnaker>("Enemy").transform.parent.gameObject);
        ctrl.enemySpawner = enemies;

        var items = Go("Items", game.transform).AddComponent<ItemSpawner>();
        items.itemParent = Go("ItemPool", game.transform).transform;
        // One item prefab carries three sprites (food, body, red packet) on a single
        // SpriteRenderer object.
        items.itemPrefab = Prefab(() =>
        {
            var item = Go("Item").AddComponent<Item>();
            item.gameObject.AddComponent<SpriteRenderer>();
            item.foodSp = Sprite("food"); item.bodySp = Sprite("body"); item.redPacketSp = Sprite("redPacket");
            return item.gameObject;
        });
        items.snowkidPrefab = Prefab(() => { var kid = Go("SnowKid"); kid.AddComponent<SpriteRenderer>().sprite = Sprite("snowkid"); kid.AddComponent<SnowKid>(); return kid; });
        // The item spawner starts inactive.
        items.gameObject.SetActive(false);
        ctrl.itemSpawner = items;

        var survival = Go("Survival", game.transform).AddComponent<SurvivalController>();
        survival.survivalItem = Go("SurvivalItem", survival.transform).AddComponent<SurvivalItem>();
        // This builds two groups of three areas, with randomAreaCount 1 per group. Area centres
        // sit at x -60, 0 and 60, with y 20 for group 0 and -20 for group 1.
        survival.survivalItem.survivalGroups = Enumerable.Range(0, 2).Select(g =>
        {
            var group = Go("Group" + g, survival.survivalItem.transform).AddComponent<SurvivalGroup>();
            group.randomAreaCount = 1;
            group.areas = Enumerable.Range(0, 3).Select(a =>
            {
                var area = Go("Area" + a, group.transform).AddComponent<SurvivalArea>();
                area.gameObject.AddComponent<SpriteRenderer>();
                var center = new Vector2(-60 + 60 * a, g == 0 ? 20 : -20);
                area.transform.position = center;
                // Edge markers lie 15 units from the centre. For group 1, area 2, the centre is
                // (60, -20), Left is (45, -20) and Up is (60, -5).
                area.leftTrans = Go("Left", area.transform).transform; area.leftTrans.position = center + new Vector2(-15, 0);
                area.rightTrans = Go("Right", area.transform).transform; area.rightTrans.position = center + new Vector2(15, 0);
                area.upTrans = Go("Up", area.transform).transform; area.upTrans.position = center + new Vector2(0, 15);
                area.downTrans = Go("Down", area.transform).transform; area.downTrans.position = center + new Vector2(0, -15);
                return area;
            }).ToArray();
            return group;
        }).ToArray();
        survival.gameObject.SetActive(false);
        ctrl.survivalController = survival;

        ctrl.ballEffectPrefab = EffectPrefab("BallEffect");
        ctrl.protectEffectPrefab = Prefab(() =>
        {
            var ball = Go("ProtectionBall").AddComponent<ProtectionBall>();
            ball.totalPs = new[] { ball.gameObject.AddComponent<ParticleSystem>() };
            // The shield's single particle system is set to loop; its sprite is "shield".
            ball.totalPs[0].loop = true;
            ball.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("shield");
            return ball.gameObject;
        });
        ctrl.candyEffectPrefabs = new[] { EffectPrefab("CandyEffect1"), EffectPrefab("CandyEffect2") };

        // ---- the HUD and panels ----
        Fill(Ui("Header", gameUI.transform).AddComponent<PlayerDataUI>());
        var hud = Ui("Hud", gameUI.transform);
        // Length and kill counters start at "0", and the time text starts empty.
        ui.snakerLengthTxt = Text("Length", hud.transform, "0");
        ui.killCountTxt = Text("Kills", hud.transform, "0");
        ui.gameTimeTxt = Text("Time", hud.transform);
        // The leaderboard has ten rows, Rank1 to Rank10, each with a name and a score text.
        ui.highBoardItems = Enumerable.Range(1, 10).Select(i =>
        {
            var row = Ui("Rank" + i, hud.transform).AddComponent<HighBoardItem>();
            row.nameTxt = Text("Name", row.transform);
            row.scoreTxt = Text("Score", row.transform);
            return row;
        }).ToArray();
        Fill(Ui("Props", gameUI.transform).AddComponent<PropStateUI>());
        // The arrow tip lives in the HUD but belongs to the item spawner, and it starts hidden.
        items.arrowTipObj = Image("ArrowTip", hud.transform, "arrow").gameObject;
        items.arrowTipObj.SetActive(false);

        var propPanel = Ui("Prop", gameUI.transform);
        var prop = propPanel.AddComponent<PropUIManager>();
        var buys = new UnityEngine.Events.UnityAction[] { prop.BuyDoubleLength, prop.BuyDoubleExperience, prop.BuyUnbeatableChance };
        var labels = new[] { "长度双倍", "经验双倍", "无敌护盾" };
        // Names, labels and handlers are parallel arrays indexed by i, so buttonImg, buttonTxt and
        // freeObj keep the order DoubleLength, DoubleExperience, Shield.
        var buttons = Enumerable.Range(0, 3).Select(i => Button(new[] { "DoubleLength", "DoubleExperience", "Shield" }[i], propPanel.transform, labels[i], buys[i])).ToArray();
        prop.buttonImg = buttons.Select(b => b.image).ToArray();
        prop.buttonTxt = buttons.Select(b => b.GetComponentInChildren<Text>()).ToArray();
        // Each prop button gets a hidden "Free" image as a child.
        prop.freeObj = buttons.Select(b => { var f = Image("Free", b.transform, "free").gameObject; f.SetActive(false); return f; }).ToArray();
        prop.closeObj = Button("Close", propPanel.transform, "开始", prop.Close).gameObject;
        // The prop panel pops in from zero scale over 0.3 s.
        prop.ts = propPanel.AddComponent<TweenScale>();
        prop.ts.from = Vector3.zero; prop.ts.duration = 0.3f; prop.ts.enabled = false;
        Fill(prop);

        var pause = Ui("Pause", gameUI.transform);
        Button("Continue", pause.transform, "继续", ctrl.ContinueGame);
        Button("Back", pause.transform, "返回", ctrl.BackToLevel);

        var revivePanel = Ui("Revive", gameUI.transform);
        var revive = revivePanel.AddComponent<ReviveUIManager>();
        // The three revive options pass 0, 1 and 2 to Revive, and each has its own group below.
        revive.freeObj = Button("Free", revivePanel.transform, "免费复活", () => revive.Revive(0)).gameObject;
        revive.coinObj = Button("Coin", revivePanel.transform, "20金币复活", () => revive.Revive(1)).gameObject;
        revive.rmbObj = Button("RMB", revivePanel.transform, "购买复活", () => revive.Revive(2)).gameObject;
        Button("GiveUp", revivePanel.transform, "放弃", revive.Close);
        Fill(revive);
        // These groups live on the revive panel itself, so each option's button is shown as its
        // own group.
        Groups(revivePanel, ("Free", new[] { revive.freeObj }), ("Coin", new[] { revive.coinObj }), ("RMB", new[] { revive.rmbObj }));

        var packet = Ui("RedPacket", gameUI.transform);
        var red = packet.AddComponent<RedPacketUIManager>();
        // The red packet reuses OpenBox, and its reward card is parented to the light tween at
        // index [1].
        OpenBox(packet, out red.boxTrans, out red.downBoxTrans, out red.decorationTrans, out red.openBoxTm);
        red.snakerSkin = SkinCard("Reward", red.openBoxTm[1].transform);
        Fill(red);
        // The UI manager keeps the red-packet panel object.
        ui.redPacketObj = packet;

        var over = Ui("GameOver", gameUI.transform);
        Text("Title", over.transform, "游戏结束");
        Button("BackToLevel", over.transform, "返回", ctrl.BackToLevel);
        // The shop button sends LoadShop to the controller, as an inspector's GameObject.SendMessage call does.
        Button("Shop", over.transform, "商店", () => ctrl.gameObject.SendMessage("LoadShop"));

        // The upgrade panel's scale tween starts from zero.
        var upgrade = Ui("Upgrade", gameUI.transform).AddComponent<UpgradeUIManager>();
        Fill(upgrade).panelTs.from = Vector3.zero;
        Fill(ui);
        // The header and the props object are left out of this list and stay active.
        foreach (var panel in new[] { hud, propPanel, pause, revivePanel, packet, over, upgrade.gameObject }) panel.SetActive(false);
        Groups(gameUI, ("Game", new[] { hud }), ("Prop", new[] { propPanel }), ("Pause", new[] { pause }), ("Revive", new[] { revivePanel }),
            ("RedPacket", new[] { packet }), ("GameOver", new[] { over }), ("Upgrade", new[] { upgrade.gameObject }));
    }
}
