/*
 * Builds the CrossyRoad scene: cameras, event system, audio, effects, canvas, the Android SDK
 * object and a GameManager holding role, head, rank and coin data. The home pages are built under
 * a menu manager and named as groups of objects that Groups can switch between. The run's player,
 * roads and vehicle prefab sit beside its UI panels, and those panels get their own groups. At the
 * top level, GameManager's groups switch between "Home" and "Game"; the PlayerData strip belongs
 * to both. Card rows and box-opening panels come from the shared helpers RoleCard, RoleRow and
 * RoleDraw.
 */
using System.Collections.Generic;
using System.Linq;
using CrossyRoad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>CrossyRoad: one scene with the "Home" pages and the "Game" run.</summary>
    static void CrossyRoad()
    {
        Camera(8);
        // The UI camera is shared by the star effects and the game UI manager.
        var uiCamera = Add<Camera>("UICamera");
        var events = EventSystem();
        var audio = Add<CrossyRoad.AudioManager>("AudioManager");
        Audio(audio.gameObject, out audio.musicAS);
        Fill(audio);
        Effects("StarEffect", "Success1", "Success2", "Success3", "Success4", "Success5").effectCamera = uiCamera;
        var canvas = Ui("Canvas", null).transform;
        AndroidSDK();

        var manager = Add<CrossyRoad.GameManager>("GameManager");
        manager.messageBoxPrefab = MessageBoxPrefab();
        // Sprites rank1..rank4 sit at indices 0..3, matching the four background colours on the
        // next line.
        manager.rankSprites = Enumerable.Range(1, 4).Select(i => Sprite("rank" + i)).ToArray();
        manager.rankBgColor = new[] { Color.white, Color.green, Color.blue, Color.yellow };
        manager.qualityCoins = Enumerable.Range(0, 4).Select(i => Sprite("coin" + i)).ToArray();
        var names = new[] { "小鸡", "小鸭", "小狗", "小猫", "兔子", "熊猫", "狐狸", "老虎", "狮子", "独角兽", "飞龙", "凤凰", "机器人" };
        // Ids run r01..r13. Quality is i / 3 + 1: 1 for the first three, 2 for the next three, up
        // to 4 for i 9..11, and the last role gets -1. For example, i = 4 gives id "r05", quality
        // 2 and modelIndex 4.
        manager.roleDataList = names.Select((n, i) => new RoleData { id = "r" + (i + 1).ToString("00"), name = n, headSprite = Sprite("role" + (i + 1)), quality = i == 12 ? -1 : i / 3 + 1, modelIndex = i }).ToList();
        // Head ids are zero-padded to three digits: h001..h008.
        manager.headPicDataList = Enumerable.Range(1, 8).Select(i => new HeadPictureData { id = "h" + i.ToString("000"), name = "头像" + i, headSprite = Sprite("head" + i), outCircleColor = Color.white, insideCircleColor = Color.gray }).ToList();

        // ---- home pages ----
        var home = Ui("Home", canvas);
        var menu = home.AddComponent<CrossyRoad.MenuUIManager>();
        var pages = new List<(string, GameObject[])>();
        var main = Ui("MainMenu", home.transform);
        // The strip hangs under the canvas, not under Home, so it can be listed in both top-level
        // groups.
        var strip = Fill(Ui("PlayerData", canvas).AddComponent<CrossyRoad.PlayerDataUI>()).gameObject;
        // The Start button is the event system's first selection on the home screen.
        events.firstSelectedGameObject = Button("Start", main.transform, "开始游戏", menu.LoadSelectLevel).gameObject;
        Button("Skin", main.transform, "角色", menu.LoadSkin);
        Button("Head", main.transform, "头像", menu.LoadHead);
        menu.luckyBoxesObj = Button("LuckyBoxes", main.transform, "幸运宝箱", menu.LoadLuckyBoxes).gameObject;
        Button("Shop", main.transform, "商店", menu.LoadShop);
        Fill(menu);
        pages.Add(("MainMenu", new[] { main }));

        var nickPage = Ui("Nickname", home.transform);
        var nick = nickPage.AddComponent<CrossyRoad.NicknameUIManager>();
        nick.menuUIManager = menu;
        nick.nicknameTxt = Text("Name", nickPage.transform);
        nick.randomNameObj = Button("Dice", nickPage.transform, "随机", () => nick.RandomName(false)).gameObject;
        nick.shakeTrans = nick.randomNameObj.transform;
        Button("Confirm", nickPage.transform, "确定", nick.Confirm);
        pages.Add(("Nickname", new[] { nickPage }));

        var levels = Ui("SelectLevel", home.transform);
        Button("Play", levels.transform, "出发", () => manager.LoadLevel("Game"));
        Button("Back", levels.transform, "返回", menu.LoadMainMenu);
        pages.Add(("SelectLevel", new[] { levels }));

        var skinPage = Ui("Skin", home.transform);
        var skin = skinPage.AddComponent<CrossyRoad.SkinUIManager>();
        // Makes one hidden model per role, named Model0..Model12. Its index in the array equals
        // the role's modelIndex.
        skin.playerModels = manager.roleDataList.Select(r => { var m = Go("Model" + r.modelIndex, skinPage.transform); m.SetActive(false); return m; }).ToArray();
        skin.groupPrefab = Prefab(() => RoleRow("RoleGroup"));
        Fill(skin);
        Button("Back", skinPage.transform, "返回", menu.LoadMainMenu);
        pages.Add(("Skin", new[] { skinPage }));

        var headPage = Ui("Head", home.transform);
        var head = headPage.AddComponent<CrossyRoad.HeadUIManager>();
        head.headGroupPrefab = Prefab(() => RoleRow("HeadGroup"));
        Fill(head);
        Button("Back", headPage.transform, "返回", menu.LoadMainMenu);
        pages.Add(("Head", new[] { headPage }));

        // The home box panel is named LevelUpDraw but is registered as the LuckyDraw page.
        // RoleDraw notes that the object's name decides whether it opens by itself.
        var drawPage = RoleDraw("LevelUpDraw", home.transform);
        var boxesPage = Ui("LuckyBoxes", home.transform);
        var boxes = boxesPage.AddComponent<CrossyRoad.LuckyBoxesUIManager>();
        boxes.luckDrawObj = drawPage;
        boxes.boxGroupPrefab = Prefab(() =>
        {
            var row = Ui("BoxGroup", null).AddComponent<BoxGroupUI>();
            row.boxes = Enumerable.Range(0, 5).Select(i => Button("Box" + i, row.transform, null).gameObject.AddComponent<BoxUI>()).ToArray();
            return row.gameObject;
        });
        Fill(boxes);
        Button("Back", boxesPage.transform, "返回", menu.LoadMainMenu);
        pages.Add(("LuckyBoxes", new[] { boxesPage }));
        pages.Add(("LuckyDraw", new[] { drawPage }));

        var shopPage = Ui("Shop", home.transform);
        var shop = shopPage.AddComponent<CrossyRoad.ShopUIManager>();
        // Each tuple holds a tool id, a count and a price. The Select index is a fresh parameter
        // for each item, so each button's lambda buys its own entry; for example, Coins1 calls
        // Buy(1) for TOOL2, count 600, price 5.
        shop.shopItems = new[] { ("TOOL1", 100, 1), ("TOOL2", 600, 5), ("TOOL3", 1300, 10) }.Select((it, i) =>
        {
            var item = Button("Coins" + i, shopPage.transform, null, () => shop.Buy(i)).gameObject.AddComponent<CrossyRoad.ShopItem>();
            item.toolId = it.Item1; item.count = it.Item2; item.price = it.Item3;
            return Fill(item);
        }).ToArray();
        // The same shop page has two ways back: from Home it shows this Back button, and from the
        // run it shows BackToGame instead.
        var shopBack = Button("Back", home.transform, "返回", menu.LoadMainMenu).gameObject;
        var gameBack = Go("BackToGame", home.transform).AddComponent<CrossyRoad.ShopBackButton>().gameObject;
        pages.Add(("Shop", new[] { shopPage, shopBack }));
        pages.Add(("ShopFromGame", new[] { shopPage, gameBack }));
        Groups(home, pages.ToArray());

        // ---- the run ----
        var game = Go("Game");
        var ctrl = game.AddComponent<GameCtrl>();
        var player = Go("Player", game.transform).AddComponent<CrossyRoad.Player>();
        // Both the player and each vehicle carry trigger colliders, so a touch between them sends
        // OnTriggerEnter.
        player.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        player.shieldObj = Go("Shield", player.transform);
        player.shieldObj.SetActive(false);
        var roads = Go("Roads", game.transform).AddComponent<RoadsManager>();
        roads.vehicleParent = Go("Vehicles", game.transform).transform;
        roads.vehiclePrefab = Prefab(() =>
        {
            var v = Go("Vehicle").AddComponent<Vehicle>();
            v.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // The seven models start hidden. modelColSize is indexed the same way; the last model
            // gets a zero size, and every centre stays at the array's default zero vector.
            v.modelObjs = new[] { "Car1", "Car2", "Car3", "Bus", "Truck", "Train", "Log" }.Select(n => { var m = Go(n, v.transform); m.SetActive(false); return m; }).ToArray();
            v.modelColSize = new[] { new Vector3(1, 1, 2), new Vector3(1, 1, 2), new Vector3(1, 1, 2), new Vector3(1, 1, 3), new Vector3(1, 1, 3), new Vector3(1, 1, 10), Vector3.zero };
            v.modelColCenter = new Vector3[7];
            return v.gameObject;
        });

        var gameUI = Ui("GameUI", canvas);
        var ui = gameUI.AddComponent<CrossyRoad.GameUIManager>();
        ctrl.uiManager = ui;
        ui.UICamera = uiCamera;
        var buffs = Ui("Buffs", gameUI.transform);

        var startPanel = Ui("StartBuy", gameUI.transform);
        var startBuy = startPanel.AddComponent<StartBuyManager>();
        startBuy.buy1 = Button("BuyShield", startPanel.transform, null, startBuy.BuyShield);
        startBuy.buy2 = Button("BuyDoubleEXP", startPanel.transform, null, startBuy.BuyDoubleEXP);
        startBuy.shieldBuff = Image("ShieldBuff", buffs.transform, "shield").gameObject;
        startBuy.doubleEXPBuff = Image("DoubleEXPBuff", buffs.transform, "doubleEXP").gameObject;
        startBuy.shieldBuff.SetActive(false);
        startBuy.doubleEXPBuff.SetActive(false);
        Button("Start", startPanel.transform, "开始", startBuy.StartGame);
        Fill(startBuy);

        var revivePanel = Ui("Resurgence", gameUI.transform);
        var revive = revivePanel.AddComponent<ResurgenceManager>();
        // The Revive button is the panel's first selection, and the price text is its child.
        revive.firstSelected = Button("Revive", revivePanel.transform, null, revive.BuyResurgence).gameObject;
        revive.priceTxt = Text("Price", revive.firstSelected.transform);
        Button("GiveUp", revivePanel.transform, "放弃", ctrl.GameOver);

        var packet = Ui("RedPacket", gameUI.transform);
        var red = packet.AddComponent<CrossyRoad.RedPacketUIManager>();
        OpenBox(packet, out red.boxTrans, out red.downBoxTrans, out red.decorationTrans, out red.openBoxTm);
        // The reward card sits under the second opening stage, openBoxTm[1].
        red.skinItem = RoleCard("Reward", red.openBoxTm[1].transform);
        Fill(red);
        ui.redPacketObj = packet;

        // The panel named LuckyDraw keeps its box unopened after the shakes: the one in the run.
        var levelUpDraw = RoleDraw("LuckyDraw", gameUI.transform);
        var balancePanel = Ui("GameBalance", gameUI.transform);
        var balance = balancePanel.AddComponent<GameBalanceUIManager>();
        balance.luckyDrawObj = levelUpDraw;
        balance.replayBtnObj = Button("Replay", balancePanel.transform, "再来一局", balance.RestartGame).gameObject;
        Button("SelectLevel", balancePanel.transform, "选择关卡", balance.SelectLevel);
        Button("MainMenu", balancePanel.transform, "主菜单", balance.BackToMainMenu);
        var starR = Image("starR", balancePanel.transform, "star");
        // The star's animation ends with an event that hands the star to FinishStarAnim.
        Scale(starR.gameObject, Vector3.zero, Vector3.one, 0.5f, true).onFinished.AddPersistentListener(balance, "FinishStarAnim", starR.transform);
        Fill(balance);

        var upgrade = Ui("Upgrade", gameUI.transform).AddComponent<CrossyRoad.UpgradeUIManager>();
        // Fill returns the component, so its panelTs can be reached here; the tween's start scale
        // is set to zero after filling.
        Fill(upgrade).panelTs.from = Vector3.zero;
        Fill(ui);
        // Every game panel starts hidden; the groups and scripts decide which one shows.
        foreach (var panel in new[] { startPanel, revivePanel, packet, levelUpDraw, balancePanel, upgrade.gameObject }) panel.SetActive(false);
        Groups(gameUI, ("StartBuy", new[] { startPanel }), ("Resurgence", new[] { revivePanel }), ("RedPacket", new[] { packet }),
            ("GameBalance", new[] { balancePanel }), ("Upgrade", new[] { upgrade.gameObject }), ("LuckyDraw", new[] { levelUpDraw }));
        Groups(manager.gameObject, ("Home", new[] { home, strip }), ("Game", new[] { gameUI, game, strip }));
    }

    /// <summary>A role or head card: a button that clicks and, selected, reports itself.</summary>
    static SkinItemUI RoleCard(string name, Transform parent)
    {
        var b = Button(name, parent, null);
        var card = b.gameObject.AddComponent<SkinItemUI>();
        card.button = b;
        b.onClick.AddPersistentListener(card, "Click");
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.Select };
        entry.callback.AddPersistentListener(card, "OnSelectedGameObject");
        b.gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
        return Fill(card);
    }

    static GameObject RoleRow(string name)
    {
        var row = Ui(name, null).AddComponent<CrossyRoad.SkinGroupUI>();
        // Each row holds six cards, Card0..Card5.
        row.ssUI = Enumerable.Range(0, 6).Select(i => RoleCard("Card" + i, row.transform)).ToArray();
        return row.gameObject;
    }

    /// <summary>A box-opening panel with its three cards; the object's name decides whether it opens by itself.</summary>
    static GameObject RoleDraw(string name, Transform parent)
    {
        var page = Ui(name, parent);
        var draw = page.AddComponent<CrossyRoad.LuckyDrawUIManager>();
        OpenBox(page, out draw.boxTrans, out draw.downBoxTrans, out draw.decorationTrans, out draw.openBoxTm);
        // Under the pop-in light, as in Snaker, so a reopened panel hides the last rewards.
        draw.skinItems = Enumerable.Range(0, 3).Select(i => RoleCard("Card" + i, draw.openBoxTm[1].transform)).ToArray();
        Fill(draw);
        return page;
    }
}
