/*
 * Runs the in-game screen of the rolling-ball puzzle. On enable it uses SendMessage to sibling
 * components to switch the visible UI group to "Game", and it starts the game music. Each frame it
 * redraws the move bars and maps input to the level, undo and restart actions, each of which plays
 * a sound and drops the guide arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BallGameUICtrl : MonoBehaviour {
	public RollingBallGameCtrl gameCtrl;
	public EventSystem eventSystem; 

	public Button home;
	public Image moveLeftBg;
	public Image moveLeft;
	public BallGameGuideManger gameGuide;

	void OnEnable () {
		SendMessage("HideAllUIGroup");
		SendMessage("ShowUIGroup", "Game");
		Singleton<BallAudioCtrl>.Instance.PlayGameMusic();
	}

	void Update () { 
		// The back bar spans the level's full move allowance and the front bar the moves left, so
		// the uncovered part shows the moves used.
		SetMoveLeftCount(moveLeftBg, RollingBallGameCtrl.cMovesByLevel[Singleton<BallGameManager>.Instance.currentLevel]);
		SetMoveLeftCount(moveLeft, gameCtrl.moveLeft);
		if (Singleton<RollingBallGameCtrl>.Instance.gameState.CurState == PublicDefinitions.GameStateClass.GameState.Playing) {
			if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetButtonDown("Fire3")) {
				ClickLevelButton();
			} else if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
				&& Singleton<RollingBallGameCtrl>.Instance.moveLeft < RollingBallGameCtrl.cMovesByLevel[Singleton<RollingBallGameCtrl>.Instance.currentLevel]) {
				// Undo and restart need at least one spent move, that is, moveLeft below the level
				// allowance.
				ClickGoBackButton();
			} else if (Input.GetButtonDown("Submit") || Input.GetKeyDown((KeyCode)10) || Input.GetButtonDown("Fire1")) {
				if (Singleton<RollingBallGameCtrl>.Instance.moveLeft < RollingBallGameCtrl.cMovesByLevel[Singleton<RollingBallGameCtrl>.Instance.currentLevel]) {
					ClickRestartButton();
				}
			}
		}
	}

    public void SetMoveLeftCount(Image tgt, int count) {
        // Each move is 50 units wide. With a centered pivot the right edge stays at x 280: count 3
        // gives width 150 centered at 205.
        tgt.rectTransform.sizeDelta = new Vector2(50 * count, 50);
        tgt.rectTransform.anchoredPosition = new Vector2(280 - 25 * count, -140);
    }
	    
    public void ClickLevelButton() {
		gameCtrl.ClearGame();
		Singleton<BallGameManager>.Instance.firstShowPage = "Level";
        Singleton<BallGameManager>.Instance.LoadLevel("Home");
		Singleton<BallAudioCtrl>.Instance.PlayGoBack();
		CheckToRemoveGuideArrow();
    }

    public void ClickGoBackButton() {
        // The index passed is the last move made: an allowance of 5 with 2 left means 3 moves, so
        // index 2. A move is refunded only if the revert succeeds.
        if (gameCtrl.levelCtrl.RevertToLastMove(RollingBallGameCtrl.cMovesByLevel[gameCtrl.currentLevel] - gameCtrl.moveLeft - 1)) {
		    gameCtrl.moveLeft++;
		}
		Singleton<BallAudioCtrl>.Instance.PlayGoBack();
		CheckToRemoveGuideArrow();
    }

    public void ClickRestartButton() {
        gameCtrl.RestartGame();
		Singleton<BallAudioCtrl>.Instance.PlayOK();
		CheckToRemoveGuideArrow();
    }

	public void ShowGameResult() {
		SendMessage("ShowUIGroup", "GameResult");
	}

	public void ShowGameGuide(int guideIndex) {
		SendMessage("ShowUIGroup", "Guide");
	}

	public void CheckToRemoveGuideArrow () {
        if (gameGuide.guideArrow != null) {
            Destroy(gameGuide.guideArrow.gameObject);
        }
	}
}
