/*
 * Builds the FiveGame scene: a camera, an EventSystem and one root Canvas whose board, texts,
 * panels and buttons are all stored in the fields of a single FiveGameCtrl. Button clicks are
 * bound as listeners straight to methods on that controller. The home panel starts active, and the
 * quit, pause and result panels start inactive. Each of those three panels also holds a child
 * named "Selected". An AudioManager on its own object gets a looping music source and its named
 * clips.
 */
using FiveGame;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>FiveGame: one canvas with the home, quit, board, pause and result panels.</summary>
    static void FiveGame()
    {
        Camera();
        var es = EventSystem();
        // A null parent keeps the canvas a root object. Ui has already given it a RectTransform
        // before Canvas is added.
        var canvas = Ui("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();
        var ctrl = Add<FiveGameCtrl>("GameCtrl");
        // The controller keeps the same EventSystem created above.
        ctrl.es = es;

        var board = Image("Board", canvas, "board").transform;
        ctrl.pieceParent = Ui("Pieces", board).transform;
        ctrl.cursorImage = Image("Cursor", board, "cursor");
        // Both fields point at one object: the transform is read from the cursor Image.
        ctrl.cursor = ctrl.cursorImage.transform;
        ctrl.name1 = Text("Name1", canvas, "玩家1");
        ctrl.name2 = Text("Name2", canvas, "电脑");
        ctrl.ingameInstruction = Text("Instructions", canvas, "方向键移动 空格落子 Esc悔棋 1暂停").gameObject;

        ctrl.homePanel = Panel("Home", canvas);
        // The three home buttons share one handler and differ only by the argument: 1, 2 or 3.
        ctrl.homeSingle = Button("Single", ctrl.homePanel, "单人模式", () => ctrl.HomeClickButtons(1));
        ctrl.homePvp = Button("Pvp", ctrl.homePanel, "双人对战", () => ctrl.HomeClickButtons(2));
        ctrl.homeExit = Button("Exit", ctrl.homePanel, "退出游戏", () => ctrl.HomeClickButtons(3));
        // Button adds its label as a child Text, and the button's own graphic is an Image, so
        // GetComponentInChildren finds that label.
        ctrl.homeTxt1 = ctrl.homeSingle.GetComponentInChildren<Text>();
        ctrl.homeTxt2 = ctrl.homePvp.GetComponentInChildren<Text>();
        ctrl.homeTxt3 = ctrl.homeExit.GetComponentInChildren<Text>();

        // The false argument creates the panel inactive.
        ctrl.confirmPanel = Panel("Quit", canvas, false);
        Text("Question", ctrl.confirmPanel, "确定退出游戏？");
        ctrl.confirmExit = Button("Confirm", ctrl.confirmPanel, "确 定", ctrl.ConfirmQuit);
        Button("Cancel", ctrl.confirmPanel, "取 消", ctrl.HideQuitPanel);
        ctrl.quitSelected = Panel("Selected", ctrl.confirmPanel);

        ctrl.pausePanel = Panel("Pause", canvas, false);
        ctrl.pauseContinue = Button("Continue", ctrl.pausePanel, "继续游戏", ctrl.HidePausePanel);
        // Restart and Home on the pause panel call the same controller methods as the matching
        // buttons on the result panel.
        Button("Restart", ctrl.pausePanel, "重新开始", ctrl.RestartGame);
        Button("Home", ctrl.pausePanel, "返回主页", ctrl.BackToHome);
        ctrl.pauseSelected = Panel("Selected", ctrl.pausePanel);

        ctrl.resultPanel = Panel("Result", canvas, false);
        ctrl.winLose = Image("WinLose", ctrl.resultPanel);
        ctrl.winBg = Image("WinBg", ctrl.resultPanel, "winBg").gameObject;
        ctrl.nameBg = Image("NameBg", ctrl.resultPanel, "nameBg").gameObject;
        // The name text is a child of the name background, not of the result panel itself.
        ctrl.resultName = Text("Name", ctrl.nameBg.transform);
        ctrl.resultRestart = Button("Restart", ctrl.resultPanel, "再来一局", ctrl.RestartGame);
        Button("Home", ctrl.resultPanel, "返回主页", ctrl.BackToHome);
        ctrl.resultSelected = Panel("Selected", ctrl.resultPanel);
        ctrl.win = Sprite("win");
        ctrl.lose = Sprite("lose");
        ctrl.draw = Sprite("draw");

        ctrl.piecePrefab = Prefab(() =>
        {
            var piece = Image("Piece", null).gameObject;
            // The piece sprites are ordered black first, then white.
            piece.AddComponent<FivePiece>().pieceSprites = new[] { Sprite("black"), Sprite("white") };
            return piece;
        });

        var audio = Add<AudioManager>("AudioManager");
        // Audio adds a one-shot AudioSource on this object and a looping child "Music" source. The
        // music source is stored in musicAS, and the returned one-shot source is not kept.
        Audio(audio.gameObject, out audio.musicAS);
        audio.menuMusic = Clip("menuMusic");
        audio.gameMusic = Clip("gameMusic");
        audio.gameFail = Clip("gameFail");
        audio.gameWin = Clip("gameWin");
        audio.goback = Clip("goback");
        audio.ok = Clip("ok");
        audio.move = Clip("move");
    }
}
