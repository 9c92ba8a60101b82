/*
 * Runs a five-in-a-row board game in Unity. It covers the home menu, game setup, alternating black
 * and white turns, piece placement by a keyboard-driven cursor or by AI, undo, win detection and
 * the result panels. Pieces are pooled FivePiece objects placed on a grid spaced Const.WIDTH apart
 * and centred on the origin, and each placement is mirrored into the jagged array d, which
 * AI.getBestPos reads. StartGame and RestartGame start the GameInit coroutine, which clears d,
 * sets which colour is AI and then advances gameState, and Update only handles play input while
 * gameState reports in-game. After every placement CheckIsWin flood-fills same-colour pieces along
 * four lines, and EnterNextMove then flips the turn and increments moveIndex, which undo relies on
 * to find the last piece.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Point = FiveGame.AI.Point;
using PublicDefinitions;
using System.Timers;

namespace FiveGame
{
    public class FiveGameCtrl : MonoBehaviour
    {
        /// <summary>
        /// Cast to int, BlackTurn is 0 and WhiteTurn is 1; that value is used directly as the piece
        /// type and as each RGB channel of the cursor colour (0 gives black, 1 gives white).
        /// </summary>
        public enum IngameState
        {
            BlackTurn,  //⿊⼦回合
            WhiteTurn,  //⽩⼦回合
        }
        public enum GameType
        {
            PlayerVsAI_PlayerFirst, //⼈机对战，玩家先⼿
            PlayerVsAI_AIFirst,     //⼈机对战，电脑先⼿
            PlayerVsPlayer, //玩家对战玩家
        }
        public const float cTotalMoveTime = 300;    //最大添加总时间
        public const float cCursorMoveInterval = 0.3f;  //⻦标减速计时

        /// <summary>
        /// Static, set by StartGame and read by GameInit to assign AI colours and names and by
        /// GameOver to decide between a win and a lose screen.
        /// </summary>
        public static GameType gameType = GameType.PlayerVsAI_PlayerFirst;

        public GameStateClass gameState = new GameStateClass();

        public IngameState ingameState = IngameState.BlackTurn;
        public GameObject piecePrefab;
        public Transform pieceParent;
        public Transform cursor;
        public Image cursorImage;
        public Text name1;
        public Text name2;
        public bool isWhiteAI = false;
        public bool isBlackAI = false;
        public float whiteMoveTime;
        public float blackMoveTime;
        /// <summary>
        /// Number of the next move, starting at 1; each placed piece stores it as pieceIndex, black
        /// always plays odd numbers and white even ones, and AIMove treats 1 as the opening move.
        /// </summary>
        public int moveIndex;

        private float lastMoveCursorTime;

        //界面
        public EventSystem es;
        public RectTransform pausePanel;
        public RectTransform resultPanel;
        public RectTransform homePanel;
        public RectTransform confirmPanel;
        public GameObject ingameInstruction;

        public GameObject winBg;
        public GameObject nameBg;
        public Button pauseContinue;    //暂停界⾯
        public Button resultRestart;    //结果界⾯
        public Button homeSingle;   //主界⾯
        public Button homePvp;
        public Button homeExit;
        public Button confirmExit;  //退出界⾯
        public RectTransform pauseSelected;
        //选中项背景
        public RectTransform resultSelected;
        public RectTransform quitSelected;
        //结果图
        public Sprite win;
        public Sprite lose;
        public Sprite draw;
        public Image winLose;
        public Text resultName;
        public Text homeTxt1;
        public Text homeTxt2;
        public Text homeTxt3;

        /// <summary>
        /// UsingList holds every piece on the board; occupancy, win detection, undo and reset all
        /// search this list rather than d.
        /// </summary>
        public ObjectPool<FivePiece> piecePool = new ObjectPool<FivePiece>();

        /// <summary>
        /// Running count shared by SetAPieceToCheck and CheckIsWin; it must be zeroed before each
        /// direction is searched.
        /// </summary>
        public int findCount = 0;

        void Awake()
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Android");
            // Each home button scales its label to 1.2 while selected and back to 1 when
            // deselected, so keyboard or gamepad focus is visible.
            EventTriggerListener.Get(homeSingle.gameObject).onSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = 1.2f * Vector3.one;
            };

            EventTriggerListener.Get(homeSingle.gameObject).onDeSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = Vector3.one;
            };
            EventTriggerListener.Get(homePvp.gameObject).onSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = 1.2f * Vector3.one;
            };
            EventTriggerListener.Get(homePvp.gameObject).onDeSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = Vector3.one;
            };
            EventTriggerListener.Get(homeExit.gameObject).onSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = 1.2f * Vector3.one;
            };
            EventTriggerListener.Get(homeExit.gameObject).onDeSelect += delegate (GameObject go)
            {
                go.GetComponentInChildren<Text>().rectTransform.localScale = Vector3.one;
            };
        }
        void Start()
        {
            gameState.CurState = GameStateClass.GameState.Menu;
            piecePool.Init(piecePrefab, 100, 10, pieceParent, false);
            // Gives the EventSystem an initial focus so arrow keys or a gamepad can navigate the
            // menu without a mouse.
            es.SetSelectedGameObject(homeSingle.gameObject);
        }
        IEnumerator GameInit()
        {
            // Must run before play so d starts empty; piece objects themselves are returned to the
            // pool by ResetGame, not here.
            iniParam();
            // Black always moves first; the mode only decides which colour the AI plays, and name1
            // always labels black while name2 labels white.
            switch (gameType)
            {
                case GameType.PlayerVsAI_AIFirst:
                    isBlackAI = true;
                    isWhiteAI = false;
                    name1.text = "电脑";
                    name2.text = "玩家1";
                    break;
                case GameType.PlayerVsAI_PlayerFirst:
                    isBlackAI = false;
                    isWhiteAI = true;
                    name1.text = "玩家1";
                    name2.text = "电脑";
                    break;
                case GameType.PlayerVsPlayer:
                    isBlackAI = false;
                    isWhiteAI = false;
                    name1.text = "玩家1";
                    name2.text = "玩家2";
                    break;
            }
            ingameState = IngameState.BlackTurn;
            cursorImage.color = Color.black;
            moveIndex = 1;
            // The previous state is kept for 0.2 s before EnterToNextState, so Update ignores
            // moves during that delay.
            yield return new WaitForSeconds(0.2f);
            gameState.EnterToNextState();
            Singleton<AudioManager>.Instance.PlayGameMusic();

        }

        void Update()
        {
            //菜单选中变换
            if (confirmPanel.gameObject.activeSelf && es.currentSelectedGameObject != null)
            {
                quitSelected.localPosition = es.currentSelectedGameObject.GetComponent<RectTransform>().localPosition;
            }
            if (gameState.CurState == GameStateClass.GameState.Pause && es.currentSelectedGameObject != null)
            {
                pauseSelected.localPosition = es.currentSelectedGameObject.GetComponent<RectTransform>().localPosition;
            }
            else if (gameState.CurState == GameStateClass.GameState.Result && es.currentSelectedGameObject != null)
            {
                resultSelected.localPosition = es.currentSelectedGameObject.GetComponent<RectTransform>().localPosition;
            }
            if (!gameState.CheckIsInGame())
            {
                return;
            }
            //判断当前下子，调⽤AI下子
            if ((ingameState == IngameState.BlackTurn && isBlackAI) || (ingameState == IngameState.WhiteTurn && isWhiteAI))
            {
                AIMove((int)ingameState);
            }

            //光标移动
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                CursorMoving(Vector3.left);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                CursorMoving(Vector3.right);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                CursorMoving(Vector3.up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                CursorMoving(Vector3.down);
            }


            //判断是否是玩家回合，否则结束⽅法
            if (ingameState == IngameState.BlackTurn)
            {
                blackMoveTime += Time.deltaTime;
                if (isBlackAI)
                {
                    return;
                }
            }
            else if (ingameState == IngameState.WhiteTurn)
            {
                whiteMoveTime += Time.deltaTime;
                if (isWhiteAI)
                {
                    return;
                }
            }

            //点击下⼦
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown((KeyCode)10) || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Submit"))
            {
                PlayerMove();
            }

            //快捷键悔棋
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
            {
                UndoLastMove();
            }
            //快捷键呼出暂停界⾯
            if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetButtonDown("Fire3"))
            {
                DisplayPausePanel();
            }

        }
        void CursorMoving(Vector3 dir)
        {
            if (dir == Vector3.zero)
            {
                return;
            }
            // Steps exactly one grid cell, then clamps x and y to the range -450 to 450; the zero
            // z of the bound vectors also pins z to 0.
            cursor.localPosition += dir * Const.WIDTH;
            cursor.localPosition = Vector3.Min(cursor.localPosition, 450 * (Vector3.right + Vector3.up));
            cursor.localPosition = Vector3.Max(cursor.localPosition, -450 * (Vector3.right + Vector3.up));
        }

        public void PlayerMove()
        {
            // A cell counts as occupied when any board piece lies within 10 units of the cursor
            // (squared distance under 100), and the press is then ignored.
            if (piecePool.UsingList.FindIndex(obj => (obj.transform.localPosition - cursor.localPosition).sqrMagnitude < 100f) >= 0)
            {
                return;
            }

            //⽣成棋⼦占位
            FivePiece piece = piecePool.Pop(true);
            piece.Init((int)ingameState == 0 ? 0 : 1, cursor.localPosition, moveIndex);

            //将⽣成的棋⼦位置的索引信息更新到棋盘
            Point p = ConvertGameIndexToAIIndex(new Point(GetXIndexFromPos(cursor.localPosition), GetYIndexFromPos(cursor.localPosition)));
            d[p.X][p.Y] = Const.PLAYER;

            Singleton<AudioManager>.Instance.PlayMove();
            //判断胜负，切换回合
            CheckIsWin(piece);
            EnterNextMove();
        }
        void EnterNextMove()
        {
            ingameState = ingameState == IngameState.BlackTurn ? IngameState.WhiteTurn : IngameState.BlackTurn;
            // The turn enum cast to float colours the cursor black for BlackTurn and white for
            // WhiteTurn.
            cursorImage.color = new Color((float)ingameState, (float)ingameState, (float)ingameState, 1);
            moveIndex += 1;
        }
        public void UndoLastMove()
        {
            // At moveIndex 1 no piece has been placed, so there is nothing to undo; this also ends
            // the recursion below.
            if (moveIndex <= 1)
            {
                return;
            }
            moveIndex -= 1;
            // Decrementing and flipping first makes moveIndex and ingameState name the move being
            // removed, so the piece with that pieceIndex is found.
            ingameState = ingameState == IngameState.BlackTurn ? IngameState.WhiteTurn : IngameState.BlackTurn;
            cursorImage.color = new Color((float)ingameState, (float)ingameState, (float)ingameState, 1);

            FivePiece lastPiece = piecePool.UsingList.Find(obj => obj.pieceIndex == moveIndex);
            Point p = ConvertGameIndexToAIIndex(new Point(GetXIndexFromPos(lastPiece.transform.localPosition), GetYIndexFromPos(lastPiece.transform.localPosition)));
            d[p.X][p.Y] = Const.EMPTY;

            piecePool.Push(lastPiece);

            Singleton<AudioManager>.Instance.PlayGoBack();

            //自动回退双方
            if ((ingameState == IngameState.BlackTurn && isBlackAI) || (ingameState == IngameState.WhiteTurn && isWhiteAI))
            {
                UndoLastMove();
            }
        }
        /// <summary>
        /// 显示暂停界⾯
        /// </summary>
        public void DisplayPausePanel()
        {
            // Leaving the in-game state stops Update from taking moves; SetAsLastSibling draws the
            // panel above the board, and focus goes to the continue button.
            gameState.CurState = GameStateClass.GameState.Pause;
            pausePanel.gameObject.SetActive(true);
            pausePanel.SetAsLastSibling();
            ingameInstruction.SetActive(false);
            es.SetSelectedGameObject(pauseContinue.gameObject);
        }
        /// <summary>
        /// 隐藏暂停界⾯
        /// </summary>
        public void HidePausePanel()
        {
            gameState.CurState = GameStateClass.GameState.Ingame;
            pausePanel.gameObject.SetActive(false);
            ingameInstruction.SetActive(true);
        }
        /// <summary>
        /// Shows the win sprite with the winner's name; DisplayOtherResult hides the name
        /// backgrounds, so HideResultPanel turns them back on.
        /// </summary>
        public void DisplayWinResult(string winName)
        {
            Singleton<AudioManager>.Instance.PlayGameWin();
            resultPanel.gameObject.SetActive(true);
            resultPanel.SetAsLastSibling();
            ingameInstruction.SetActive(false);
            es.SetSelectedGameObject(resultRestart.gameObject);
            winLose.sprite = win;
            winBg.SetActive(true);
            nameBg.SetActive(true);
            resultName.text = winName;
        }
        public void DisplayOtherResult(Sprite sprt)
        {
            Singleton<AudioManager>.Instance.PlayGameLose();
            resultPanel.gameObject.SetActive(true);
            resultPanel.SetAsLastSibling();
            ingameInstruction.SetActive(false);
            es.SetSelectedGameObject(resultRestart.gameObject);
            winLose.sprite = sprt;
            winBg.SetActive(false);
            nameBg.SetActive(false);
        }
        public void HideResultPanel()
        {
            winBg.SetActive(true);
            nameBg.SetActive(true);
            resultPanel.gameObject.SetActive(false);
            ingameInstruction.SetActive(true);
        }
        /// <summary>
        /// 1 is the top menu and 2 the single-player submenu; the same three buttons are relabelled
        /// in place rather than swapped for other buttons.
        /// </summary>
        private int homeState = 1;
        public void HomeClickButtons(int btnIndex)
        {
            // btnIndex 1 and 2 pick the first two buttons; any other value is treated as the third
            // button, which quits at the top level and goes back in the submenu.
            if (homeState == 1)
            {
                if (btnIndex == 1)
                {
                    homeTxt1.text = "玩家先手";
                    homeTxt2.text = "电脑先手";
                    homeTxt3.text = "返 回";
                    homeState = 2;
                    return;
                }
                else if (btnIndex == 2)
                {
                    StartGame(GameType.PlayerVsPlayer);
                    return;
                }
                else
                {
                    DisplayQuitPanel();
                    return;
                }
            }
            else if (homeState == 2)
            {
                if (btnIndex == 1)
                {
                    StartGame(GameType.PlayerVsAI_PlayerFirst);
                    return;
                }
                else if (btnIndex == 2)
                {
                    StartGame(GameType.PlayerVsAI_AIFirst);
                    return;
                }
                else
                {
                    homeTxt1.text = "单人模式";
                    homeTxt2.text = "双人对战";
                    homeTxt3.text = "退出游戏";
                    homeState = 1;
                    return;
                }
            }
        }

        public void DisplayQuitPanel()
        {
            confirmPanel.gameObject.SetActive(true);
            confirmPanel.SetAsLastSibling();
            es.SetSelectedGameObject(confirmExit.gameObject);
        }

        public void HideQuitPanel()
        {
            confirmPanel.gameObject.SetActive(false);
            es.SetSelectedGameObject(homeSingle.gameObject);
        }

        public void ConfirmQuit()
        {
            Application.Quit();
        }
        public void HideHomePanel()
        {
            homePanel.gameObject.SetActive(false);
        }
        public void DisplayHomePanel()
        {
            Singleton<AudioManager>.Instance.PlayMenuMusic();
            homePanel.gameObject.SetActive(true);
            es.SetSelectedGameObject(homeSingle.gameObject);
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        /// <param name="_gameType"></param>
        void StartGame(GameType _gameType)
        {
            // Restores the top-level labels and homeState so the home panel opens on its main menu
            // when the player returns.
            homeTxt1.text = "单人模式";
            homeTxt2.text = "双人对战";
            homeTxt3.text = "退出游戏";
            homeState = 1;
            gameType = _gameType;
            HideHomePanel();
            StartCoroutine(GameInit());
        }
        public void ResetGame()
        {
            HidePausePanel();
            HideResultPanel();
            gameState.CurState = GameStateClass.GameState.Menu;
            // Returns pieces one at a time from the front of UsingList; the loop ends only once
            // Push has taken each piece out of that list.
            while (piecePool.UsingList.Count > 0)
            {
                piecePool.Push(piecePool.UsingList[0]);
            }
        }
        public void BackToHome()
        {
            ResetGame();
            DisplayHomePanel();
        }
        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void RestartGame()
        {
            ResetGame();
            // ResetGame has set the Menu state, and GameInit then clears d and advances the state
            // into play again.
            StartCoroutine(GameInit());
        }
        #region AI
        /// <summary>
        /// BOARD_WIDTH rows are allocated by iniParam; because of the axis swap in
        /// ConvertGameIndexToAIIndex, the first index follows the board's y and the second its x.
        /// </summary>
        private int[][] d = new int[Const.BOARD_WIDTH][]; //当前的状态棋盘 0为空 1为玩家落子 -1为电脑落子
        void iniParam()
        {

            for (int i = 0; i < Const.BOARD_WIDTH; i++)
            {
                d[i] = new int[Const.BOARD_WIDTH];
                for (int j = 0; j < Const.BOARD_WIDTH; j++)
                {
                    d[i][j] = Const.EMPTY;
                }
            }

        }

        void AIMove(int aiColor)
        {
            Point bestPos;
            if (moveIndex == 1)
            {
                // The opening move skips the search and plays AI index (9,9); with a board 19
                // wide, half the length is 9, so this maps to game index (0,0), the centre.
                bestPos = new Point(9, 9);
            }
            else
            {
                bestPos = AI.getBestPos(d);
            }

            //棋盘上AI落⼦的XY坐标
            int x = bestPos.X;
            int y = bestPos.Y;
            // An x of -1 from getBestPos is passed on as winNum -1, which GameOver shows as a
            // draw.
            if (x == -1)
            {
                GameOver(x);
                return;
            }


            FivePiece piece = piecePool.Pop(true);

            // The inverse of the cursor conversion: AI indices become game indices, and
            // multiplying by Const.WIDTH gives the local position.
            Point e = ConvertAIIndexToGameIndex(bestPos);
            Vector3 tempPos = new Vector3(e.X * Const.WIDTH, e.Y * Const.WIDTH, 0F);
            piece.Init((int)ingameState == 0 ? 0 : 1, tempPos, moveIndex);

            //记录棋盘状态
            d[x][y] = Const.COMPUTER;

            Singleton<AudioManager>.Instance.PlayMove();
            //判断胜负，切换回合
            CheckIsWin(piece);
            EnterNextMove();
        }


        /// <summary>
        /// 遍历查找与起始棋⼦相连的所在该直线的棋⼦的数量
        /// </summary>
        /// <param name="start">起始棋⼦</param>
        /// <param name="algorithm">0-横、1-竖、2-左对⻆线、3.右对⻆线</param>
        private void FindNearPieceCount(FivePiece start, int algorithm)
        {
            //标记起始棋⼦已被查询过
            SetAPieceToCheck(start);
            List<FivePiece> neighbor = null;
            switch (algorithm)
            {
                case 0:
                    // Neighbour distance limit: with WIDTH 50 it is (int)71.7 = 71, which admits
                    // an orthogonal neighbour at 50 and a diagonal one at about 70.7 but not a
                    // piece two cells away at 100.
                    neighbor = piecePool.UsingList.FindAll(
                        obj => obj != start && obj.type == start.type && Mathf.Abs(obj.transform.localPosition.y - start.transform.localPosition.y) < 1
                            && Vector3.Distance(obj.transform.localPosition, start.transform.localPosition) < (int)(Const.WIDTH * 1.414f + 1)
                       );
                    break;
                case 1:
                    neighbor = piecePool.UsingList.FindAll(
                        obj => obj != start && obj.type == start.type && Mathf.Abs(obj.transform.localPosition.x - start.transform.localPosition.x) < 1
                            && Vector3.Distance(obj.transform.localPosition, start.transform.localPosition) < (int)(Const.WIDTH * 1.414f + 1)
                       );
                    break;
                case 2:
                    neighbor = piecePool.UsingList.FindAll(
                        obj => obj != start && obj.type == start.type
                            && Mathf.Abs(obj.transform.localPosition.y - obj.transform.localPosition.x - start.transform.localPosition.y + start.transform.localPosition.x) < 1
                            && Vector3.Distance(obj.transform.localPosition, start.transform.localPosition) < (int)(Const.WIDTH * 1.414f + 1)
                       );
                    break;
                case 3:
                    neighbor = piecePool.UsingList.FindAll(
                        obj => obj != start && obj.type == start.type
                            && Mathf.Abs(obj.transform.localPosition.y + obj.transform.localPosition.x - start.transform.localPosition.y - start.transform.localPosition.x) < 1
                            && Vector3.Distance(obj.transform.localPosition, start.transform.localPosition) < (int)(Const.WIDTH * 1.414f + 1)
                       );
                    break;
                default:
                    return;
            }

            //遍历符合条件的所有同类同向棋⼦，如果检查没有检查过，就递归查找与它相连的同类同向棋⼦
            foreach (FivePiece piece in neighbor)
            {
                if (!piece.pieceChecked)
                {
                    //查找与它相连的同类同向棋⼦
                    FindNearPieceCount(piece, algorithm);
                }
            }
        }
        /// <summary>
        /// 查找与其相连的棋⼦的数量
        /// </summary>
        /// <param name="startPiece"></param>
        public void CheckIsWin(FivePiece startPiece)
        {
            // Each direction is searched separately, with marks and count cleared in between, so
            // pieces visited in one direction can be counted again in the next.
            findCount = 0;
            int[] find = new int[4];//存储横、竖、主对⻆线、副对⻆线四种情况的查找结果
            for (int i = 0; i < 4; i++)
            {
                FindNearPieceCount(startPiece, i);
                find[i] = findCount;
                //重置标记
                ResetAllPiecesToUncheck();
                findCount = 0;
            }
            int max = Mathf.Max(find[0], find[1], find[2], find[3]);

            Debug.Log("max find count: " + max);
            //若⼤于等于5游戏结束 定义输赢类型：为⿊⼦时为0，⽩⼦为1
            if (max >= 5)
            {
                GameOver((int)startPiece.type);
            }
            else
            {
                ResetAllPiecesToUncheck();
            }
        }
        /// <summary>
        /// 设置查找过的棋⼦标记并统计棋⼦的数量
        /// </summary>
        /// <param name="piece"></param>
        private void SetAPieceToCheck(FivePiece piece)
        {
            piece.pieceChecked = true;
            findCount++;
        }

        /// <summary>
        /// 重置所有棋⼦均未被查过
        /// </summary>
        private void ResetAllPiecesToUncheck()
        {
            foreach (FivePiece piece in piecePool.UsingList)
            {
                piece.pieceChecked = false;
            }
        }
        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="winNum"></param>
        public void GameOver(int winNum)
        {
            // The state advances first so Update stops taking moves before the result panel
            // appears.
            gameState.EnterToNextState();
            Debug.Log("GameOver! " + winNum + " " + gameType);
            // A black win is a loss for the human only when the AI plays black, and a white win
            // only when the AI plays white; in two-player games the winner's name is always shown.
            if (winNum == 0)
            {
                if (gameType == GameType.PlayerVsAI_AIFirst)
                {
                    DisplayOtherResult(lose);
                }
                else
                {
                    DisplayWinResult(name1.text);
                }

            }
            else if (winNum == 1)
            {
                if (gameType == GameType.PlayerVsAI_PlayerFirst)
                {
                    DisplayOtherResult(lose);
                }
                else
                {
                    DisplayWinResult(name2.text);
                }
            }
            else if (winNum == -1)
            {
                DisplayOtherResult(draw);
            }
        }
        public int GetXIndexFromPos(Vector3 pos)
        {
            // Rounds to the nearest cell, so a small offset still snaps; with WIDTH 50, x = 98
            // gives 1.96 and rounds to 2.
            return Mathf.RoundToInt(pos.x / Const.WIDTH);
        }
        public int GetYIndexFromPos(Vector3 pos)
        {
            return Mathf.RoundToInt(pos.y / Const.WIDTH);
        }

        /// <summary>
        /// Swaps the axes and shifts by half the board so negative game indices become valid array
        /// indices. Example with length 19: game (x=-3, y=2) becomes AI (11, 6).
        /// </summary>
        public Point ConvertGameIndexToAIIndex(Point gameIndex)
        {
            return new Point(gameIndex.Y + (d.Length / 2), gameIndex.X + (d.Length / 2));
        }

        /// <summary>
        /// Exact inverse of the conversion above: AI (11, 6) with length 19 gives game (6-9, 11-9)
        /// = (-3, 2).
        /// </summary>
        public Point ConvertAIIndexToGameIndex(Point AIIndex)
        {
            return new Point(AIIndex.Y - (d.Length / 2), AIIndex.X - (d.Length / 2));
        }
        #endregion
    }

}
