/*
 * Builds the DefendFarm scene: a controller on the canvas with a board, a step counter and Win and
 * Lose panels, which are grouped with the HUD. Twelve animal and item kinds are indexed by their
 * position in the list. Three levels come from FarmLevel, which places slots round two circles
 * with Ring and pads each animal list to the slot count. The circle prefab carries four hidden
 * spin buttons, and the animal prefab carries its animator, sprites, need icons and three
 * materials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefendFarm;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>Slot positions round a circle of radius 120: the first at startAngle, each next 60 degrees on (step +1 or -1).</summary>
    static IEnumerable<Vector3> Ring(Vector3 centre, float startAngle, int step, int count)
    {
        for (int i = 0; i < count; i++)
        {
            float a = (startAngle + 60 * step * i) * Mathf.Deg2Rad;
            yield return centre + new Vector3(Mathf.Round(120 * Mathf.Cos(a) * 100) / 100, Mathf.Round(120 * Mathf.Sin(a) * 100) / 100, 0);
        }
    }

    /// <summary>
    /// The three circle layouts. 0: two crossing circles sharing slots 4 and 5 (circle2 holds 4-9);
    /// 1: two touching circles sharing slot 3 (circle2 holds 3 and 6-10); 2: two separate circles
    /// (0-5 and 6-11).
    /// </summary>
    static GameCtrl.LevelData FarmLevel(int type, params string[] animals)
    {
        var level = new GameCtrl.LevelData { circleType = type, circle1Btn = "2", circle2Btn = "2", animals = animals.ToList() };
        switch (type)
        {
            case 0:
                level.circle1Pos = new Vector3(-103.92f, 0, 0);
                level.circle2Pos = new Vector3(103.92f, 0, 0);
                level.slots = Ring(level.circle1Pos, 270, -1, 4).Concat(Ring(level.circle2Pos, 150, 1, 6)).ToList();
                break;
            case 1:
                level.circle1Pos = new Vector3(-120, 0, 0);
                level.circle2Pos = new Vector3(120, 0, 0);
                level.slots = Ring(level.circle1Pos, 180, -1, 6).Concat(Ring(level.circle2Pos, 240, 1, 5)).ToList();
                level.circle2Btn = "CW";
                break;
            default:
                level.circle1Pos = new Vector3(-200, 0, 0);
                level.circle2Pos = new Vector3(200, 0, 0);
                level.slots = Ring(level.circle1Pos, 90, -1, 6).Concat(Ring(level.circle2Pos, 90, -1, 6)).ToList();
                level.circle1Btn = "CCW";
                break;
        }
        while (level.animals.Count < level.slots.Count) level.animals.Add("");
        return level;
    }

    /// <summary>DefendFarm: the controller with its levels, the circle and animal prefabs, the step counter and the result groups.</summary>
    static void DefendFarm()
    {
        Camera();
        EventSystem();
        var audio = Add<DefendFarm.AudioManager>("AudioManager");
        Audio(audio.gameObject, out audio.musicAS);
        Fill(audio);
        var canvas = Ui("Canvas", null).transform;
        var ctrl = Ui("Farm", canvas).AddComponent<GameCtrl>();
        ctrl.board = Ui("Board", ctrl.transform).transform;
        var hud = Ui("Hud", ctrl.transform);
        ctrl.currentStep = Text("Steps", hud.transform, "0");
        var win = Ui("Win", ctrl.transform, false);
        Text("Title", win.transform, "过关！");
        Button("Next", win.transform, "下一关", ctrl.NextLevel);
        var lose = Ui("Lose", ctrl.transform, false);
        Text("Title", lose.transform, "失败了");
        Button("Retry", lose.transform, "再试一次", ctrl.RestartLevel);
        Groups(ctrl.gameObject, ("Game", new[] { hud }), ("Win", new[] { win }), ("Lose", new[] { lose }));

        var kinds = new[] { "Fox", "Eagle", "Dino", "Rabbit", "Chick", "Cow", "RabbitFood", "ChickFood", "CowFood", "RabbitWater", "ChickWater", "CowWater" };
        // Each kind's index is its position in the list, so Fox is 0 and CowWater is 11; all share
        // the same offset.
        ctrl.animalInfos = kinds.Select((k, i) => new GameCtrl.AnimalInfo { kind = k, index = i, offset = new Vector3(0, 10, 0) }).ToList();
        // No predator starts within 200 units of its prey; each level can be won by spins.
        ctrl.levels = new List<GameCtrl.LevelData>
        {
            FarmLevel(2, "Rabbit", "RabbitEat", "", "Chick", "", "", "RabbitFood", "", "", "Chick"),
            FarmLevel(0, "Cow", "", "CowDrink", "", "CowWater", "", "Fox", "", "Rabbit"),
            FarmLevel(1, "Chick", "", "Eagle", "ChickEatDrink", "", "", "ChickFood", "", "ChickWater"),
        };

        ctrl.circlePrefab = Prefab(() =>
        {
            var circle = Image("Circle", null, "circle").gameObject.AddComponent<GameCircle>();
            // The four spin directions are 1, -1, -1, 1. Each button starts hidden and calls its
            // SpinButton's Spin through a persistent listener.
            var dirs = new[] { 1, -1, -1, 1 };
            circle.spinBtn = Enumerable.Range(0, 4).Select(i =>
            {
                var b = Button("Spin" + i, circle.transform, null);
                var spin = b.gameObject.AddComponent<SpinButton>();
                spin.dir = dirs[i];
                b.onClick.AddPersistentListener(spin, "Spin");
                b.gameObject.SetActive(false);
                return spin;
            }).ToArray();
            return circle.gameObject;
        });
        ctrl.animalPrefab = Prefab(() =>
        {
            // Each animal shows its picture through a SpriteRenderer on the Picture child, and its
            // need through a second renderer on Need. EatDrink and DrinkEat share the same icon.
            var animal = Ui("Animal", null).AddComponent<Animal>();
            animal.animalAnimator = animal.gameObject.AddComponent<Animator>();
            animal.animalTransform = Panel("Picture", animal.transform);
            animal.animalSprite = animal.animalTransform.gameObject.AddComponent<SpriteRenderer>();
            animal.animalSprite.sprite = Sprite("animal");
            animal.eatDrinkImg = Go("Need", animal.transform).AddComponent<SpriteRenderer>();
            animal.eatDrinkInfo = new List<Animal.EatDrinkInfo>
            {
                new Animal.EatDrinkInfo { name = "Eat", sprite = Sprite("needFood") },
                new Animal.EatDrinkInfo { name = "Drink", sprite = Sprite("needWater") },
                new Animal.EatDrinkInfo { name = "EatDrink", sprite = Sprite("needBoth") },
                new Animal.EatDrinkInfo { name = "DrinkEat", sprite = Sprite("needBoth") },
            };
            animal.matNormal = Material("animalNormal");
            animal.matGray = Material("animalGray");
            animal.matHighlight = Material("animalHighlight");
            return animal.gameObject;
        });
    }
}
