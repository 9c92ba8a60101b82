/*
 * Drives the DefendFarm scene through the test host, which loads it, clicks named buttons, waits
 * game time and reads a text dump of the UI and the sound log. The tests check how spinning a
 * circle moves animals between slots, and how feeding, predation and matching decide a win or a
 * loss. Most tests call Farm to pick a level layout and overwrite its animal list. They then call
 * Spin to press a circle's button and wait until the move is judged, and At to look an animal up
 * by slot position. Ctrl re-reads the GameCtrl singleton on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefendFarm;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DefendFarmTests : HostTests
{
    public DefendFarmTests() : base(null, 1) { }

    GameCtrl Ctrl => GameCtrl.Instance;

    /// <summary>Opens the farm on the scene's level of that layout, with the animals given by slot.</summary>
    void Farm(int layout, Dictionary<int, string> animals = null)
    {
        host.Load("DefendFarm");
        var ctrl = UnityEngine.Object.FindObjectOfType<GameCtrl>();
        // The layout index picks a scene level through this table: layout 0 opens level 1, layout
        // 1 opens level 2 and layout 2 opens level 0.
        ctrl.currentLevel = new[] { 1, 2, 0 }[layout];
        if (animals != null)
        {
            var level = ctrl.levels[ctrl.currentLevel];
            // Builds one entry per slot, with an empty string for every slot the dictionary leaves
            // out. On a level with n slots, { 0: Chick, 8: CowEat } gives n entries where only
            // indices 0 and 8 are filled.
            level.animals = Enumerable.Range(0, level.slots.Count).Select(i => animals.TryGetValue(i, out var a) ? a : "").ToList();
        }
        host.Wait(0.6f);
    }

    /// <summary>
    /// An animal counts as being at a slot when its squared distance from the slot is under 1.
    /// Single throws unless exactly one animal is there, so At also asserts that the slot holds
    /// exactly one animal.
    /// </summary>
    Animal At(int slot) => Ctrl.animalList.Single(a => (a.rectTransform.localPosition - Ctrl.animalPos[slot]).sqrMagnitude < 1);
    /// <summary>
    /// The 0.6 s wait is longer than the half-second press gap that
    /// PressesCloserThanHalfASecondAreIgnored checks, so consecutive Spin calls are all accepted.
    /// </summary>
    void Spin(string circle, int button) { host.Click("Board/" + circle + "/Spin" + button); host.Wait(0.6f); }

    [Fact]
    public void EachSceneLevelIsWonBySpinsAlone()
    {
        host.Load("DefendFarm");
        host.Wait(0.6f);
        // Each inner array is the spin sequence that wins one scene level, in play order. The Win
        // panel must stay hidden before every spin of a sequence.
        var levels = new[]
        {
            new[] { ("Circle1", 3), ("Circle2", 1), ("Circle2", 1), ("Circle1", 3), ("Circle1", 3), ("Circle1", 3), ("Circle2", 1), ("Circle2", 1) },
            new[] { ("Circle1", 0), ("Circle2", 0), ("Circle1", 0), ("Circle1", 0), ("Circle2", 0) },
            new[] { ("Circle1", 0), ("Circle2", 2), ("Circle2", 2), ("Circle1", 1), ("Circle2", 2), ("Circle1", 0), ("Circle1", 0) },
        };
        foreach (var spins in levels)
        {
            foreach (var (circle, button) in spins)
            {
                Assert.False(Shown("Canvas/Farm/Win"));
                Spin(circle, button);
            }
            Assert.Contains("Canvas/Farm/Win/Title: \"过关！\"", host.Show());
            host.Click("Canvas/Farm/Win/Next");
            host.Wait(0.6f);
        }
        // Next advances the level index by one, as the win test shows going from 0 to 1. After
        // three wins the index is back at 0, so progression wraps around.
        Assert.Equal(0, Ctrl.currentLevel);
    }

    [Fact]
    public void NoSpinMovesTheAnimalsWhileTheLastSpinIsJudged()
    {
        host.Load("DefendFarm");
        host.Wait(0.6f);
        host.Click("Board/Circle2/Spin1");
        // The second press comes 17 frames into the first spin, while that spin is still being
        // judged.
        host.Frames(17);
        host.Click("Board/Circle1/Spin3");
        host.Wait(1);
        // Maps each animal to the index of the slot it sits on, or -1 if it rests between slots.
        // The asserts then require every animal to be on a slot, no two on the same one, and only
        // the first spin counted.
        var slots = Ctrl.animalList.Select(a => Ctrl.animalPos.FindIndex(p => (p - a.rectTransform.localPosition).sqrMagnitude < 1)).ToList();
        Assert.DoesNotContain(-1, slots);
        Assert.Equal(slots.Count, slots.Distinct().Count());
        Assert.Equal(1, Ctrl.moveStep);
    }

    [Fact]
    public void SpinningMovesTheAnimalsOfACircleToTheirNextSlotsBothWays()
    {
        // A cow that never finds food keeps the level from being won.
        Farm(2, new Dictionary<int, string> { { 0, "Chick" }, { 5, "Cow" }, { 6, "Rabbit" }, { 8, "CowEat" } });
        Spin("Circle1", 3);
        // Button 3 of Circle1 carries the chick from slot 0 to 1 and the cow from 5 to 0. The
        // rabbit on slot 6 is not on Circle1 and stays put.
        Assert.Equal("Chick", At(1).animalType);
        Assert.Equal("Cow", At(0).animalType);
        Assert.Equal("Rabbit", At(6).animalType);
        Assert.Contains("Canvas/Farm/Hud/Steps: \"1\"", host.Show());
        Assert.Contains("[sound] AudioManager plays spin", Engine.Lines);
        Spin("Circle2", 1);
        // Button 1 of Circle2 takes the rabbit from 6 to 11 and button 0 brings it back, so the
        // two buttons turn the same ring in opposite directions.
        Assert.Equal("Rabbit", At(11).animalType);
        Spin("Circle2", 0);
        Assert.Equal("Rabbit", At(6).animalType);
        Assert.Contains("Canvas/Farm/Hud/Steps: \"3\"", host.Show());
    }

    [Fact]
    public void CrossingCirclesShareTwoSlotsAndTurnOppositeWays()
    {
        Farm(0, new Dictionary<int, string> { { 4, "Chick" }, { 9, "Cow" }, { 1, "CowEat" } });
        Spin("Circle2", 0);
        // Slot 4 lies on both rings. Circle2 moves the chick from 4 to 9, turning Circle2 back
        // returns it to 4, and Circle1 then carries it on to 5.
        Assert.Equal("Chick", At(9).animalType);
        Assert.Equal("Cow", At(8).animalType);
        Spin("Circle1", 0);
        Assert.Empty(Ctrl.animalList.Where(a => (a.rectTransform.localPosition - Ctrl.animalPos[4]).sqrMagnitude < 1));
        Spin("Circle2", 1);
        Assert.Equal("Chick", At(4).animalType);
        Spin("Circle1", 0);
        Assert.Equal("Chick", At(5).animalType);
    }

    [Fact]
    public void TouchingCirclesShareOneSlotThatLeadsOnToTheOtherRing()
    {
        Farm(1, new Dictionary<int, string> { { 3, "Chick" }, { 10, "Cow" }, { 0, "CowEat" } });
        Spin("Circle2", 2);
        // Button 2 of Circle2 carries the chick from slot 3 to 10 here. Six presses in all return
        // the chick to 3 and put the cow back on 10, so this ring has six slots, and slot 3 is
        // also on Circle1.
        Assert.Equal("Chick", At(10).animalType);
        Assert.Equal("Cow", At(9).animalType);
        for (int i = 0; i < 5; i++) Spin("Circle2", 2);
        Assert.Equal("Chick", At(3).animalType);
        Assert.Equal("Cow", At(10).animalType);
        Spin("Circle1", 0);
        Assert.Equal("Chick", At(4).animalType);
    }

    [Fact]
    public void PressesCloserThanHalfASecondAreIgnored()
    {
        Farm(2, new Dictionary<int, string> { { 0, "Chick" }, { 8, "CowEat" } });
        host.Click("Board/Circle1/Spin3");
        host.Wait(0.3f);
        host.Click("Board/Circle1/Spin3");
        host.Wait(0.6f);
        // The second press came only 0.3 s after the first, so the chick moved just one slot and
        // only one step was counted.
        Assert.Equal("Chick", At(1).animalType);
        Assert.Equal(1, Ctrl.moveStep);
    }

    [Fact]
    public void AnAnimalNextToItsFoodEatsAndTheLevelIsWonWhenNothingIsNeeded()
    {
        Farm(2, new Dictionary<int, string> { { 1, "RabbitEat" }, { 10, "RabbitFood" } });
        Assert.True(Shown("Canvas/Farm/Board/RabbitEat/Need"));
        Spin("Circle2", 0);
        var rabbit = At(1);
        // Once fed, the Eat part of the animal's type is dropped and its need icon is hidden. The
        // food on slot 11 switches its animator State to 2, and with no need left the level is
        // won.
        Assert.Equal("Rabbit", rabbit.animalType);
        Assert.False(rabbit.eatDrinkImg.gameObject.activeSelf);
        Assert.Equal(2, At(11).animalAnimator.GetInteger("State"));
        Assert.True(Shown("Canvas/Farm/Win"));
        Assert.Contains("[sound] AudioManager plays gameWin", Engine.Lines);
        host.Click("Canvas/Farm/Win/Next");
        // Next from level 0 moves the game on to level 1.
        Assert.Equal(1, Ctrl.currentLevel);
    }

    [Fact]
    public void DrinkingAndEatingAreSeparateNeeds()
    {
        Farm(2, new Dictionary<int, string> { { 1, "ChickEatDrink" }, { 10, "ChickWater" } });
        Assert.Contains("Canvas/Farm/Board/ChickEatDrink/Need: [sprite needBoth]", host.Show());
        Spin("Circle2", 0);
        // Drinking only removes the Drink need: the type becomes ChickEat and the icon changes to
        // needFood. While a need remains there is no win.
        Assert.Equal("ChickEat", At(1).animalType);
        Assert.Contains("Canvas/Farm/Board/ChickEatDrink/Need: [sprite needFood]", host.Show());
        Assert.False(Shown("Canvas/Farm/Win"));
    }

    [Fact]
    public void APredatorNextToItsPreyEatsItAndTheLevelIsLost()
    {
        Farm(2, new Dictionary<int, string> { { 1, "Fox" }, { 10, "Rabbit" } });
        Spin("Circle2", 0);
        var rabbit = At(11);
        // The eaten rabbit is drawn with the gray material and its animator State is set to 3.
        Assert.Contains("Canvas/Farm/Board/Rabbit/Picture: [sprite animal, material animalGray]", host.Show());
        Assert.Equal(3, rabbit.animalAnimator.GetInteger("State"));
        Assert.True(Shown("Canvas/Farm/Lose"));
        Assert.Contains("[sound] AudioManager plays gameFail", Engine.Lines);
        host.Click("Board/Circle2/Spin0");
        // Spin presses made after the loss are ignored, so the step count stays at 1 until Retry
        // resets it to 0.
        Assert.Equal(1, Ctrl.moveStep);
        host.Click("Canvas/Farm/Lose/Retry");
        Assert.Equal(0, Ctrl.moveStep);
    }

    [Fact]
    public void AnimalsOfAKindApartDoNotWin()
    {
        Farm(2, new Dictionary<int, string> { { 0, "Chick" }, { 9, "Chick" } });
        Spin("Circle2", 0);
        Assert.False(Shown("Canvas/Farm/Win"));
        // The game state stays Playing after the spin, not only the Win panel hidden.
        Assert.Equal(PublicDefinitions.GameStateClass.GameState.Playing, Ctrl.gameState.CurState);
        Spin("Circle1", 3);
        Assert.False(Shown("Canvas/Farm/Win"));
        // Farm reloads the scene. With the first chick on slot 2 instead of 0, the same spin wins.
        Farm(2, new Dictionary<int, string> { { 2, "Chick" }, { 9, "Chick" } });
        Spin("Circle2", 0);
        Assert.True(Shown("Canvas/Farm/Win"));
    }
}
