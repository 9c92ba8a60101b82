using System;
using System.Linq;
using CrossyRoad;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CrossyRoadTests : HostTests
{
    public CrossyRoadTests() : base(null, 4) { }

    string BoxText() => Text("MessageBox(Clone)/Text");
    Transform Player => Engine.Find("Game/Player", true).transform;
    /// <summary>
    /// Path prefix of the role cards in the skin page's scroll list; a role id such as r05 is
    /// appended to it.
    /// </summary>
    const string Roles = "Canvas/Home/Skin/scrollRect/Content/RoleGroup(Clone)/";

    void Open(string name = "小红")
    {
        // The name is stored before loading so the game finds it on load and keeps the nickname
        // dialog closed; passing null leaves the dialog to appear, as the first test expects.
        if (name != null) PlayerPrefs.SetString("CrossyRoad_PlayerName", name);
        host.Load("CrossyRoad");
        host.Wait(0.3f);
    }

    /// <summary>Opens the run from the level page; with start, leaves the boost screen.</summary>
    void Run(bool start = true)
    {
        // Submit passes the menu's first step and Play starts from the level page; the frames
        // after each click let its results appear, and with start false the run stays on the
        // StartBuy boost screen.
        Open();
        host.Button("Submit");
        host.Click("Canvas/Home/SelectLevel/Play");
        host.Frames(3);
        if (start) { host.Click("Canvas/GameUI/StartBuy/Start"); host.Frames(2); }
    }

    /// <summary>A car placed on the player's cell, as the traffic would bring it.</summary>
    void HitByCar()
    {
        // Each call costs the player one hit: the first takes the shield if one is on, otherwise
        // it ends the run, as the shield and revive tests below rely on.
        var car = RoadsManager.Instance.vehiclePool.Pop(true);
        car.Init(0, Player.localPosition, 0);
        host.Touch("Game/Player", "Car");
    }

    [Fact]
    public void TheMenuShowsTheStripAndTheNicknameDialogAndNoBoxesWhileNoneIsHeld()
    {
        // With no stored name the nickname dialog opens, and confirming it stores some non-empty
        // name.
        Open(null);
        Assert.True(Shown("Canvas/Home/Nickname"));
        Assert.False(Shown("Canvas/Home/MainMenu/LuckyBoxes"));
        host.Click("Canvas/Home/Nickname/Confirm");
        Assert.False(string.IsNullOrEmpty(GameData.PlayerName));

        // Seeded values: 3100 experience is shown as level 2 and head h002 as sprite head2; coins
        // were never set, so 200 is the starting amount the strip shows.
        PlayerPrefs.SetInt("CrossyRoad_Experience", 3100);
        PlayerPrefs.SetString("CrossyRoad_CurrentHead", "h002");
        Open();
        string show = Show();
        Assert.Contains("Canvas/PlayerData/nameTxt: \"小红\"", show);
        Assert.Contains("Canvas/PlayerData/levelTxt: \"等级：2\"", show);
        Assert.Contains("Canvas/PlayerData/coinTxt: \"金币：200\"", show);
        Assert.Contains("Canvas/PlayerData/headImg: [sprite head2]", show);
        Assert.False(Shown("Canvas/Home/Nickname"));
    }

    [Fact]
    public void AFailedStartCheckShowsTheRestartBoxAfterAReloadAndItsOkQuits()
    {
        // The scene is loaded twice before the answers arrive; "ok" raises no message box, while
        // "fail" opens one with no Cancel button whose Submit sets Engine.QuitRequested.
        Open();
        Open();
        host.Send("AndroidSDKManager", "InitIntent", "ok");
        Assert.Null(MessageBox.instance);
        host.Send("AndroidSDKManager", "InitIntent", "fail");
        Assert.Contains("AndroidSDKManager/Canvas/MessageBox(Clone)/Text: \"为了更好游戏体验，请重新启动游戏。\"", Show());
        Assert.DoesNotContain("MessageBox(Clone)/Cancel", Show());
        Assert.False(Engine.QuitRequested);
        host.Button("Submit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RolesAreBoughtForTheirPriceEquippedAndPreviewed()
    {
        PlayerPrefs.SetInt("CrossyRoad_GameCoin", 1000);
        Open();
        host.Click("Canvas/Home/MainMenu/Skin");
        host.Wait(0.1f);
        Assert.Contains("Canvas/Home/Skin/skinNumTxt: \"<color=#3DBFC2FF>1</color><color=#FF5C38FF>/13</color>\"", Show());
        Assert.Contains("Canvas/Home/Skin/rankImg: [sprite rank1]", Show());
        // Select focuses a card without clicking it, which previews the role: r05 shows Model4.
        host.Select(Roles + "r05");
        Assert.True(Shown("Canvas/Home/Skin/Model4"));
        // With 1000 coins, r05's box shows its price of 800; OK buys and equips it, leaving 1000 -
        // 800 = 200, and the owned count goes from 1 to 2 of 13.
        host.Click(Roles + "r05");
        Assert.Contains("800", BoxText());
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal(200, GameData.GameCoin);
        Assert.True(GameData.CheckRoleIsOwner("r05"));
        Assert.Equal("r05", GameData.CurrentRole);
        Assert.Contains("Canvas/Home/Skin/skinNumTxt: \"<color=#3DBFC2FF>2</color><color=#FF5C38FF>/13</color>\"", Show());

        // An owned role equips on one click with no box; r08 costs more than the 200 left, so
        // confirming it opens the not-enough-coins box, whose OK opens the shop without spending.
        host.Click(Roles + "r01");
        Assert.Equal("r01", GameData.CurrentRole);
        host.Click(Roles + "r08");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal("金币不足，是否前往金币商店？", BoxText());
        host.Click("MessageBox(Clone)/OK");
        host.Wait(0.3f);
        Assert.True(Shown("Canvas/Home/Shop"));
        Assert.Equal(200, GameData.GameCoin);
    }

    [Fact]
    public void AnOwnedHeadIsEquippedAndTheStripFollows()
    {
        PlayerPrefs.SetString("CrossyRoad_HeadOwner", "h001,h005");
        Open();
        host.Click("Canvas/Home/MainMenu/Head");
        // Owned heads are h001 and h005: clicking the unowned h003 keeps h001 equipped, h005
        // equips at once, and Back refreshes the strip to head5.
        host.Click("Canvas/Home/Head/scrollRect/Content/HeadGroup(Clone)/h003");
        Assert.Equal("h001", GameData.CurrentHead);
        host.Click("Canvas/Home/Head/scrollRect/Content/HeadGroup(Clone)/h005");
        Assert.Equal("h005", GameData.CurrentHead);
        host.Click("Canvas/Home/Head/Back");
        Assert.Contains("Canvas/PlayerData/headImg: [sprite head5]", Show());
    }

    [Fact]
    public void PurchasesAndTheLicenceCheckAnswerUnpaid()
    {
        Open();
        var sdk = UnityEngine.Object.FindObjectOfType<AndroidSDKManager>();
        string result = null;
        // With no payment answer set, Buy and CheckAuth each call their failure callback by the
        // next frame; once Answer returns PaySuccess, the same Buy calls its success callback.
        sdk.Buy("TOOL6", () => result = "paid", () => result = "failed", () => result = "cancelled");
        host.Frames(1);
        Assert.Equal("failed", result);
        result = null;
        sdk.CheckAuth("AUTH", () => result = "paid", () => result = "failed", null);
        host.Frames(1);
        Assert.Equal("failed", result);

        AndroidActivity.Answer = (method, id) => "PaySuccess";
        sdk.Buy("TOOL6", () => result = "paid", () => result = "failed", null);
        host.Frames(1);
        Assert.Equal("paid", result);
    }

    [Fact]
    public void AnUnpaidCoinPackChangesNothingAndEscapeFromTheGameShopGoesBackToTheRun()
    {
        Open();
        host.Click("Canvas/Home/MainMenu/Shop");
        // The coin pack fails with no payment answer, and host.Run refuses a PaySuccess sent to
        // AndroidSDKManager by hand, so coins stay at 200.
        host.Click("Canvas/Home/Shop/Coins1");
        Assert.Equal("购买失败！", BoxText());
        Assert.Throws<ArgumentException>(() => host.Run("send AndroidSDKManager PaySuccess TOOL2"));
        Assert.Equal(200, GameData.GameCoin);

        // startPage is static and set before loading, so this load opens the shop first; Escape
        // from there goes to the StartBuy screen and plays the goback sound.
        CrossyRoad.GameManager.startPage = "ShopFromGame";
        Open();
        Assert.True(Shown("Canvas/Home/Shop"));
        host.Key("Escape");
        Assert.True(Shown("Canvas/GameUI/StartBuy"));
        Assert.Contains("[sound] AudioManager plays goback", Engine.Lines);
    }

    [Fact]
    public void TheFirstRunGetsBothBoostsFreeAndLaterRunsPayFiftyCoins()
    {
        // The first run starts with the shield on and double experience bought, and the shield
        // price label says it is already active.
        Run(false);
        Assert.True(Shown("Game/Player/Shield"));
        Assert.True(GameCtrl.Instance.boughtDoubleEXP);
        Assert.Contains("Canvas/GameUI/StartBuy/shieldPrice: \"祝福已开启\"", Show());

        // The second run charges 50 coins for the shield: 200 - 50 = 150.
        Run(false);
        Assert.False(Shown("Game/Player/Shield"));
        Assert.Contains("Canvas/GameUI/StartBuy/shieldPrice: \"50金币购买\"", Show());
        host.Click("Canvas/GameUI/StartBuy/BuyShield");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal(150, GameData.GameCoin);
        Assert.True(Shown("Game/Player/Shield"));

        // Coins are set to 10 in PlayerPrefs, below the 50 price, so the double-experience
        // purchase is refused and its OK leads to the shop.
        PlayerPrefs.SetInt("CrossyRoad_GameCoin", 10);
        host.Click("Canvas/GameUI/StartBuy/BuyDoubleEXP");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal("金币不足，是否前往金币商店？", BoxText());
        host.Click("MessageBox(Clone)/OK");
        host.Wait(0.3f);
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/Shop"));
        // GameCtrl.Instance may be gone once the shop opens, so a null instance counts as not
        // bought.
        Assert.False(GameCtrl.Instance == null ? false : GameCtrl.Instance.boughtDoubleEXP);
    }

    [Fact]
    public void TheRunHopsSendsVehiclesAcrossAndACarEndsItOrBreaksTheShield()
    {
        Run();
        Assert.True(GameCtrl.Instance.gameState.CheckIsInGame());
        // Down at the start does not move the player. Up adds 1 to x and Left adds 1 to z, while
        // Down and Right take them back: Up, Up, Left gives (2,0,1), then Down, Right gives
        // (1,0,0).
        host.Key("DownArrow");
        Assert.Equal(Vector3.zero, Player.localPosition);
        host.Key("UpArrow");
        host.Key("UpArrow");
        host.Key("LeftArrow");
        Assert.Equal(new Vector3(2, 0, 1), Player.localPosition);
        host.Key("DownArrow");
        host.Key("RightArrow");
        Assert.Equal(new Vector3(1, 0, 0), Player.localPosition);
        host.Wait(4);
        var vehicles = RoadsManager.Instance.vehiclePool.UsingList;
        Assert.NotEmpty(vehicles);
        // Vehicles named Wood are skipped; within half a second any other vehicle's z must change,
        // so traffic moves along z.
        var moving = vehicles.First(v => v.name != "Wood");
        var z = moving.transform.localPosition.z;
        host.Wait(0.5f);
        Assert.NotEqual(z, moving.transform.localPosition.z);
        // Ten hops take x from 1 to 11; no vehicle in use may then lie 6 or more rows behind the
        // player.
        for (int i = 0; i < 10; i++) host.Key("UpArrow");
        host.Frames(2);
        Assert.DoesNotContain(vehicles, v => Player.localPosition.x - v.transform.localPosition.x >= 6);

        // The first run's free shield absorbs the first hit; the second ends the run and opens
        // Resurgence, after which Up no longer moves the player from x = 11.
        HitByCar();
        Assert.False(Shown("Game/Player/Shield"));
        Assert.True(GameCtrl.Instance.gameState.CheckIsInGame());
        HitByCar();
        Assert.False(GameCtrl.Instance.gameState.CheckIsInGame());
        Assert.True(Shown("Canvas/GameUI/Resurgence"));
        host.Key("UpArrow");
        Assert.Equal(11, Player.localPosition.x);
    }

    [Fact]
    public void ReviveIsFreeThenTwentyCoinsThenPaidAndReviveContinuesTheRun()
    {
        Run();
        // Two hits because the first run's shield takes one; the free revive clears vehicles
        // within one row of the player's x, and the player, still at 0, hops to 1.
        HitByCar();
        HitByCar();
        Assert.Contains("Canvas/GameUI/Resurgence/Revive/Price: \"免费复活\"", Show());
        host.Click("Canvas/GameUI/Resurgence/Revive");
        Assert.True(GameCtrl.Instance.gameState.CheckIsInGame());
        Assert.Empty(RoadsManager.Instance.vehiclePool.UsingList.Where(v => Mathf.Abs(v.transform.localPosition.x - Player.localPosition.x) <= 1));
        host.Key("UpArrow");
        Assert.Equal(1, Player.localPosition.x);

        // The shield is spent, so one hit now ends the run; the second revive costs 20 coins, 200
        // - 20 = 180.
        HitByCar();
        Assert.Contains("Canvas/GameUI/Resurgence/Revive/Price: \"花费20金币复活\"", Show());
        host.Click("Canvas/GameUI/Resurgence/Revive");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal(180, GameData.GameCoin);
        Assert.True(GameCtrl.Instance.gameState.CheckIsInGame());

        // The third revive needs a payment: with no answer the run stays over with the panel open
        // until Answer returns PaySuccess and the same click revives.
        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/Revive");
        host.Frames(2);
        Assert.False(GameCtrl.Instance.gameState.CheckIsInGame());
        Assert.True(Shown("Canvas/GameUI/Resurgence"));
        // The paid revive's answer comes only from the payment side.
        Assert.Throws<ArgumentException>(() => host.Run("send Canvas/GameUI/Resurgence ApplyResurgence"));
        Assert.True(Shown("Canvas/GameUI/Resurgence"));
        AndroidActivity.Answer = (method, id) => "PaySuccess";
        host.Click("Canvas/GameUI/Resurgence/Revive");
        host.Frames(2);
        Assert.True(GameCtrl.Instance.gameState.CheckIsInGame());

        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/GiveUp");
        Assert.True(Shown("Canvas/GameUI/GameBalance"));
    }

    [Fact]
    public void ALongRunOpensTheRedPacketWhileTimeStopsThenTheResult()
    {
        Run();
        // A hundred hops score 100; giving up opens the red packet with timeScale at 0 and the
        // best score saved as 100.
        for (int i = 0; i < 100; i++) host.Key("UpArrow");
        HitByCar();
        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/GiveUp");
        Assert.True(Shown("Canvas/GameUI/RedPacket"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(100, PlayerPrefsManager.CrossyRoadPrefs.LoadBestScore());
        int coins = GameData.GameCoin;
        // Ten seconds later the packet has closed by itself and time runs again; its reward may be
        // coins, a role or a head, so any of the three counts growing passes.
        host.Wait(10);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/GameUI/RedPacket"));
        Assert.True(Shown("Canvas/GameUI/GameBalance"));
        Assert.True(GameData.GameCoin > coins || GameData.GetRoleOwnerCount() > 1 || GameData.GetHeadOwnerCount() > 1);
    }

    [Fact]
    public void AnOwnedRoleInTheStoppedRedPacketTurnsIntoItsCoinCard()
    {
        Run();
        // The card is given roleDataList[0], which the test expects to be owned already; after 1.5
        // s its name text shows 10 coins instead of the role.
        GameCtrl.Instance.uiManager.OpenRedPacket(false);
        host.Frames(1);
        Assert.Equal(0, Time.timeScale);
        var card = Engine.Find("Canvas/GameUI/RedPacket/Light/Reward", false).GetComponent<SkinItemUI>();
        card.SetRoleInLuckyDraw(CrossyRoad.GameManager.Instance.roleDataList[0]);
        host.Wait(1.5f);
        Assert.Contains("金币：10", card.nameTxt.text);

        // A second packet shows no reward until it opens.
        host.Wait(10);
        // The ten-second wait above lets the first packet finish and close before a second one
        // opens.
        GameCtrl.Instance.uiManager.OpenRedPacket(false);
        host.Frames(1);
        Assert.DoesNotContain("Canvas/GameUI/RedPacket/Light/", Show());
        host.Button("Submit");
        host.Wait(1);
        Assert.Contains("Canvas/GameUI/RedPacket/Light/", Show());
    }

    [Fact]
    public void TheResultFillsTheBarLevelsUpWithABoxThatTheMenuOpens()
    {
        // Roles r01 to r12 are owned, six boxes are held and experience starts at 1400; twelve
        // hops at 10 each, doubled on the first run, add 240 and reach 1640, a new level.
        PlayerPrefs.SetString("CrossyRoad_RoleOwner", string.Join(",", Enumerable.Range(1, 12).Select(i => "r" + i.ToString("00"))));
        PlayerPrefs.SetInt("CrossyRoad_BoxCount", 6);
        PlayerPrefs.SetInt("CrossyRoad_Experience", 1400);
        Run();
        for (int i = 0; i < 12; i++) host.Key("UpArrow");
        HitByCar();
        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/GiveUp");
        Assert.Equal(1400 + 12 * 10 * 2, GameData.experience);
        Assert.Contains("Canvas/GameUI/GameBalance/scoreTxt: \"奔跑的距离：12步\"", Show());
        // The level-up panel shows first and the lucky draw follows; the new level's box raises
        // the count from 6 to 7, and Replay ends up selected.
        host.Wait(1);
        Assert.True(Shown("Canvas/GameUI/Upgrade"));
        host.Wait(3.2f);
        Assert.True(Shown("Canvas/GameUI/LuckyDraw"));
        // In the run the box is kept: the panel closes unopened after its shakes.
        host.Wait(10);
        Assert.False(Shown("Canvas/GameUI/LuckyDraw"));
        Assert.Equal(7, GameData.BoxCount);
        Assert.Equal(1640, GameData.Experience);
        Assert.Contains("selected: Canvas/GameUI/GameBalance/Replay", Show());

        host.Click("Canvas/GameUI/GameBalance/MainMenu");
        host.Frames(2);
        // With seven boxes held, the menu now shows the LuckyBoxes entry, unlike the first test
        // where none are held.
        Assert.Contains("Canvas/Home/MainMenu/LuckyBoxes/Text: \"幸运宝箱\"", Show());
        host.Click("Canvas/Home/MainMenu/LuckyBoxes");
        host.Wait(0.2f);
        // Five boxes to a row.
        Assert.Equal(2, Engine.Find("Canvas/Home/LuckyBoxes/scrollRect/Content", false).GetComponentsInChildren<BoxGroupUI>().Length);
        // Boxes are opened, at most seven times, until coins have risen above 200 and a second
        // head is owned; each opening waits 1 s for its rewards and 4 s more for the panel.
        for (int i = 0; i < 7 && (GameData.GameCoin == 200 || GameData.GetHeadOwnerCount() == 1); i++)
        {
            host.Click("Canvas/Home/LuckyBoxes/scrollRect/Content/BoxGroup(Clone)/Box0");
            // The last box's rewards stay hidden until this one opens.
            Assert.DoesNotContain("Canvas/Home/LevelUpDraw/Light/", Show());
            host.Button("Submit");
            host.Wait(1);
            Assert.Contains("Canvas/Home/LevelUpDraw/Light/", Show());
            host.Wait(4);
        }
        Assert.True(GameData.BoxCount < 7);
        Assert.True(GameData.GetHeadOwnerCount() > 1);
        // Every role is owned already, so a drawn role pays its coins, and the strip shows them.
        Assert.True(GameData.GameCoin > 200);
        Assert.Contains("Canvas/PlayerData/coinTxt: \"金币：" + GameData.GameCoin + "\"", Show());
    }

    [Fact]
    public void ReplayReloadsIntoTheRunAndMainMenuToTheMenu()
    {
        PlayerPrefs.SetInt("CrossyRoad_Experience", 1400);
        Run();
        for (int i = 0; i < 12; i++) host.Key("UpArrow");
        HitByCar();
        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/GiveUp");
        // Replay lands on the StartBuy screen of a new run, not on the Home menu.
        host.Click("Canvas/GameUI/GameBalance/Replay");
        host.Frames(3);
        // Leaving before the bar reaches the new level still grants its box.
        Assert.Equal(1640, GameData.Experience);
        Assert.Equal(1, GameData.BoxCount);
        Assert.True(Shown("Canvas/GameUI/StartBuy"));
        Assert.False(Shown("Canvas/Home"));
        // This is the second run, so there is no free shield and one hit ends it; SelectLevel then
        // goes back to the level page.
        host.Click("Canvas/GameUI/StartBuy/Start");
        HitByCar();
        host.Click("Canvas/GameUI/Resurgence/GiveUp");
        host.Click("Canvas/GameUI/GameBalance/SelectLevel");
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/SelectLevel"));
    }
}
