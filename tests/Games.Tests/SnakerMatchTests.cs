/*
 * Plays Snaker matches through the test host. Play seeds a name, sets any unset boost prefs to 0,
 * and loads the home scene. It then sets the static game mode, loads the Game level and closes the
 * boost screen, except in Endless or when told not to. Calm clears food and enemies so that only
 * items the test places reach the player. Spawn pops pooled items into place, Roam keeps the snake
 * moving, and HitEnemyBody kills it on an enemy. Checks read the PlayerSnaker and GameController
 * singletons, GameData, the UI dump and the engine log.
 */
using System;
using System.Linq;
using Snaker;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Mode = Snaker.GameController.GameMode;

public class SnakerMatchTests : HostTests
{
    public SnakerMatchTests() : base(null, 9) { }

    /// <summary>
    /// Both properties read the singletons on each access, so they follow the new objects after
    /// each Play reloads the scene.
    /// </summary>
    PlayerSnaker Player => PlayerSnaker.Instance;
    Snaker.GameController Ctrl => Snaker.GameController.Instance;
    string BoxText() => Engine.Find("MessageBox(Clone)/Text", false).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>
    /// Starts a match of the mode as the mode card does, then closes the boost screen. Boosts the
    /// test has not set are used up, so hits count.
    /// </summary>
    void Play(Mode mode, bool closeBoosts = true)
    {
        PlayerPrefs.SetString("Snaker_PlayerName", "小明");
        // Boosts the test has set keep their values. Any others become 0, so the match starts
        // without them.
        foreach (var boost in new[] { "Snaker_DoubleLength", "Snaker_DoubleExperience", "Snaker_UnBeatableChance" })
            if (!PlayerPrefs.HasKey(boost)) PlayerPrefs.SetInt(boost, 0);
        host.Load("Snaker");
        host.Wait(0.3f);
        // gameMode is static. It is set between the home load and the level load, which is what
        // the mode card's OK does.
        Snaker.GameController.gameMode = mode;
        GameManager.Instance.LoadLevel("Game");
        host.Frames(2);
        // Endless shows no boost screen, so there is nothing to close.
        if (mode != Mode.ENDLESS && closeBoosts) host.Click("Canvas/GameUI/Prop/Close");
    }

