/*
 * Builds the rolling-ball scene in code: camera, event system, audio, effects and a sound toggle,
 * then a home canvas with a menu page and one level button per entry of BallLevels, then a game
 * canvas with HUD, guide and result panels. The board object gets the game controller, linked both
 * ways with the UI controller, and a level controller whose levels BallLevel builds from
 * BallLevels, turning each character into a piece through BallPiece and Roller. The levels, the
 * home canvas and the game canvas all start inactive. The last Groups call pairs "Home" with the
 * home canvas and "Game" with the game canvas plus the board.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// The fifteen ball puzzle levels, a row of cells each (top row at z 0, then -1, ...):
    /// B ball, G goal, Y yellow cross, R red cross, r red ball, O obstacle, # wall, . floor.
    /// A wall rings every level. Each can be won within its moves with pieces rolling until blocked.
    /// </summary>
    static readonly string[][] BallLevels =
    {
        new[] { "B...G" },
        new[] { "B....", "....G" },
        new[] { "B.Y..", "....G" },
        new[] { "B..R.", ".....", "G...." },
        new[] { "B....", ".O.#.", "....G" },
        new[] { "B...r", ".....", "G...." },
        new[] { "B.Y.G", "..R.." },
        new[] { "B....", "#.#..", "G...." },
        new[] { "B..O.", ".Y...", "..#RG" },
        new[] { "B....r", "......", "..#...", "G....." },
        new[] { "B.R...", "......", "Y....G" },
        new[] { "B..#..", "..O...", "r....G" },
        new[] { "B.....", ".Y..R.", "......", ".....G" },
        new[] { "B..O..", "#....#", "..r...", "G....." },
        new[] { "B.Y.R.", "....#.", "O....r", ".....G" },
    };

    /// <summary>RollingBall: the menu and level list ("Home"), the HUD, result and guide with the board ("Game").</summary>
    static void RollingBall()
    {
        Camera();
        // The event system is kept so it can be handed to the game UI controller further down.
        var es = EventSystem();
        var audio = Add<BallAudioCtrl>("BallAudioCtrl");
        Audio(audio.gameObject, out audio.musicAS);
        Fill(audio);
        Effects("Explosion");
        var canvas = Ui("Canvas", null).transform;
        // The sound toggle's click calls its own ClickButton. Its Image and the soundOn and
        // soundOff sprites are set on the component in the same block.
        var sound = Button("AudioButton", canvas, null).gameObject.AddComponent<AudioButton>();
        sound.GetComponent<Button>().onClick.AddListener(sound.ClickButton);
        sound.image = sound.GetComponent<Image>();
        sound.onSprite = Sprite("soundOn");
        sound.offSprite = Sprite("soundOff");

        // The manager's GameObject receives the top-level "Home" and "Game" groups at the end of
        // this method.
        var manager = Add<BallGameManager>("BallGame");

        // ---- home: menu and level list ----
        var home = Ui("Home", canvas);
        var menu = home.AddComponent<MenuUIManager>();
        var menuPage = Ui("Menu", home.transform);
        var title = Image("Title", menuPage.transform, "title").gameObject.AddComponent<TweenPos>();
        title.from = new Vector3(0, 300, 0); title.to = new Vector3(0, 200, 0); title.duration = 0.5f; title.enabled = false;
        // SendMessage finds ShowUIGroup by name at run time on the components of home. The "Level"
        // argument must match the group name passed to Groups for home below.
        var start = Button("Start", menuPage.transform, "开始游戏", () => home.SendMessage("ShowUIGroup", "Level"));
        var pop = start.gameObject.AddComponent<TweenScale>();
        // Title and Start tweens are disabled here and handed to the menu in the order title, pop.
        // The title moves from y 300 to 200, and the button scales up from zero.
        pop.from = Vector3.zero; pop.duration = 0.3f; pop.enabled = false;
        menu.tweens = new TweenMain[] { title, pop };
        menu.yellowBallTrans = Go("YellowBall", menuPage.transform).transform;
        var levelPage = Ui("Level", home.transform);
        levelPage.AddComponent<LevelUIManager>().groupUIManager = home;
        var list = Ui("Levels", levelPage.transform);
        // The button count follows BallLevels.Length, so adding a row array to BallLevels adds a
        // button and a built level together.
        for (int i = 0; i < BallLevels.Length; i++)
        {
            var b = Button("Level" + (i + 1), list.transform, null);
            var item = b.gameObject.AddComponent<LevelItem>();
            item.levelBtn = b;
            item.levelImg = b.image;
            b.image.sprite = Sprite("level");
            item.levelNameTxt = Text("Text", b.transform);
            item.textOutLine = item.levelNameTxt.gameObject.AddComponent<Outline>();
            item.normalColor = Color.white;
            item.disableColor = Color.gray;
            item.tp = b.gameObject.AddComponent<TweenPos>();
            item.tp.enabled = false;
            // This lays the buttons on a grid five wide, two units apart. For example, i = 6
            // (Level7) sits at (2, -2, 0), and i = 14 (Level15) at (8, -4, 0).
            b.transform.localPosition = new Vector3(i % 5 * 2, -(i / 5) * 2, 0);
            b.onClick.AddListener(item.SelectLevel);
        }
        // The names "Menu" and "Level" are the strings the menu pages are shown by; "Level" is the
        // one the Start button sends.
        Groups(home, ("Menu", new[] { menuPage }), ("Level", new[] { levelPage }));

        // ---- game: HUD, result, guide and the board ----
        var gameUI = Ui("GameUI", canvas);
        var ui = gameUI.AddComponent<BallGameUICtrl>();
        ui.eventSystem = es;
        var hud = Ui("Hud", gameUI.transform);
        // Only the home button is kept on the UI controller; Undo and Restart are wired to their
        // handlers and not stored.
        ui.home = Button("Home", hud.transform, "关卡", ui.ClickLevelButton);
        Button("Undo", hud.transform, "撤销", ui.ClickGoBackButton);
        Button("Restart", hud.transform, "重玩", ui.ClickRestartButton);
        ui.moveLeftBg = Image("MoveLeftBg", hud.transform, "moveBg");
        ui.moveLeft = Image("MoveLeft", hud.transform, "move");
        var guide = Ui("Guide", gameUI.transform);
        ui.gameGuide = guide.AddComponent<BallGameGuideManger>();
        ui.gameGuide.guideArrow = Image("GuideArrow", guide.transform, "guideArrow").transform;
        var resultPanel = Ui("GameResult", gameUI.transform);
        var result = resultPanel.AddComponent<GameResultUIManager>();
        result.confirmBtn = Button("Confirm", resultPanel.transform, null, result.ConfirmBtn);
        result.buttonTxt = Text("Text", result.confirmBtn.transform);
        result.tweenScale = resultPanel.AddComponent<TweenScale>();
        // The result panel pops in from zero scale over 0.3 s. Its tween is disabled until
        // something enables it.
        result.tweenScale.from = Vector3.zero; result.tweenScale.duration = 0.3f; result.tweenScale.enabled = false;
        Fill(result);
        // All three panels start hidden. The HUD is listed in every game UI group, so it stays
        // visible while the result or the guide is shown.
        foreach (var panel in new[] { hud, guide, resultPanel }) panel.SetActive(false);
        Groups(gameUI, ("Game", new[] { hud }), ("GameResult", new[] { hud, resultPanel }), ("Guide", new[] { hud, guide }));

        var board = Go("Board");
        var ctrl = board.AddComponent<RollingBallGameCtrl>();
        // The game and UI controllers hold references to each other, so both links must be set
        // before either one runs.
        ctrl.UICtrl = ui;
        ui.gameCtrl = ctrl;
        ctrl.levelCtrl = board.AddComponent<BallLevelCtrl>();
        // Select's index gives names "Level1" to "Level15", matching the button names. Every level
        // is parented to the board, so it is shown and hidden with the "Game" group.
        ctrl.levelCtrl.levels = BallLevels.Select((rows, i) => BallLevel("Level" + (i + 1), board.transform, rows)).ToArray();
        home.SetActive(false);
        gameUI.SetActive(false);
        Groups(manager.gameObject, ("Home", new[] { home }), ("Game", new[] { gameUI, board }));
    }

    /// <summary>A level from its rows, ringed by walls; hidden until shown.</summary>
    static GameObject BallLevel(string name, Transform board, string[] rows)
    {
        var level = Go(name, board);
        // Width is the longest row. Shorter rows are padded with floor in the lookup below, so
        // ragged rows still give a rectangle.
        int width = rows.Max(r => r.Length);
        // Both loops run one cell past each edge to lay the wall ring. For "B...G" (1 row, width
        // 5), z goes from -1 to 1 and x from -1 to 5, giving 21 cells, 16 of them walls.
        for (int z = -1; z <= rows.Length; z++)
            for (int x = -1; x <= width; x++)
            {
                // Cells outside the rows or the width become '#'. Cells inside the width but past
                // a short row's end become '.'.
                char c = z < 0 || z >= rows.Length || x < 0 || x >= width ? '#' : x < rows[z].Length ? rows[z][x] : '.';
                var piece = BallPiece(c, level.transform);
                // Row index z is negated, so row 0 lies at z 0 and the next row at z -1. A null
                // piece (floor) places nothing.
                if (piece != null) piece.transform.position = new Vector3(x, 0, -z);
            }
        // Each level stays inactive until the level controller shows it.
        level.SetActive(false);
        return level;
    }

    static GameObject BallPiece(char c, Transform level)
    {
        switch (c)
        {
            // Walls get a solid BoxCollider and the StillObject component.
            case '#':
                var wall = Go("Wall", level).AddComponent<StillObject>();
                wall.gameObject.AddComponent<BoxCollider>();
                return wall.gameObject;
            case 'B':
                var ball = Roller<RollingBall>("Ball", level);
                // The player ball is tagged "Player", and the red ball below is tagged
                // "GameObject", so code can tell the two rollers apart by tag.
                ball.tag = "Player";
                ball.gameObject.AddComponent<SphereCollider>();
                return ball.gameObject;
            case 'r':
                var red = Roller<RedBall>("Ball_Red", level);
                red.tag = "GameObject";
                red.gameObject.AddComponent<SphereCollider>();
                return red.gameObject;
            case 'O':
                var obstacle = Roller<Obstacle>("Obstacle", level);
                obstacle.gameObject.AddComponent<BoxCollider>();
                return obstacle.gameObject;
            // The goal's collider is a trigger, so balls pass into it. Its child particle system
            // does not play on awake and waits to be started.
            case 'G':
                var goal = Go("GamePoint", level).AddComponent<GamePoint>();
                goal.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                var effect = Go("GamePointBallEffect", goal.transform);
                effect.AddComponent<ParticleSystem>().playOnAwake = false;
                effect.AddComponent<ParticleSystemRenderer>().material = Material("goalEffect");
                return goal.gameObject;
            // Both crosses share one branch. The sprite array always holds yellow then red, and
            // myType picks which of the two applies.
            case 'Y':
            case 'R':
                var cross = Go(c == 'Y' ? "YellowCross" : "RedCross", level).AddComponent<Cross>();
                cross.myType = c == 'Y' ? Cross.CrossType.Yellow : Cross.CrossType.Red;
                cross.crossSprite = new[] { Sprite("yellowCross"), Sprite("redCross") };
                cross.gameObject.AddComponent<SpriteRenderer>();
                cross.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                return cross.gameObject;
        }
        // '.' and any character not listed return null, so BallLevel leaves that cell empty.
        return null;
    }

    /// <summary>A rolling piece: a body, a mesh whose texture shows the eyes, and the blinking eyes.</summary>
    static T Roller<T>(string name, Transform level) where T : MovingObject
    {
        // Every roller gets a Rigidbody and a material named after the piece, for example "Ball",
        // "Ball_Red" or "Obstacle".
        var piece = Go(name, level).AddComponent<T>();
        piece.gameObject.AddComponent<Rigidbody>();
        piece.gameObject.AddComponent<MeshRenderer>().material = Material(name);
        var eyes = piece.gameObject.AddComponent<BlinkingEyes>();
        // The three eye textures are new, empty Texture2D objects that carry only a name.
        eyes.openEyesTexture = new Texture2D { name = "openEyes" };
        eyes.closeEyesTexture = new Texture2D { name = "closeEyes" };
        eyes.noneEyesTexture = new Texture2D { name = "noneEyes" };
        return piece;
    }
}
