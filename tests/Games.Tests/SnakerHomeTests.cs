/*
 * Drives the Snaker home scene through the test host and checks the results in GameData,
 * PlayerPrefs, the Show() text dump and the engine log. Most tests seed PlayerPrefs, load the
 * scene through Open or host.Load, then click, select or press keys. Open writes the player name
 * unless it is null, so a null name starts the scene as a first launch. OkBox and BoxText act on
 * the one message box clone. The tests cover stamina refill, nickname choice, header values, the
 * mode carousel, skins and heads, lucky boxes, the shop and back-key navigation.
 */
using System;
using System.Linq;
using Snaker;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SnakerHomeTests : HostTests
{
    public SnakerHomeTests() : base(null, 5) { }

    /// <summary>
    /// Path prefix of the skin cards under the skin list's content. A card id such as s01 is
    /// appended to it to address one card.
    /// </summary>
    const string Skins = "Canvas/Home/Skin/scrollRect/Content/SkinGroup(Clone)/";

    /// <summary>Opens the scene for a player who already has a name.</summary>
    void Open(string name = "小明")
    {
        // Passing null leaves the key unset, which is how the nickname test gets the first-start
        // page.
        if (name != null) PlayerPrefs.SetString("Snaker_PlayerName", name);
        host.Load("Snaker");
        host.Wait(0.5f);
    }

    void OkBox() => host.Click("MessageBox(Clone)/OK");
    /// <summary>
    /// The path names a single MessageBox(Clone), so only one box is expected to be open at a time.
    /// </summary>
    string BoxText() => Engine.Find("MessageBox(Clone)/Text", false).GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void StaminaRefillsOnANewDayAndTheStartPageOpens()
    {
        // Stamina is 3 and the last login was yesterday, so opening the scene is expected to
        // refill it to the maximum of 10, shown as 10/10 in the header.
        PlayerPrefs.SetFloat("Snaker_Strength", 3);
        PlayerPrefs.SetString("Snaker_LastLoginTime", DateTime.Today.AddDays(-1).ToString());
        Open();
        Assert.Equal(10, GameData.Strength);
        Assert.Contains("Canvas/Home/MainMenu/Header/strengthTxt: \"体力剩余:10/10\"", Show());
        Assert.Contains("[sound] Music plays menuMusic (loop)", Engine.Lines);

        // Backgrounded yesterday, resumed today.
        PlayerPrefs.SetFloat("Snaker_Strength", 3);
        PlayerPrefs.SetString("Snaker_LastLoginTime", DateTime.Today.AddDays(-1).ToString());
        // The same refill is expected on resume, without a reload: GameManager receives
        // OnApplicationPause with "false".
        host.Send("GameManager", "OnApplicationPause", "false");
        Assert.Equal(10, GameData.Strength);

        // No refill is expected on this reload, because the resume above already counted as
        // today's login. Setting GameManager.startPage makes the scene open on the Chapter2 page
        // instead of the main menu.
        PlayerPrefs.SetFloat("Snaker_Strength", 3);
        GameManager.startPage = "Chapter2";
        host.Load("Snaker");
        host.Wait(0.5f);
        Assert.Equal(3, GameData.Strength);
        Assert.True(Shown("Canvas/Home/Chapter2"));
    }

    [Fact]
    public void AFirstStartAsksForANicknameTheDiceRerollsAndConfirmSavesIt()
    {
        // With no stored name, the nickname page opens over the main menu and the dice button gets
        // the initial selection.
        Open(null);
        Assert.True(Shown("Canvas/Home/Nickname"));
        Assert.True(Shown("Canvas/Home/MainMenu"));
        // name.txt under Resources.Root is split on newlines. Both the first name shown and the
        // rerolled one must be lines of that file.
        var list = System.IO.File.ReadAllText(System.IO.Path.Combine(Resources.Root, "name.txt")).Split('\n');
        string first = Engine.Find("Canvas/Home/Nickname/Name", false).GetComponent<UnityEngine.UI.Text>().text;
        Assert.Contains(first, list);
        Assert.Contains("selected: Canvas/Home/Nickname/Dice", Show());
        // Submit acts on the selected dice and rolls a new name. The one-second wait lets the new
        // name appear.
        host.Button("Submit");
        host.Wait(1);
        string rolled = Engine.Find("Canvas/Home/Nickname/Name", false).GetComponent<UnityEngine.UI.Text>().text;
        Assert.Contains(rolled, list);
        host.Click("Canvas/Home/Nickname/Confirm");
        Assert.Equal(rolled, GameData.PlayerName);
        Assert.False(Shown("Canvas/Home/Nickname"));
        // Opening the skin page and escaping back to the menu lets the header show the confirmed
        // name.
        host.Click("Canvas/Home/MainMenu/Skin");
        host.Key("Escape");
        Assert.Contains("Canvas/Home/MainMenu/Header/nameTxt: \"" + rolled + "\"", Show());
    }

    [Fact]
    public void TheHeaderShowsLevelCoinsStaminaAndAvatarAndUnlimitedStaminaCountsDown()
    {
        // 9000 experience is expected to read as level 6. The test also seeds 350 coins, head h003
        // (drawn with sprite head3) and an unlimited-stamina deadline one day and one minute
        // ahead.
        PlayerPrefs.SetInt("Snaker_Experience", 9000);
        PlayerPrefs.SetInt("Snaker_GameCoin", 350);
        PlayerPrefs.SetString("Snaker_CurrentHead", "h003");
        PlayerPrefs.SetString("Snaker_EndlessTimeLimt", DateTime.Now.AddDays(1).AddMinutes(1).ToString());
        Open();
        string show = Show();
        Assert.Contains("Canvas/Home/MainMenu/Header/levelTxt: \"等级：6\"", show);
        Assert.Contains("Canvas/Home/MainMenu/Header/coinTxt: \"金币：350\"", show);
        Assert.Contains("Canvas/Home/MainMenu/Header/headImg: [sprite head3]", show);
        // The header rounds the remaining time to 2 days, while the Strength panel shows 1 day and
        // the clock. The clock is checked only up to the minutes, because the seconds tick.
        // GetStrength reports infinity while the deadline lasts.
        Assert.Contains("Canvas/Home/MainMenu/Header/strengthTxt: \"无限体力2天\"", show);
        Assert.Contains("Canvas/Home/MainMenu/Strength/endlessTimeTxt: \"剩余1天00:00:", show);
        Assert.Equal(float.PositiveInfinity, GameData.GetStrength());

        // With the deadline one minute in the past, a reload shows the normal 10/10 text again and
        // deletes the expired key from PlayerPrefs.
        PlayerPrefs.SetString("Snaker_EndlessTimeLimt", DateTime.Now.AddMinutes(-1).ToString());
        host.Load("Snaker");
        host.Wait(0.2f);
        Assert.Contains("Canvas/Home/MainMenu/Strength/normalStrengthTxt: \"体力剩余:10/10\"", Show());
        Assert.False(PlayerPrefs.HasKey("Snaker_EndlessTimeLimt"));
    }

    [Fact]
    public void TheModeCarouselTurnsAndStartsAModeOrOffersTheShopWithoutStamina()
    {
        Open();
        // Start opens the mode carousel on the beginner mode. With OK selected, the arrow keys
        // turn the cards, and each turn gets 0.6 s to finish.
        host.Click("Canvas/Home/MainMenu/Start");
        Assert.Contains("Canvas/Home/SelectLevel/instructionTxt: \"新手模式：无经验加成。\"", Show());
        host.Select("Canvas/Home/SelectLevel/OK");
        host.Key("RightArrow");
        host.Wait(0.6f);
        Assert.Contains("Canvas/Home/SelectLevel/Chapter2: [sprite mode] at (0, 0)", Show());
        // One turn right and then two turns left bring Chapter3 to the centre. So turning left
        // from the first card wraps around to the last one.
        host.Key("LeftArrow");
        host.Wait(0.6f);
        host.Key("LeftArrow");
        host.Wait(0.6f);
        Assert.Contains("Canvas/Home/SelectLevel/Chapter3: [sprite mode] at (0, 0)", Show());
        host.Button("Submit");
        Assert.True(Shown("Canvas/Home/Chapter3"));
        Assert.Contains("Canvas/Home/Chapter3/instructionTxt: \"欢乐模式：", Show());

        // Chapter3's OK starts an FFA match: GameUI replaces Home and one stamina is charged, 10
        // to 9.
        host.Click("Canvas/Home/Chapter3/OK");
        Assert.Equal(Snaker.GameController.GameMode.FFA, Snaker.GameController.gameMode);
        Assert.True(Shown("Canvas/GameUI"));
        Assert.False(Shown("Canvas/Home"));
        Assert.Equal(9, GameData.Strength);

        // With zero stamina, OK on the first mode opens a message box instead of a match, and
        // accepting the box opens the shop.
        PlayerPrefs.SetFloat("Snaker_Strength", 0);
        host.Load("Snaker");
        host.Wait(0.5f);
        host.Click("Canvas/Home/MainMenu/Start");
        host.Click("Canvas/Home/SelectLevel/OK");
        Assert.Equal("体力不足,是否前往礼包商店？", BoxText());
        Assert.False(Shown("Canvas/GameUI"));
        OkBox();
        host.Wait(0.3f);
        Assert.True(Shown("Canvas/Home/Shop"));
    }

    [Fact]
    public void SkinsAreListedByQualityAndAnOwnedSkinIsPutInUse()
    {
        // s01 and s05 are owned. s01 shows as in use without having been chosen.
        PlayerPrefs.SetString("Snaker_Owner", "s01,s05");
        Open();
        host.Click("Canvas/Home/MainMenu/Skin");
        host.Wait(0.1f);
        var cards = Engine.Find("Canvas/Home/Skin/scrollRect/Content", false).GetComponentsInChildren<SnakerSkin>().Select(c => c.name).ToArray();
        // Cards come in groups of three, ordered from the priciest group (s10-s12 at 3000) down to
        // s01-s03 (200 for s02). Within each group the ids rise.
        Assert.Equal(new[] { "s10", "s11", "s12", "s07", "s08", "s09", "s04", "s05", "s06", "s01", "s02", "s03" }, cards);
        string show = Show();
        Assert.Contains(Skins + "s01/stateTxt: \"<color=#FF5232FF>使用中</color>\"", show);
        Assert.Contains(Skins + "s05/headImg: [sprite body5b, material Materials/normal]", show);
        Assert.Contains(Skins + "s06/priceTxt: \"800金币\"", show);
        Assert.Contains(Skins + "s10/priceTxt: \"3000金币\"", show);
        Assert.Contains(Skins + "s02/priceTxt: \"200金币\"", show);

        // Selecting a card without clicking it previews its body sprite in the page's large image.
        // Clicking an owned card makes it current and opens no message box.
        host.Select(Skins + "s08");
        Assert.Contains("Canvas/Home/Skin/headImg: [sprite body8b]", Show());
        host.Click(Skins + "s05");
        Assert.Equal("s05", GameData.CurrentSnaker);
        Assert.Contains(Skins + "s05/stateTxt: \"<color=#FF5232FF>使用中</color>\"", Show());
        Assert.Null(MessageBox.instance);
    }

    [Fact]
    public void ALockedSkinIsBoughtForItsPriceOrTheShopIsOfferedWhenCoinsAreShort()
    {
        // 900 coins against the 800 price of s04. The box names both the price and the skin, and
        // Cancel leaves coins and ownership unchanged.
        PlayerPrefs.SetInt("Snaker_GameCoin", 900);
        Open();
        host.Click("Canvas/Home/MainMenu/Skin");
        host.Click(Skins + "s04");
        Assert.Contains("800", BoxText());
        Assert.Contains("斑马", BoxText());
        host.Click("MessageBox(Clone)/Cancel");
        Assert.Equal(900, GameData.GameCoin);
        Assert.False(GameData.CheckSnakerIsOwner("s04"));

        // Accepting buys and equips the skin: 900 - 800 = 100 coins are left, and the skin page's
        // coin counter shows the same.
        host.Click(Skins + "s04");
        OkBox();
        Assert.Equal(100, GameData.GameCoin);
        Assert.True(GameData.CheckSnakerIsOwner("s04"));
        Assert.Equal("s04", GameData.CurrentSnaker);
        Assert.Contains("Canvas/Home/Skin/coinNumTxt: \"100\"", Show());

        // s02 costs 200, more than the 100 left. After the purchase prompt's OK, a shortage box
        // replaces it, coins stay at 100, and its OK opens the shop.
        host.Click(Skins + "s02");
        OkBox();
        Assert.Equal("金币不足，是否前往金币商店？", BoxText());
        Assert.Equal(100, GameData.GameCoin);
        OkBox();
        host.Wait(0.3f);
        Assert.True(Shown("Canvas/Home/Shop"));
    }

    [Fact]
    public void AnOwnedHeadIsPutInUseAndTheHeaderFollows()
    {
        // Heads h001 and h004 are owned. Clicking unowned h006 keeps h001 current, clicking h004
        // switches to it, and leaving the page updates the header avatar.
        PlayerPrefs.SetString("Snaker_HeadOwner", "h001,h004");
        Open();
        host.Click("Canvas/Home/MainMenu/Head");
        host.Click("Canvas/Home/Head/scrollRect/Content/HeadGroup(Clone)/h006");
        Assert.Equal("h001", GameData.CurrentHead);
        host.Click("Canvas/Home/Head/scrollRect/Content/HeadGroup(Clone)/h004");
        Assert.Equal("h004", GameData.CurrentHead);
        host.Key("Escape");
        Assert.Contains("Canvas/Home/MainMenu/Header/headImg: [sprite head4]", Show());
    }

    [Fact]
    public void OpeningALuckyBoxDrawsRewardsAndLowersTheCountAndTheLastOneReturnsToTheMenu()
    {
        // Six boxes fill a row of five and a row with one active slot.
        PlayerPrefs.SetInt("Snaker_BoxCount", 6);
        Open();
        host.Click("Canvas/Home/MainMenu/LuckyBoxes");
        host.Wait(0.2f);
        var rows = Engine.Find("Canvas/Home/LuckyBoxes/scrollRect/Content", false).GetComponentsInChildren<BoxGroupUI>();
        Assert.Equal(new[] { 5, 1 }, rows.Select(r => r.boxes.Count(b => b.gameObject.activeSelf)).ToArray());
        // Ownership is captured before the draw. Afterwards either ownership differs or coins have
        // left the starting 200, in which case the suffix makes the strings differ.
        string owned = PlayerPrefs.GetString("Snaker_Owner") + PlayerPrefs.GetString("Snaker_HeadOwner");
        host.Click("Canvas/Home/LuckyBoxes/scrollRect/Content/BoxGroup(Clone)/Box3");
        Assert.True(Shown("Canvas/Home/LuckyDraw"));
        // Submit opens the box at once, so the count drops from 6 to 5. After the 5 s reveal the
        // draw page closes and one row is left.
        host.Button("Submit");
        Assert.Equal(5, GameData.BoxCount);
        Assert.NotEqual(owned, PlayerPrefs.GetString("Snaker_Owner") + PlayerPrefs.GetString("Snaker_HeadOwner") + (GameData.GameCoin != 200 ? "coins" : ""));
        host.Wait(5);
        Assert.False(Shown("Canvas/Home/LuckyDraw"));
        Assert.Single(Engine.Find("Canvas/Home/LuckyBoxes/scrollRect/Content", false).GetComponentsInChildren<BoxGroupUI>());

        // Opening the only box leaves zero. After the wait the main menu returns with its
        // LuckyBoxes button hidden.
        PlayerPrefs.SetInt("Snaker_BoxCount", 1);
        host.Load("Snaker");
        host.Wait(0.5f);
        host.Click("Canvas/Home/MainMenu/LuckyBoxes");
        host.Wait(0.2f);
        host.Click("Canvas/Home/LuckyBoxes/scrollRect/Content/BoxGroup(Clone)/Box0");
        host.Wait(10);
        Assert.Equal(0, GameData.BoxCount);
        Assert.True(Shown("Canvas/Home/MainMenu"));
        Assert.False(Shown("Canvas/Home/MainMenu/LuckyBoxes"));
    }

    [Fact]
    public void ADuplicateSkinFromADrawTurnsIntoCoins()
    {
        // All twelve skins s01 to s12 are owned, so any skin drawn is a duplicate.
        PlayerPrefs.SetString("Snaker_Owner", string.Join(",", Enumerable.Range(1, 12).Select(i => "s" + i.ToString("00"))));
        PlayerPrefs.SetInt("Snaker_BoxCount", 8);
        Open();
        host.Click("Canvas/Home/MainMenu/LuckyBoxes");
        // Up to eight boxes are opened. The loop stops as soon as coins leave 200, because a draw
        // may give a head instead of a skin.
        for (int i = 0; i < 8 && GameData.GameCoin == 200; i++)
        {
            host.Wait(0.5f);
            host.Click("Canvas/Home/LuckyBoxes/scrollRect/Content/BoxGroup(Clone)/Box0");
            host.Button("Submit");
            host.Wait(5);
        }
        // Every skin is owned already, so a drawn skin pays its quality's value in coins.
        Assert.True(GameData.GameCoin > 200);
        // A gain that is a multiple of 10, with the owned count still 12, shows the duplicate was
        // paid and not added again.
        Assert.Equal(0, (GameData.GameCoin - 200) % 10);
        Assert.Equal(12, GameData.GetSnakerOwnerCount());
    }

    [Fact]
    public void AnUnpaidPurchaseShowsItsFailureAndChangesNothing()
    {
        // No payment answer is set, so each purchase fails. Coins stay at 200, stamina at 10, and
        // no reward skin is queued.
        Open();
        host.Click("Canvas/Home/MainMenu/Shop");
        host.Click("Canvas/Home/Shop/Coins1");
        Assert.Equal("购买失败！", BoxText());
        Assert.Equal(200, GameData.GameCoin);
        OkBox();
        host.Click("Canvas/Home/Shop/Package2");
        Assert.Equal("购买失败！", BoxText());
        Assert.Equal(10, GameData.GetStrength());
        Assert.Empty(GameData.rewardSnakerList);
    }

    [Fact]
    public void APaidPurchaseCreditsCoinsAndAPackageOpensWithItsSkin()
    {
        // Every payment call answers PaySuccess, whatever the method and id.
        AndroidActivity.Answer = (method, id) => "PaySuccess";
        Open();
        host.Click("Canvas/Home/MainMenu/Shop");
        // Coins1 adds 600, so 200 + 600 = 800, which the shop's coin label shows after OK.
        host.Click("Canvas/Home/Shop/Coins1");
        Assert.Equal("成功购买600金币！", BoxText());
        Assert.Equal(800, GameData.GameCoin);
        OkBox();
        Assert.Contains("Canvas/Home/Shop/Coins/Text: \"800\"", Show());

        // Package2 adds 500 coins (800 to 1300) and unlimited stamina, and queues one quality-4
        // skin. The skin becomes owned only after the ShopPackage page has played for 6 s.
        host.Click("Canvas/Home/Shop/Package2");
        Assert.Equal(1300, GameData.GameCoin);
        Assert.Equal(float.PositiveInfinity, GameData.GetStrength());
        var reward = GameData.rewardSnakerList.Single();
        Assert.Equal(4, reward.quality);
        OkBox();
        Assert.True(Shown("Canvas/Home/ShopPackage"));
        host.Wait(6);
        Assert.True(GameData.CheckSnakerIsOwner(reward.id));
        Assert.False(Shown("Canvas/Home/ShopPackage"));
    }

    [Fact]
    public void TheBackKeyLeavesEachPageUnlessAMessageBoxIsOpen()
    {
        Open();
        host.Click("Canvas/Home/MainMenu/Skin");
        // Fire2 leaves the page just like Escape.
        host.Button("Fire2");
        Assert.True(Shown("Canvas/Home/MainMenu"));
        host.Click("Canvas/Home/MainMenu/Start");
        host.Select("Canvas/Home/SelectLevel/OK");
        host.Key("RightArrow");
        host.Wait(0.6f);
        host.Button("Submit");
        Assert.True(Shown("Canvas/Home/Chapter2"));
        // Escape goes back one page at a time: Chapter2 to the carousel, then the carousel to the
        // main menu.
        host.Key("Escape");
        Assert.True(Shown("Canvas/Home/SelectLevel"));
        host.Key("Escape");
        Assert.True(Shown("Canvas/Home/MainMenu"));

        host.Click("Canvas/Home/MainMenu/Skin");
        // Clicking unowned s02 opens the purchase box. While that box is open Escape does nothing,
        // and after Cancel it leaves the page with the goback sound.
        host.Click(Skins + "s02");
        host.Key("Escape");
        Assert.True(Shown("Canvas/Home/Skin"));
        host.Click("MessageBox(Clone)/Cancel");
        host.Key("Escape");
        Assert.True(Shown("Canvas/Home/MainMenu"));
        Assert.Contains("[sound] AudioManager plays goback", Engine.Lines);
    }
}
