/*
 * Drives the DownHill scene: it loads a save from PlayerPrefs under the key "DownHill", buys and
 * picks characters in the selection carousel, and plays runs with arrow keys. Runs are checked for
 * scoring, floor pooling, tile hazards, pickups, moving obstacles, pause and game over. Play can
 * replace the StepManager's map text so the opening template starts with the given floors,
 * followed by the rows in Grass, and then presses Start. Hop sends one arrow key per letter and
 * waits 0.6 s after each for the landing. Player, User, Over and Score are looked up again on
 * every access, so they follow the scene that was loaded last.
 */
using System.Linq;
using DownHill;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DownHillTests : HostTests
{
    public DownHillTests() : base(null, 11) { }

    /// <summary>
    /// Appended after the given floors. The map text is a first row, the given floors, a "#" line,
    /// then these rows.
    /// </summary>
    const string Grass = "1 1 1 1 1\n1 1 1 1\n#\n0 0 0 0 0\n0 0 0 0";
    /// <summary>
    /// A save with 100 stars, character 0 current and a best run of 3.
    /// </summary>
    const string Saved = "{\"currentCharacter\":0,\"getCharacter\":\"1\",\"getStar\":100,\"maxStep\":3}";

    DownHill.Player Player => Engine.Find("Player", true).GetComponent<DownHill.Player>();
    UserInfo User => GameData.UserInfo;
    bool Over => Shown("Canvas/GameUI/GameOver");

    /// <summary>Opens the scene, with a level whose opening template holds the given floors, and presses Start.</summary>
    void Play(params string[] floors)
    {
        host.Load("DownHill");
        if (floors.Length > 0)
            Engine.Find("StepManager", true).GetComponent<StepManager>().mapText = new TextAsset("1 1 1 1 1\n" + string.Join("\n", floors) + "\n#\n" + Grass);
        host.Wait(0.6f);
        host.Click("Canvas/Home/MainMenu/Start");
        // Gives the run two frames to begin before the first key.
        host.Frames(2);
    }

    /// <summary>L hops down-left, R down-back; each waits for the landing.</summary>
    void Hop(string moves)
    {
        foreach (char m in moves)
        {
            // Any letter other than L sends RightArrow.
            host.Key(m == 'L' ? "LeftArrow" : "RightArrow");
            host.Wait(0.6f);
        }
    }

    string Score => Engine.Find("Canvas/GameUI/Hud/Score", true).GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void StartLoadsTheSaveAndShowsTheMainMenuAfterTheLogo()
    {
        PlayerPrefs.SetString("DownHill", Saved);
        host.Load("DownHill");
        host.Frames(1);
        // One frame after loading, the save is already read, but the Start button is not yet
        // shown. It appears, and is selected, after 0.6 s.
        Assert.Equal(100, User.getStar);
        Assert.False(Shown("Canvas/Home/MainMenu/Start"));
        host.Wait(0.6f);
        Assert.Contains("selected: Canvas/Home/MainMenu/Start", Show());
        Assert.Contains("[sound] Music plays menuMusic (loop)", Engine.Lines);
    }

    [Fact]
    public void TheCarouselOffersUnlockWithItsPriceAndBuyingMakesTheCharacterCurrent()
    {
        PlayerPrefs.SetString("DownHill", Saved);
        host.Load("DownHill");
        host.Wait(0.6f);
        host.Click("Canvas/Home/MainMenu/SelectPlayer");
        Assert.Contains("Canvas/Home/SelectPlayer/Stars: \"100\"", Show());
        // Pressing Right from the start of the carousel lands on character 5. Its price of 500 is
        // more than the 100 stars held, so the unlock button is grayed and not interactable, and
        // no Select button is shown.
        host.Click("Canvas/Home/SelectPlayer/Right");
        host.Wait(0.4f);
        string show = Show();
        Assert.Equal(5, SelectRoleUIManager.Instance.currentSelect);
        Assert.Contains("Canvas/Home/SelectPlayer/Unlock/Price: \"500解锁\"", show);
        Assert.Contains("Canvas/Home/SelectPlayer/Unlock: [sprite unlock, material Materials/gray, not interactable]", show);
        Assert.DoesNotContain("SelectPlayer/Select/", show);

        host.Click("Canvas/Home/SelectPlayer/Left");
        host.Wait(0.4f);
        // Pressing Left twice goes from 5 through 0 to 1, so the carousel wraps at both ends.
        host.Click("Canvas/Home/SelectPlayer/Left");
        host.Wait(0.4f);
        Assert.Equal(1, SelectRoleUIManager.Instance.currentSelect);
        Assert.Contains("Canvas/Home/SelectPlayer/Unlock: [sprite unlock, material Materials/normal]", Show());
        host.Click("Canvas/Home/SelectPlayer/Unlock");
        // Character 1 costs 50 of the 100 stars. Buying it moves the selection to the Select
        // button.
        Assert.Equal(50, User.getStar);
        Assert.True(User.GetBoughtCharacter(1));
        Assert.Contains("selected: Canvas/Home/SelectPlayer/Select", Show());
        // Submit on the selected Select button makes character 1 current and returns to the main
        // menu.
        host.Button("Submit");
        Assert.Equal(1, User.currentCharacter);
        Assert.True(Shown("Canvas/Home/MainMenu"));
    }

    [Fact]
    public void EachHopScoresBuildsAFloorAndTheOldestFloorSinksBackIntoThePool()
    {
        Play();
        var steps = Engine.Find("Game/Steps", true).transform;
        // Tiles are named "floor,column". At the start floors up to 12 exist, and each hop builds
        // the next one, here floor 13.
        Assert.Contains(steps.Cast<Transform>(), t => t.name == "12,0");
        Assert.DoesNotContain(steps.Cast<Transform>(), t => t.name == "13,0");
        Hop("L");
        Assert.Equal("1", Score);
        Assert.Contains(steps.Cast<Transform>(), t => t.name == "13,0" && t.gameObject.activeSelf);
        Assert.Contains("Player (1, 0, -2)", host.Tree("Game/Player"));
        Hop("R");
        Assert.Equal("2", Score);
        host.Wait(2);
        // Two seconds after the second hop, no active tile of floor 0 is left; the test name says
        // the oldest floor goes back into the pool.
        Assert.DoesNotContain(steps.Cast<Transform>(), t => t.name.StartsWith("0,") && t.gameObject.activeSelf);
        Assert.False(Over);
    }

    [Fact]
    public void ATreeBlocksTheHop()
    {
        Play("1 20 1 1");
        Hop("L");
        // The tree on floor 1 blocks the left hop, so the score stays 0, while the right hop still
        // succeeds.
        Assert.Equal("0", Score);
        Hop("R");
        Assert.Equal("1", Score);
    }

    [Fact]
    public void FireKillsWithoutAShieldAndTheShieldPickupProtectsForEightLandings()
    {
        Play("1 47 1 1");
        host.Wait(5);
        // The fire effect is shown by 5 s. Hopping onto that tile without a shield ends the run
        // and hides the player.
        Assert.True(Shown("Effects/fire(Clone)"));
        Hop("L");
        Assert.True(Over);
        Assert.False(Player.gameObject.activeSelf);

        Play("1 12 1 1", "1 47 1 1 1");
        Hop("L");
        host.Touch("Player", "Game/Steps/1,1/ShieldItem");
        // The shield is picked up by touching its item after the first hop.
        Assert.True(Player.enableShield);
        Assert.Contains("[sound] AudioManager plays getItem", Engine.Lines);
        Hop("L");
        Assert.False(Over);
        // Counting landings after the pickup: the fire landing, these six and the next one make
        // eight. The shield holds through the seventh and is gone after the eighth, and the score
        // reaches 9 = 1 + 1 + 6 + 1.
        Hop("LRLRLR");
        Assert.True(Player.enableShield);
        Hop("L");
        Assert.False(Player.enableShield);
        Assert.Equal("9", Score);
    }

    [Fact]
    public void BrokenTilesKillEvenWithAShield()
    {
        Play("1 31 1 1");
        // The shield is switched on directly, yet the broken tile still ends the run.
        Player.enableShield = true;
        Hop("L");
        Assert.True(Over);
    }

    [Fact]
    public void PoisonKillsAfterFiveLandingsUnlessAnAntidoteIsPickedUp()
    {
        Play("1 48 1 1");
        Hop("L");
        // Landing on poison sets a count of 5 and plays the debuff sound.
        Assert.Equal(5, Player.poisonMove);
        Assert.Contains("[sound] AudioManager plays debuff", Engine.Lines);
        Hop("LRLR");
        Assert.False(Over);
        // The four landings after the poison tile are survived, and the fifth ends the run one
        // frame later.
        Hop("L");
        host.Frames(1);
        Assert.True(Over);

        Play("1 48 1 1", "1 11 1 1 1");
        Hop("LL");
        host.Wait(2);
        // The poison effect follows the player, one unit above it.
        Assert.Equal(Player.transform.position + Vector3.up, Engine.Find("Effects/poison(Clone)", false).transform.position);
        host.Touch("Player", "Game/Steps/2,1/AntidoteItem");
        // The antidote sets the count to -1 and hides the effect, after which six more landings
        // are safe.
        Assert.Equal(-1, Player.poisonMove);
        Assert.False(Shown("Effects/poison(Clone)"));
        Hop("LRLRLR");
        Assert.False(Over);
    }

    [Fact]
    public void WaterSlidesThePlayerOnAndFragileTilesSinkUnderIt()
    {
        Play("1 8 1 1");
        Hop("L");
        host.Wait(0.5f);
        // The water tile slides the player on one more floor after landing, so one hop scores 2
        // and leaves the player at (0, -1, -2).
        Assert.Equal("2", Score);
        Assert.Contains("Player (0, -1, -2)", host.Tree("Game/Player"));

        Play("1 30 1 1");
        Hop("L");
        // The fragile tile survives the landing, and the run ends about a second later.
        Assert.False(Over);
        host.Wait(1);
        Assert.True(Over);
    }

    [Fact]
    public void TntShakesThenKillsWithoutAShield()
    {
        Play("1 46 1 1");
        Hop("L");
        Assert.False(Over);
        host.Wait(1.2f);
        Assert.True(Over);
        // TNT ends the run about 1.2 s after landing and shows the DeadTNT child on that tile.
        // With a shield the same landing is survived.
        Assert.Contains(Engine.Find("Game/Steps/1,1", true).transform.Cast<Transform>(), t => t.name == "DeadTNT" && t.gameObject.activeSelf);

        Play("1 46 1 1");
        Player.enableShield = true;
        Hop("L");
        host.Wait(1.2f);
        Assert.False(Over);
    }

    [Fact]
    public void AStarAddsToTheStarCount()
    {
        Play("1 10 1 1");
        Hop("L");
        host.Touch("Player", "Game/Steps/1,1/StarItem");
        // Touching the star raises the count to 1 and shows it in the HUD. The star item is then
        // hidden.
        Assert.Equal(1, User.getStar);
        Assert.Contains("Canvas/GameUI/Hud/Stars: \"1\"", Show());
        Assert.False(Shown("Game/Steps/1,1/StarItem"));
    }

    [Fact]
    public void ATreasureOpensTheBoxWithItsRewardAndBlocksHopsUntilItCloses()
    {
        Play("1 13 1 1");
        int stars = User.getStar;
        Hop("L");
        Assert.True(Shown("Canvas/GameUI/Box"));
        // The box reward is either one of characters 1 to 5 or some stars. Only a star reward is
        // checked against the StarNum text.
        bool role = Enumerable.Range(1, 5).Any(User.GetBoughtCharacter);
        Assert.True(role || User.getStar > stars);
        if (!role) Assert.Contains("Canvas/GameUI/Box/StarNum: \"+" + (User.getStar - stars) + "\"", Show());
        Hop("L");
        // While the box is open, the hop is ignored and the score stays at 1.
        Assert.Equal("1", Score);
        host.Wait(5);
        Assert.False(Shown("Canvas/GameUI/Box"));
        // After 5 s the box panel is closed and the tile shows the opened box.
        Assert.True(Shown("Game/Steps/1,1/OpenedBox"));
        Hop("L");
        Assert.Equal("2", Score);
        // Floor 1 sinks back into the pool; its tiles come back as grass without the chest.
        Hop("RLRLR");
        host.Wait(2);
        Hop("LRLRLR");
        // The pooled tiles come back without the opened box, and every active tile is assumed to
        // have an OpenedBox child.
        Assert.DoesNotContain(Engine.Find("Game/Steps", true).transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.Find("OpenedBox").gameObject.activeSelf);
    }

    [Fact]
    public void SpikesOnSpikeTilesAndAMissingTileKill()
    {
        Play("1 43 1 1");
        // The spikes exist only on column 1 of floor 1. Touching one without a shield ends the
        // run.
        Assert.DoesNotContain("Spike", host.Tree("Game/Steps/1,0"));
        host.Touch("Player", "Game/Steps/1,1/VerticalSpike/Spike0");
        Assert.True(Over);

        Play("1 43 1 1");
        Player.enableShield = true;
        host.Touch("Player", "Game/Steps/1,1/VerticalSpike/Spike0");
        Assert.False(Over);
        Hop("LLLL");
        Assert.False(Over);
        // With the shield on, the spike is survived and four more left hops are fine, but the
        // fifth left hop still ends the run.
        Hop("L");
        Assert.True(Over);
    }

    [Fact]
    public void EachRoadOfTheMapCarriesOneBusOrAnimalThatTravelsAlongItAndKills()
    {
        // A fixed random seed makes the choice of road movers repeatable, so exactly two movers
        // exist.
        UnityEngine.Random.InitState(1);
        Play();
        var movers = Object.FindObjectsOfType<MovingAI>();
        Assert.Equal(2, movers.Length);
        var before = movers.Select(m => m.transform.position.x).ToArray();
        host.Wait(1);
        // Each mover must travel more than 0.5 along x in one second, in either direction.
        Assert.All(movers.Select((m, i) => m.transform.position.x - before[i]), dx => Assert.True(System.Math.Abs(dx) > 0.5f));
        host.Touch("Player", "Bus(Clone)");
        Assert.True(Over);
    }

    [Fact]
    public void PauseStopsTimeResumeGoesOnAndMainMenuSavesAndReloads()
    {
        Play("1 10 1 1");
        Hop("L");
        host.Touch("Player", "Game/Steps/1,1/StarItem");
        host.Key("Escape");
        Assert.True(Shown("Canvas/GameUI/Pause"));
        // Escape pauses with timeScale at 0, and the hop sent while paused does not score.
        Assert.Equal(0, Time.timeScale);
        Hop("L");
        Assert.Equal("1", Score);
        host.Button("Submit");
        // Submit resumes: timeScale returns to 1 and the next hop scores.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/GameUI/Pause"));
        Hop("L");
        Assert.Equal("2", Score);

        host.Button("Fire2");
        host.Click("Canvas/GameUI/Pause/MainMenu");
        host.Frames(1);
        // Going back to the main menu writes the star count into the save within one frame.
        Assert.Contains("\"getStar\":1", PlayerPrefs.GetString("DownHill"));
        host.Wait(0.6f);
        Assert.True(Shown("Canvas/Home/MainMenu/Start"));
    }

    [Fact]
    public void GameOverShowsTheRunAndTheBestAndBothReloadsKeepTheSave()
    {
        PlayerPrefs.SetString("DownHill", Saved);
        Play("1 1 1 1", "1 1 1 1 1", "1 1 1 1", "1 47 1 1 1");
        Hop("LRLL");
        Assert.True(Over);
        host.Wait(0.6f);
        string show = Show();
        Assert.Contains("Canvas/GameUI/GameOver/Evaluation: [sprite perfect]", show);
        // Four landings beat the saved best of 3, which earns the perfect evaluation. Best still
        // shows the old best of 3, while maxStep is already updated to 4.
        Assert.Contains("Canvas/GameUI/GameOver/Score: \"<size=60>4</size>\"", show);
        Assert.Contains("Canvas/GameUI/GameOver/Best: \"<size=40>3</size>\"", show);
        Assert.Contains("selected: Canvas/GameUI/GameOver/Restart", show);
        Assert.Equal(4, User.maxStep);
        var character = Engine.Find("Canvas/GameUI/GameOver/Character", true).transform;
        float peak = 0;
        for (int i = 0; i < 90; i++) { host.Frames(1); peak = Mathf.Max(peak, character.localPosition.y); }
        // Over 90 frames the character image on the game over panel rises to a local height of
        // 100, within one decimal place.
        Assert.Equal(100, peak, 1);

        host.Button("Submit");
        host.Frames(2);
        // Submit on Restart starts a new run directly, with the HUD shown and the home screen
        // hidden.
        Assert.True(Shown("Canvas/GameUI/Hud"));
        Assert.False(Shown("Canvas/Home"));
        Assert.Equal(4, User.maxStep);
        Hop("L");
        Assert.Equal("1", Score);
        host.Key("RightArrow");
        Engine.Find("Player", true).GetComponent<DownHill.Player>().PlayerGetSpike();
        host.Wait(0.6f);
        // Ending the second run with a spike at a score of 1, below the best, gives the good
        // evaluation.
        Assert.Contains("Canvas/GameUI/GameOver/Evaluation: [sprite good]", Show());
        host.Click("Canvas/GameUI/GameOver/SelectPlayer");
        host.Frames(2);
        Assert.True(Shown("Canvas/Home/SelectPlayer"));
        // Opening the carousel from game over keeps the stars and the best of 4.
        Assert.Equal(100, User.getStar);
        Assert.Equal(4, User.maxStep);
    }
}
