/*
 * Builds the Snaker scene. It sets up camera, audio, effects and canvas, then a GameManager filled
 * with skin, head-picture, rank and quality data. Next it creates the home pages, each collected
 * as a (name, objects) pair and passed to Groups on the home canvas. Last, SnakerMatch builds the
 * match. ModePage, SkinCard, SkinRow, CoinLabel and OpenBox are shared builders, and SkinCard and
 * OpenBox are also used by the red-packet panel in SnakerMatch. The closing Groups call on the
 * manager's object pairs "Home" with the home canvas and background, and "Game" with the game UI
 * and the game root.
 */
using System.Collections.Generic;
using System.Linq;
using Snaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>Snaker: one scene with the "Home" pages and the "Game" match.</summary>
    static void Snaker()
    {
        // The same camera is set as the effects camera and passed to the match, where it follows
        // the player.
        var cam = Camera(16);
        var es = EventSystem();
        var audio = Add<Snaker.AudioManager>("AudioManager");
        Audio(audio.gameObject, out audio.musicAS);
        Fill(audio);
        Effects("Success1", "Success2", "Success3", "Success4", "Success5", "StarEffect").effectCamera = cam;
        var canvas = Ui("Canvas", null).transform;
        AndroidSDK();

        var manager = Add<GameManager>("GameManager");
        Fill(manager);
        manager.messageBoxPrefab = MessageBoxPrefab();
        // There are four rank sprites and four rank colours, and five entries each for the quality
        // coin, border, bag and package-border sprites and colours, indexed 0 to 4.
        manager.rankSprites = Enumerable.Range(1, 4).Select(i => Sprite("rank" + i)).ToArray();
        manager.rankBgColor = new[] { Color.white, Color.green, Color.blue, Color.yellow };
        manager.qualityCoins = Enumerable.Range(0, 5).Select(i => Sprite("coin" + i)).ToArray();
        manager.borderSprites = Enumerable.Range(0, 5).Select(i => Sprite("border" + i)).ToArray();
        manager.packageBagSprites = Enumerable.Range(0, 5).Select(i => Sprite("bag" + i)).ToArray();
        manager.packageBorderSprites = Enumerable.Range(0, 5).Select(i => Sprite("packageBorder" + i)).ToArray();
        manager.packageLineColor = new[] { Color.white, Color.white, Color.white, Color.white, Color.white };
        var names = new[] { "小绿", "小黄", "小蓝", "斑马", "西瓜", "火龙", "星空", "熊猫", "彩虹", "金龙", "冰龙", "神龙" };
        // There are twelve skins, and quality = i / 3 + 1 groups them in threes as qualities 1 to
        // 4. For example, i = 4 gives id "s05", quality 2, sprites body5a, body5b and face5, and
        // addColor false because 4 is even.
        manager.snakerDataList = names.Select((n, i) => new SnakerData
        {
            id = "s" + (i + 1).ToString("00"), name = n, quality = i / 3 + 1, body1 = Sprite("body" + (i + 1) + "a"), body2 = Sprite("body" + (i + 1) + "b"),
            faceSprite = Sprite("face" + (i + 1)), addColor = i % 2 == 1, bodyColor1 = Color.white, bodyColor2 = Color.gray,
        }).ToList();
        // Head picture ids run "h001" to "h008", with sprites head1 to head8.
        manager.headPicDataList = Enumerable.Range(1, 8).Select(i => new HeadPictureData { id = "h" + i.ToString("000"), name = "头像" + i, headSprite = Sprite("head" + i), outCircleColor = Color.white, insideCircleColor = Color.gray }).ToList();

        // ---- home pages ----
        var home = Ui("Home", canvas);
        var menu = home.AddComponent<Snaker.MenuUIManager>();
        manager.menuUIManager = menu;
        // The background is a scene-level SpriteRenderer, not a canvas child. It is hidden and
        // shown with the "Home" group at the end.
        menu.bgSR = Add<SpriteRenderer>("Background");
        // Each page is added as a name and its objects, then passed to Groups on home in one call.
        var pages = new List<(string, GameObject[])>();

        var mainPage = Ui("MainMenu", home.transform);
        Fill(Ui("Header", mainPage.transform).AddComponent<PlayerDataUI>());
        // The main menu's snake tweens are set to an empty array.
        Fill(mainPage.AddComponent<Snaker.MainMenuUIManager>()).snakerTs = new TweenPos[0];
        Button("Start", mainPage.transform, "开始游戏", menu.LoadSelectLevel);
        Button("Skin", mainPage.transform, "皮肤", menu.LoadSkin);
        Button("Head", mainPage.transform, "头像", menu.LoadHead);
        // Only the lucky-boxes button's object is stored on the menu; the other buttons are wired
        // and not kept.
        menu.luckyBoxesObj = Button("LuckyBoxes", mainPage.transform, "幸运宝箱", menu.LoadLuckyBoxes).gameObject;
        Button("Shop", mainPage.transform, "商店", menu.LoadShop);
        Fill(menu);
        Fill(Ui("Strength", mainPage.transform).AddComponent<StrengthDataUI>());
        pages.Add(("MainMenu", new[] { mainPage }));

        var nickPage = Ui("Nickname", home.transform);
        var nick = nickPage.AddComponent<NicknameUIManager>();
        nick.nicknameTxt = Text("Name", nickPage.transform);
        // The dice calls RandomName(false), and the same button's transform is used as the shake
        // target.
        nick.randomNameObj = Button("Dice", nickPage.transform, "随机", () => nick.RandomName(false)).gameObject;
        nick.shakeTrans = nick.randomNameObj.transform;
        Button("Confirm", nickPage.transform, "确定", nick.Confirm);
        pages.Add(("Nickname", new[] { nickPage }));

        // A card with mode NULL acts as a chapter card. Here the first page offers ENDLESS plus
        // chapters 2 and 3, whose pages are the next two entries.
        pages.Add(("SelectLevel", new[] { ModePage("SelectLevel", home.transform, (global::Snaker.GameController.GameMode.ENDLESS, 1), (global::Snaker.GameController.GameMode.NULL, 2), (global::Snaker.GameController.GameMode.NULL, 3)) }));
        pages.Add(("Chapter2", new[] { ModePage("Chapter2", home.transform, (global::Snaker.GameController.GameMode.TIME, 2), (global::Snaker.GameController.GameMode.SCORE, 2), (global::Snaker.GameController.GameMode.COMPETITION, 2)) }));
        pages.Add(("Chapter3", new[] { ModePage("Chapter3", home.transform, (global::Snaker.GameController.GameMode.FFA, 3), (global::Snaker.GameController.GameMode.SURVIVAL, 3)) }));

        var skinPage = Ui("Skin", home.transform);
        var skin = Fill(skinPage.AddComponent<SkinUIManager>());
        // Each skin or head row comes from a prefab that SkinRow builds with six cards.
        skin.snakerGroupPrefab = Prefab(() => SkinRow("SkinGroup"));
        skinPage.AddComponent<BackButton>();
        pages.Add(("Skin", new[] { skinPage }));

        var headPage = Ui("Head", home.transform);
        var head = Fill(headPage.AddComponent<HeadUIManager>());
        head.headGroupPrefab = Prefab(() => SkinRow("HeadGroup"));
        headPage.AddComponent<BackButton>();
        pages.Add(("Head", new[] { headPage }));

        var drawPage = Ui("LuckyDraw", home.transform);
        var draw = drawPage.AddComponent<LuckyDrawUIManager>();
        // OpenBox fills the draw manager's box, base, decoration and tween fields through out
        // parameters.
        OpenBox(draw.gameObject, out draw.boxTrans, out draw.downBoxTrans, out draw.decorationTrans, out draw.openBoxTm);
        // The reward cards pop in with the light, whose scale OnEnable rewinds, so a reopened panel hides the last rewards.
        draw.snakerSkins = Enumerable.Range(0, 3).Select(i => SkinCard("Card" + i, draw.openBoxTm[1].transform)).ToArray();
        draw.coinDataUI = CoinLabel(drawPage.transform);
        Fill(draw);

        var boxesPage = Ui("LuckyBoxes", home.transform);
        var boxes = Fill(boxesPage.AddComponent<LuckyBoxesUIManager>());
        // The boxes page keeps the draw page object; both pages are registered separately below.
        boxes.luckDrawObj = drawPage;
        boxes.boxGroupPrefab = Prefab(() =>
        {
            var row = Ui("BoxGroup", null).AddComponent<BoxGroupUI>();
            // Each box row holds five Buttons with a BoxUI component and the "box" sprite.
            row.boxes = Enumerable.Range(0, 5).Select(i => Button("Box" + i, row.transform, null).gameObject.AddComponent<BoxUI>()).ToArray();
            foreach (var b in row.boxes) b.GetComponent<Button>().image.sprite = Sprite("box");
            return row.gameObject;
        });
        boxesPage.AddComponent<BackButton>();
        pages.Add(("LuckyBoxes", new[] { boxesPage }));
        pages.Add(("LuckyDraw", new[] { drawPage }));

        var shopPage = Ui("Shop", home.transform);
        var shop = shopPage.AddComponent<ShopUIManager>();
        shop.coinDataUI = CoinLabel(shopPage.transform);
        shop.strengthDataUI = Fill(Ui("Strength", shopPage.transform).AddComponent<StrengthDataUI>());
        // Each tuple is (toolId, count, price), and Select's index goes to Buy. For example, i = 2
        // is "TOOL3" with count 1300 and price 10.
        shop.shopItems = new[] { ("TOOL1", 100, 1), ("TOOL2", 600, 5), ("TOOL3", 1300, 10), ("TOOL4", 3000, 20) }.Select((it, i) =>
        {
            var item = Button("Coins" + i, shopPage.transform, null, () => shop.Buy(i)).gameObject.AddComponent<ShopItem>();
            item.toolId = it.Item1; item.count = it.Item2; item.price = it.Item3;
            return Fill(item);
        }).ToArray();
        // i is copied into n because every closure in a for loop would otherwise capture the one
        // shared loop variable and call BuyPackage(4). With the copy, Package1 to Package3 call 1
        // to 3.
        for (int i = 1; i <= 3; i++) { int n = i; Button("Package" + i, shopPage.transform, "礼包" + i, () => shop.BuyPackage(n)); }
        Fill(shop);
        var shopBack = Go("Back", home.transform).AddComponent<BackButton>();
        var shopGameBack = Go("BackToGame", home.transform).AddComponent<ShopBackButton>();
        // "Shop" and "ShopFromGame" show the same shop page with different back objects:
        // BackButton from the menu and ShopBackButton from the game.
        pages.Add(("Shop", new[] { shopPage, shopBack.gameObject }));
        pages.Add(("ShopFromGame", new[] { shopPage, shopGameBack.gameObject }));

        var packagePage = Ui("ShopPackage", home.transform);
        var package = packagePage.AddComponent<ShopPackageUIManager>();
        package.skins = Enumerable.Range(0, 4).Select(i => Fill(Ui("Reward" + i, packagePage.transform).AddComponent<SnakerSkinInPackage>())).ToArray();
        OpenBox(packagePage, out package.boxTrans, out package.downBoxTrans, out package.decorationTrans, out package.openBoxTm);
        package.coinDataUI = shop.coinDataUI;
        Fill(package);
        pages.Add(("ShopPackage", new[] { packagePage }));
        Groups(home, pages.ToArray());

        // ---- the match ----
        var game = Go("Game");
        var gameUI = Ui("GameUI", canvas);
        SnakerMatch(game, gameUI, cam);
        // The manager's object owns the two top-level groups, and the background goes with "Home".
        Groups(manager.gameObject, ("Home", new[] { home, menu.bgSR.gameObject }), ("Game", new[] { gameUI, game }));
    }

    /// <summary>A mode page: its cards (mode, chapter) at 580 apart, the OK button and the back key.</summary>
    static GameObject ModePage(string name, Transform parent, params (global::Snaker.GameController.GameMode mode, int chapter)[] cards)
    {
        // The page's SelectLevelUIManager receives one ModeUI per card, in the order the cards are
        // given.
        var page = Ui(name, parent);
        var select = page.AddComponent<SelectLevelUIManager>();
        select.modeUI = cards.Select((c, i) =>
        {
            // A NULL-mode card is named "Chapter" plus its chapter, for example "Chapter2"; any
            // other card takes the mode's name.
            var card = Image((c.mode == global::Snaker.GameController.GameMode.NULL ? "Chapter" + c.chapter : c.mode.ToString()), page.transform, "mode").gameObject.AddComponent<ModeUI>();
            // With fewer than three cards they sit at 0, 580, and so on. With three or more, the
            // last one moves to -580, so three cards lie at 0, 580 and -580.
            card.transform.localPosition = new Vector3(cards.Length < 3 ? i * 580 : (i == cards.Length - 1 && cards.Length > 2 ? -580 : i * 580), 0, 0);
            card.gameMode = c.mode;
            card.gameChapter = c.chapter;
            card.eyelipAnims = new[] { Image("EyelidL", card.transform).gameObject.AddComponent<AutoPlayAnim>(), Image("EyelidR", card.transform).gameObject.AddComponent<AutoPlayAnim>() };
            // Both eyelids cycle open, half, closed, half, so the half frame plays on the way down
            // and on the way up.
            foreach (var eyelid in card.eyelipAnims) eyelid.frames = new[] { Sprite("eyelidOpen"), Sprite("eyelidHalf"), Sprite("eyelidClosed"), Sprite("eyelidHalf") };
            return Fill(card);
        }).ToArray();
        select.okObj = Button("OK", page.transform, "开始", select.StartGame).gameObject;
        Fill(select);
        // The first page gets BackButton; the chapter pages get LevelBackButton.
        if (name == "SelectLevel") page.AddComponent<BackButton>();
        else page.AddComponent<LevelBackButton>();
        return page;
    }

    /// <summary>A skin card: a button that clicks and, selected, reports itself.</summary>
    static SnakerSkin SkinCard(string name, Transform parent)
    {
        var b = Button(name, parent, null);
        var card = b.gameObject.AddComponent<SnakerSkin>();
        card.button = b;
        // The click and select handlers are given as method-name strings on the card, "Click" and
        // "OnSelectedGameObject".
        b.onClick.AddPersistentListener(card, "Click");
        var trigger = b.gameObject.AddComponent<EventTrigger>();
        // An EventTrigger entry for Select makes the card's OnSelectedGameObject run when the
        // button becomes the selected object.
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.Select };
        entry.callback.AddPersistentListener(card, "OnSelectedGameObject");
        trigger.triggers.Add(entry);
        return Fill(card);
    }

    static GameObject SkinRow(string name)
    {
        var row = Ui(name, null).AddComponent<SkinGroupUI>();
        // A row always holds six cards, named Card0 to Card5.
        row.ssUI = Enumerable.Range(0, 6).Select(i => SkinCard("Card" + i, row.transform)).ToArray();
        return row.gameObject;
    }

    static CoinDataUI CoinLabel(Transform parent)
    {
        var coin = Ui("Coins", parent).AddComponent<CoinDataUI>();
        coin.coinTxt = Text("Text", coin.transform);
        return coin;
    }

    /// <summary>The chest of a reward panel: a lid and a base, the decoration, a pop-in tween and a lid tween.</summary>
    static void OpenBox(GameObject panel, out Transform box, out Transform down, out Transform decoration, out TweenMain[] tweens)
    {
        // The base and decoration are children of the box, so they move with it; the light is a
        // child of the panel.
        box = Image("Box", panel.transform, "box").transform;
        down = Image("Down", box, "boxDown").transform;
        decoration = Image("Decoration", box, "decoration").transform;
        var lid = Image("Up", box, "boxUp").gameObject.AddComponent<TweenPos>();
        // The lid tween moves the lid to (0, 100, 0) over 0.3 s, and the light scales up from
        // zero. Both start disabled.
        lid.to = new Vector3(0, 100, 0); lid.duration = 0.3f; lid.enabled = false;
        var pop = Image("Light", panel.transform, "light").gameObject.AddComponent<TweenScale>();
        pop.from = Vector3.zero; pop.duration = 0.3f; pop.enabled = false;
        // The order is lid, then light. Callers parent reward cards to element [1], the light's
        // tween.
        tweens = new TweenMain[] { lid, pop };
    }
}