    /// <summary>Clears the food and sends the enemies away, so that only what the test places meets the player.</summary>
    void Calm()
    {
        // Food is copied with ToList before being pushed back to the pool, so the loop does not
        // walk UsingList while Push may change it.
        foreach (var food in Ctrl.itemSpawner.itemPool.UsingList.Where(i => i.itemState == Item.ItemState.FOOD).ToList()) Ctrl.itemSpawner.itemPool.Push(food);
        // Enemies are switched off through their parent object. The tests use the same parent flag
        // to judge whether any snake is alive.
        foreach (var enemy in Ctrl.enemySpawner.enemySnakerList) enemy.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>Steers up and down in legs of ten seconds, starting with five up, so the snake stays in the arena.</summary>
    void Roam(float seconds)
    {
        // The first leg is 5 s and later legs are 10 s, alternating direction. For example, 30.1 s
        // runs up 5, down 10, up 10, then down 5.1, ending near the start height.
        float leg = 5;
        for (int dir = 1; seconds > 0; dir = -dir, leg = 10)
        {
            host.Axis("Vertical", dir);
            host.Wait(Mathf.Min(leg, seconds));
            seconds -= leg;
        }
    }

    Item Spawn(Item.ItemState state, Vector3 at)
    {
        // Pop(true) draws an item from the pool. It is moved into place and then given its state
        // by Init.
        var item = Ctrl.itemSpawner.itemPool.Pop(true);
        item.transform.position = at;
        item.Init(state);
        return item;
    }

    /// <summary>Dies on the body of the nearest enemy.</summary>
    void HitEnemyBody()
    {
        var enemy = Ctrl.enemySpawner.enemySnakerList.First(e => e.transform.parent.gameObject.activeSelf);
        // bodyList[2] is a body segment rather than the head, so the player meets the enemy's
        // body. Two frames let the collision take effect.
        Player.transform.position = enemy.bodyList[2].transform.position;
        host.Frames(2);
    }

    [Fact]
    public void EnteringAModeCostsStaminaAndShowsTheBoostScreenUnlessEndless()
    {
        PlayerPrefs.SetString("Snaker_PlayerName", "小明");
        host.Load("Snaker");
        host.Wait(0.3f);
        // Chapter2 is opened through the menu manager. Its OK starts Time mode, charges one
        // stamina and shows the boost screen, but the game does not count as running yet.
        GameManager.Instance.menuUIManager.LoadChapter(2);
        host.Frames(1);
        host.Click("Canvas/Home/Chapter2/OK");
        Assert.Equal(Mode.TIME, Snaker.GameController.gameMode);
        Assert.Equal(9, GameData.Strength);
        Assert.True(Shown("Canvas/GameUI/Prop"));
        string show = Show();
        // Double length already shows as on, and the shield offers a free use. The game counts as
        // running only after Close.
        Assert.Contains("Canvas/GameUI/Prop/DoubleLength/Text: \"已开启\"", show);
        Assert.Contains("Canvas/GameUI/Prop/Shield/Free", show);
        Assert.False(Ctrl.gameState.CheckIsInGame());
        host.Click("Canvas/GameUI/Prop/Close");
        Assert.True(Shown("Canvas/GameUI/Hud"));
        Assert.True(Ctrl.gameState.CheckIsInGame());

        // With unlimited stamina for a day, Endless starts at once with no boost screen and
        // charges nothing, so stamina stays at 9.
        PlayerPrefs.SetString("Snaker_EndlessTimeLimt", DateTime.Now.AddDays(1).ToString());
        host.Load("Snaker");
        host.Wait(0.3f);
        Snaker.GameController.gameMode = Mode.ENDLESS;
        GameManager.Instance.LoadLevel("Game");
        host.Frames(2);
        Assert.True(Shown("Canvas/GameUI/Hud"));
        Assert.True(Ctrl.gameState.CheckIsInGame());
        Assert.Equal(9, GameData.Strength);
    }

    [Fact]
    public void WithoutStaminaTheBoxLeadsToTheShopOrBackToTheLevels()
    {
        // With zero stamina, loading the level shows the shortage box instead of starting the
        // match. Cancel returns to the Chapter2 page. A second attempt answered with OK opens the
        // shop with a BackToGame button.
        PlayerPrefs.SetFloat("Snaker_Strength", 0);
        Play(Mode.TIME, false);
        Assert.Equal("体力不足，是否前往礼包商店？", BoxText());
        host.Click("MessageBox(Clone)/Cancel");
        host.Wait(0.3f);
        Assert.True(Shown("Canvas/Home/Chapter2"));

        Snaker.GameController.gameMode = Mode.TIME;
        GameManager.Instance.LoadLevel("Game");
        host.Frames(1);
        host.Click("MessageBox(Clone)/OK");
        host.Wait(0.3f);
        Assert.True(Shown("Canvas/Home/Shop"));
        Assert.True(Shown("Canvas/Home/BackToGame"));
    }

    [Fact]
    public void ABoostCostsFiftyCoinsOnceItsFreeUseIsGoneAndShortCoinsOfferTheShopKeepingTheExperience()
    {
        // Both boosts are at 0 and experience is 5000. Buying double length takes 50 of the 200
        // coins, leaving 150, and sets DoubleLength to 1.
        PlayerPrefs.SetInt("Snaker_DoubleLength", 0);
        PlayerPrefs.SetInt("Snaker_UnBeatableChance", 0);
        PlayerPrefs.SetInt("Snaker_Experience", 5000);
        Play(Mode.SCORE, false);
        host.Click("Canvas/GameUI/Prop/DoubleLength");
        Assert.Contains("50</color>金币", BoxText());
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal(150, GameData.GameCoin);
        Assert.Equal(1, GameData.DoubleLength);
        Assert.Contains("Canvas/GameUI/Prop/DoubleLength/Text: \"已开启\"", Show());

        // Coins are cut to 30 in prefs. The shield prompt's OK finds them short and offers the
        // coin shop. Going there keeps experience at 5000 and leaves the shield unbought.
        PlayerPrefs.SetInt("Snaker_GameCoin", 30);
        host.Click("Canvas/GameUI/Prop/Shield");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal("金币不足，是否前往金币商店？", BoxText());
        host.Click("MessageBox(Clone)/OK");
        host.Wait(0.3f);
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/Shop"));
        Assert.Equal(5000, GameData.Experience);
        Assert.Equal(0, GameData.UnBeatableChance);
    }

    [Fact]
    public void TheAxesSteerTheHeadAndABoostAboveFiftyPointsSpendsScore()
    {
        Play(Mode.ENDLESS);
        Calm();
        var start = Player.transform.position;
        // A horizontal axis of 1 turns the head to z = 270 degrees and moves it 7 to 9 units right
        // in one second, which matches the base speed of 8 checked later.
        host.Axis("Horizontal", 1);
        host.Wait(1);
        Assert.Equal(270, Player.transform.localEulerAngles.z, 1);
        Assert.InRange(Player.transform.position.x - start.x, 7, 9);
        Assert.Equal(4, Player.bodyList.Count);

        // After Submit, raceTime is expected to be at or below zero.
        host.Button("Submit");
        Assert.True(Player.raceTime <= 0);
        // AddFood 30 on the starting 50 gives 80 points and three more segments, 4 to 7.
        Player.SendMessage("AddFood", 30);
        Assert.Equal(80, Player.score);
        Assert.Equal(7, Player.bodyList.Count);
        Assert.Contains("Canvas/GameUI/Hud/Length: \"80\"", Show());
        // Space doubles the speed from 8 to 16. After 3.1 s the boost has spent 30 points (80 to
        // 50), the body is back to 4 segments, and the speed is back to 8.
        host.Key("Space");
        Assert.Equal(16, Player.moveSpeed);
        host.Wait(3.1f);
        Assert.Equal(8, Player.moveSpeed);
        Assert.Equal(50, Player.score);
        Assert.Equal(4, Player.bodyList.Count);
    }

    [Fact]
    public void FoodBodyPiecesAndBallsAddTheirValuesAndTheBoardFollows()
    {
        Play(Mode.COMPETITION);
        Calm();
        // Each item is placed half a unit ahead of the head, and three frames allow the pickup.
        // Food adds 1 (50 to 51), a dead body piece adds 3 (to 54) and a ball adds 10 (to 64). The
        // ball also raises ballCount.
        Spawn(Item.ItemState.FOOD, Player.transform.position + Player.transform.up * 0.5f);
        host.Frames(3);
        Assert.Equal(51, Player.score);
        Spawn(Item.ItemState.BODY_DIE, Player.transform.position + Player.transform.up * 0.5f);
        host.Frames(3);
        Assert.Equal(54, Player.score);
        Spawn(Item.ItemState.BALL, Player.transform.position + Player.transform.up * 0.5f);
        host.Frames(3);
        Assert.Equal(64, Player.score);
        Assert.Equal(1, Player.ballCount);
        Assert.Equal(5, Player.bodyList.Count);
        // Rank labels start at 1, so the player's row is its index in snakerScoreList plus one.
        int row = Ctrl.snakerScoreList.IndexOf(Player);
        Assert.Equal("64", Text("Canvas/GameUI/Hud/Rank" + (row + 1) + "/Score"));
        Assert.Equal("小明", Text("Canvas/GameUI/Hud/Rank" + (row + 1) + "/Name"));

        // With DoubleLength set in prefs during the match, one food adds 2 instead of 1 (64 to
        // 66).
        PlayerPrefs.SetInt("Snaker_DoubleLength", 1);
        Spawn(Item.ItemState.FOOD, Player.transform.position + Player.transform.up * 0.5f);
        host.Frames(3);
        Assert.Equal(66, Player.score);
    }

    [Fact]
    public void FoodGoesToTheNearestSnakeNotTheLastOneInRange()
    {
        Play(Mode.ENDLESS);
        Calm();
        Ctrl.enemySpawner.SpawnNewEnemy();
        var enemy = Ctrl.enemySpawner.enemySnakerList.Single(e => e.transform.parent.gameObject.activeSelf);
        // The food is 1.2 units ahead of the player and the enemy is 2 units to the food's right.
        // After one frame the closer player has claimed it, and four more frames credit the point
        // only to the player.
        var food = Spawn(Item.ItemState.FOOD, Player.transform.position + Player.transform.up * 1.2f);
        enemy.transform.position = food.transform.position + Vector3.right * 2;
        int enemyScore = enemy.score;
        host.Frames(1);
        Assert.Equal(Player, food.eatenBy);
        host.Frames(4);
        Assert.Equal(51, Player.score);
        Assert.Equal(enemyScore, enemy.score);
    }

    [Fact]
    public void NineEnemiesRoamAndOneDyingOnTheBodyOfThePlayerCountsAKill()
    {
        Play(Mode.ENDLESS);
        // Endless starts with nine active enemies, and they move on their own within half a
        // second.
        Assert.Equal(9, Ctrl.enemySpawner.enemySnakerList.Count(e => e.transform.parent.gameObject.activeSelf));
        var enemy = Ctrl.enemySpawner.enemySnakerList[0];
        var before = enemy.transform.position;
        host.Wait(0.5f);
        Assert.NotEqual(before, enemy.transform.position);

        Calm();
        Ctrl.enemySpawner.SpawnNewEnemy();
        enemy = Ctrl.enemySpawner.enemySnakerList.Single(e => e.transform.parent.gameObject.activeSelf);
        int pieces = enemy.bodyList.Count;
        // BODY_DIE items may already exist, so the drop is measured as the rise over this count.
        int food = Ctrl.itemSpawner.itemPool.UsingList.Count(i => i.itemState == Item.ItemState.BODY_DIE);
        // The lone enemy's head is put on the player's third segment. The enemy dies there and
        // drops one piece per body segment plus one.
        enemy.transform.position = Player.bodyList[2].transform.position;
        host.Frames(2);
        Assert.Equal(pieces + 1, Ctrl.itemSpawner.itemPool.UsingList.Count(i => i.itemState == Item.ItemState.BODY_DIE) - food);
        Assert.Equal(1, Ctrl.killCount);
        Assert.Contains("Canvas/GameUI/Hud/Kills: \"1\"", Show());
        Assert.Single(Ctrl.enemySpawner.enemySnakerList.Where(e => e.transform.parent.gameObject.activeSelf));
        Assert.Contains("[sound] AudioManager plays killSuccess", Engine.Lines);
    }

    [Fact]
    public void AnEnemyBodyOrTheArenaEdgeEndsTheRunUnlessTheShieldHolds()
    {
        // Death switches off the player's parent and ends the running state. The revive page
        // appears only after about a second.
        Play(Mode.TIME);
        HitEnemyBody();
        Assert.False(Player.transform.parent.gameObject.activeSelf);
        Assert.False(Ctrl.gameState.CheckIsInGame());
        Assert.False(Shown("Canvas/GameUI/Revive"));
        host.Wait(1.1f);
        Assert.True(Shown("Canvas/GameUI/Revive"));

        Play(Mode.TIME);
        // (90, 0, 0) lies beyond the arena edge, and reaching it kills like a body hit.
        Player.transform.position = new Vector3(90, 0, 0);
        host.Frames(2);
        Assert.False(Player.transform.parent.gameObject.activeSelf);

        // With one shield charge, the protection ball exists from the start and absorbs the first
        // hit. The charge is used up within 1.2 s, so the next hit kills.
        PlayerPrefs.SetInt("Snaker_UnBeatableChance", 1);
        Play(Mode.TIME);
        Assert.NotNull(Player.protectionBall);
        HitEnemyBody();
        Assert.True(Player.transform.parent.gameObject.activeSelf);
        host.Wait(1.2f);
        Assert.Equal(0, GameData.UnBeatableChance);
        HitEnemyBody();
        Assert.False(Player.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveIsFreeThenTwentyCoinsThenPaidAndDecliningEndsTheMatch()
    {
        Play(Mode.SCORE);
        HitEnemyBody();
        host.Wait(1.2f);
        // The first revive is free. It restores a 4-segment body and sets reviveUnbeatable, so a
        // hit right after is survived, and the flag lapses within 2.5 s.
        Assert.True(Shown("Canvas/GameUI/Revive/Free"));
        host.Click("Canvas/GameUI/Revive/Free");
        Assert.True(Player.transform.parent.gameObject.activeSelf);
        Assert.True(Player.reviveUnbeatable);
        Assert.Equal(4, Player.bodyList.Count);
        HitEnemyBody();
        Assert.True(Player.transform.parent.gameObject.activeSelf);
        host.Wait(2.5f);
        Assert.False(Player.reviveUnbeatable);

        HitEnemyBody();
        host.Wait(1.2f);
        // The second revive costs 20 of the 200 coins, leaving 180.
        host.Click("Canvas/GameUI/Revive/Coin");
        host.Click("MessageBox(Clone)/OK");
        Assert.Equal(180, GameData.GameCoin);
        Assert.True(Player.transform.parent.gameObject.activeSelf);

        host.Wait(2.5f);
        HitEnemyBody();
        host.Wait(1.2f);
        // The third revive is paid with money. With no payment answer it fails and the player
        // stays dead, and GiveUp then shows GameOver.
        host.Click("Canvas/GameUI/Revive/RMB");
        host.Frames(1);
        Assert.Equal("购买失败！", BoxText());
        host.Click("MessageBox(Clone)/OK");
        Assert.False(Player.transform.parent.gameObject.activeSelf);
        host.Click("Canvas/GameUI/Revive/GiveUp");
        Assert.True(Shown("Canvas/GameUI/GameOver"));
    }

    [Fact]
    public void TimeAndSurvivalCountDownAndEndTheMatchAtZero()
    {
        Play(Mode.TIME);
        Calm();
        host.Wait(1.5f);
        // Time mode starts at three minutes. After 1.5 s, 178.5 s remain, which shows as 02:58.
        Assert.Contains("Canvas/GameUI/Hud/Time: \"02:58\"", Show());
        // With 0.5 s left, waiting 0.6 s shows 00:00 rather than a negative time and ends the
        // match.
        Ctrl.gameTime = 0.5f;
        host.Wait(0.6f);
        Assert.Equal("00:00", Text("Canvas/GameUI/Hud/Time"));
        Assert.True(Shown("Canvas/GameUI/GameOver"));

        Play(Mode.SURVIVAL);
        host.Frames(1);
        // Survival starts at five minutes, so after one frame it shows 04:59.
        Assert.Contains("Canvas/GameUI/Hud/Time: \"04:59\"", Show());
    }

    [Fact]
    public void CompetitionDropsABallWithAnArrowThatGoesWhenTheBallExpires()
    {
        Play(Mode.COMPETITION);
        Calm();
        // The first ball and its arrow appear within 30.1 s of roaming. The ball is then moved far
        // from the player so it cannot be eaten.
        Roam(30.1f);
        Assert.True(Shown("Canvas/GameUI/Hud/ArrowTip"));
        var first = Ctrl.itemSpawner.itemPool.UsingList.Single(i => i.itemState == Item.ItemState.BALL);
        first.transform.position = new Vector3(80, 45, 0);
        Player.transform.position = new Vector3(-80, 0, 0);
        // A ball lasts 30 s, so it expires just after the next one drops with its own arrow.
        Roam(30.1f);
        var ball = Ctrl.itemSpawner.itemPool.UsingList.Single(i => i.itemState == Item.ItemState.BALL);
        Assert.NotEqual(first, ball);
        Assert.True(Shown("Canvas/GameUI/Hud/ArrowTip"));
        // With the optimisation on a ball lasts 15 s, so it expires before the next one drops.
        Snaker.GameController.enableOptimization = true;
        ball.transform.position = new Vector3(80, 45, 0);
        Player.transform.position = new Vector3(-80, 0, 0);
        Roam(15.1f);
        // Pooled items are reused, so the ball counts as gone if it is inactive or now carries
        // another state.
        Assert.False(ball.gameObject.activeSelf && ball.itemState == Item.ItemState.BALL);
        Assert.False(Shown("Canvas/GameUI/Hud/ArrowTip"));
        // enableOptimization is static, so it is reset here and later tests see the default.
        Snaker.GameController.enableOptimization = false;
    }

    [Fact]
    public void FfaSendsTheSnowKidThrowingCandiesAndEatingOneFeedsTheSnake()
    {
        Play(Mode.FFA);
        Calm();
        // In FFA the snow kid arrives within 30.1 s. Four seconds later at least five candies or
        // red packets lie on the field, and eating one candy adds 5.
        Roam(30.1f);
        Assert.NotNull(Ctrl.itemSpawner.snowkidObj);
        Assert.Contains("[sound] AudioManager plays snowkid", Engine.Lines);
        host.Wait(4);
        Assert.True(Ctrl.itemSpawner.itemPool.UsingList.Count(i => i.itemState == Item.ItemState.CANDY || i.itemState == Item.ItemState.REDPACKET) >= 5);
        int score = Player.score;
        Spawn(Item.ItemState.CANDY, Player.transform.position + Player.transform.up * 0.5f);
        host.Frames(3);
        Assert.Equal(score + 5, Player.score);
    }

    [Fact]
    public void SurvivalFireKillsAHeadAndCutsABody()
    {
        Play(Mode.SURVIVAL);
        // 3.1 s into Survival, the first SurvivalArea is on fire. Feeding 40 lengthens the body
        // enough to have a segment at index 5.
        host.Wait(3.1f);
        var area = Ctrl.survivalController.survivalItem.GetComponentsInChildren<SurvivalArea>().First();
        Assert.True(Ctrl.survivalController.HasSnakerFired(area.transform.position));
        Player.SendMessage("AddFood", 40);
        // A segment in the fire cuts the body there, leaving five segments. The head in the fire
        // kills the snake.
        Player.bodyList[5].transform.position = area.transform.position;
        host.Frames(2);
        Assert.Equal(5, Player.bodyList.Count);
        Player.transform.position = area.transform.position;
        host.Frames(2);
        Assert.False(Player.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void SurvivalSellsTheShieldOnItsBoostScreenAndTheShieldBreaks()
    {
        // On Survival's boost screen the shield costs 50, so the header shows 150. Its charge
        // absorbs a body hit and is spent within 1.2 s.
        Play(Mode.SURVIVAL, false);
        host.Click("Canvas/GameUI/Prop/Shield");
        host.Click("MessageBox(Clone)/OK");
        Assert.Contains("Canvas/GameUI/Header/coinTxt: \"金币：150\"", Show());
        Assert.Contains("Canvas/GameUI/Prop/Shield/Text: \"已开启\"", Show());
        host.Click("Canvas/GameUI/Prop/Close");
        HitEnemyBody();
        host.Wait(1.2f);
        Assert.Equal(0, GameData.UnBeatableChance);
        Assert.True(Player.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void EscapePausesAndContinueResumes()
    {
        Play(Mode.ENDLESS);
        // Escape sets timeScale to 0, and the player does not move during a second of waiting.
        // Continue restores timeScale to 1.
        host.Key("Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Canvas/GameUI/Pause"));
        var at = Player.transform.position;
        host.Wait(1);
        Assert.Equal(at, Player.transform.position);
        host.Click("Canvas/GameUI/Pause/Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Canvas/GameUI/Hud"));
    }

    [Fact]
    public void GameOverStoresTheExperienceAddsBoxesAndShowsTheUpgrade()
    {
        // AddFood 350 on the starting 50 gives 400 points, with double experience on. If the
        // player ranks first, experience becomes 1400 + 2 * (250 + 150) = 2200. Second place adds
        // 100 and third adds 50. The box count must equal GameData.HighBoard(400).
        PlayerPrefs.SetInt("Snaker_Experience", 1400);
        PlayerPrefs.SetInt("Snaker_DoubleExperience", 1);
        Play(Mode.SCORE);
        Player.SendMessage("AddFood", 350);
        int rank = Ctrl.snakerScoreList.IndexOf(Player) + 1;
        HitEnemyBody();
        host.Wait(1.2f);
        host.Click("Canvas/GameUI/Revive/GiveUp");
        int bonus = rank == 1 ? 150 : rank == 2 ? 100 : rank == 3 ? 50 : 0;
        Assert.Equal(1400 + 2 * (250 + bonus), GameData.Experience);
        Assert.Equal(GameData.HighBoard(400), GameData.BoxCount);
        Assert.True(Shown("Canvas/GameUI/GameOver"));
        Assert.True(Shown("Canvas/GameUI/Upgrade"));
        Assert.Contains("Canvas/GameUI/Upgrade/levelTxt: \"1\"", Show());

        host.Click("Canvas/GameUI/GameOver/BackToLevel");
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/Chapter2"));
    }

    [Fact]
    public void ExperienceRewardsFollowRankAndModeGoals()
    {
        PlayerPrefs.SetInt("Snaker_DoubleExperience", 0);
        Play(Mode.TIME);
        Calm();
        Player.SendMessage("AddFood", 500);
        Ctrl.gameTime = 0.1f;
        host.Wait(0.2f);
        // Time mode ends by the clock with 550 points. For first place this gives 250 + 150 + 500
        // = 900 experience. After an Endless match ends by a hit, GameData.experience still reads
        // 900.
        Assert.Equal(250 + 150 + 500, GameData.experience);

        Play(Mode.ENDLESS);
        HitEnemyBody();
        Assert.Equal(900, GameData.experience);
    }

    [Fact]
    public void AThousandPointsOpenTheRedPacketFirstWhileTimeStops()
    {
        PlayerPrefs.SetInt("Snaker_DoubleExperience", 0);
        Play(Mode.ENDLESS);
        // 1000 points in Endless make death open the red packet first, with time stopped and
        // GameOver held back. Opening it pays coins or a new skin or head, and then time resumes
        // and GameOver shows.
        Player.SendMessage("AddFood", 1000);
        HitEnemyBody();
        host.Wait(1.1f);
        Assert.True(Shown("Canvas/GameUI/RedPacket"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("Canvas/GameUI/GameOver"));
        int coins = GameData.GameCoin;
        string owned = PlayerPrefs.GetString("Snaker_Owner") + PlayerPrefs.GetString("Snaker_HeadOwner");
        host.Button("Submit");
        host.Wait(6);
        Assert.False(Shown("Canvas/GameUI/RedPacket"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Canvas/GameUI/GameOver"));
        Assert.True(GameData.GameCoin > coins || owned != PlayerPrefs.GetString("Snaker_Owner") + PlayerPrefs.GetString("Snaker_HeadOwner"));

        // A second packet shows no reward until it opens.
        Ctrl.uiManager.OpenRedPacket(false);
        host.Frames(1);
        Assert.DoesNotContain("Canvas/GameUI/RedPacket/Light/", Show());
        host.Button("Submit");
        host.Wait(1);
        Assert.Contains("Canvas/GameUI/RedPacket/Light/", Show());
    }
}
