/*
 * Maps each scene name to the static method that builds it. Build runs the builder for a known
 * name, and Names lists the registered keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The scene registry: one builder per scene name the code loads or the host starts.</summary>
public static partial class Scenes
{
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "FiveGame", FiveGame },
        { "FlappyBird_MainMenu", FlappyBirdMainMenu },
        { "FlappyBird_Game", FlappyBirdGame },
        { "DownHill", DownHill },
        { "Snaker", Snaker },
        { "CrossyRoad", CrossyRoad },
        { "RollingBall", RollingBall },
        { "Stacker", Stacker },
        { "HeadSoccer_Menu", HeadSoccerMenu },
        { "HeadSoccer_Game", HeadSoccerGame },
        { "DefendFarm", DefendFarm },
        { "Effects", EffectsScene },
    };

    public static IEnumerable<string> Names => builders.Keys;

    public static bool Build(string name)
    {
        // An unknown name returns false and builds nothing. The lookup matches the exact,
        // case-sensitive string, because the dictionary uses the default string comparer.
        if (!builders.TryGetValue(name, out var build)) return false;
        build();
        return true;
    }
}
