/*
 * Fills the result panel each time it is enabled: it restarts the scale tween, then picks the
 * background, title, texts and a confirm action from the outcome. There are four cases: a win on
 * level 15, any other win, a loss with no moves left, and any other loss. ConfirmBtn runs the
 * stored action, which hides "GameResult", shows "Game" and then returns to level selection,
 * starts the next level or restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultUIManager : MonoBehaviour {
	public TweenScale tweenScale;
	public Image bgImg;
	public Image titleImg;
	public Text contentTxt;
	public Text buttonTxt;
	public Sprite winSprite;
	public Sprite loseSprite;
	public Sprite noStepTitle;
	public Sprite winTitle;
    public Sprite loseTitle;
	public Sprite passTitle;	
	public Button confirmBtn;
	/// <summary>
	/// Set only by OnEnable, so ConfirmBtn does nothing before the panel is first shown.
	/// </summary>
	System.Action onConfirm;

	void OnEnable () {
		tweenScale.ResetToBeginning();
		tweenScale.Play();
		if (Singleton<RollingBallGameCtrl>.Instance.isWin) {
			bgImg.sprite = winSprite;
			// Level 15 gets the pass title and leads back to level selection instead of NextGame.
			if (Singleton<BallGameManager>.Instance.currentLevel == 15) {
				titleImg.sprite = passTitle;
			    titleImg.SetNativeSize();
				contentTxt.text = "游戏会更新解锁\n更多关卡，等待您的挑战！";
				buttonTxt.text = "确定";
				onConfirm = () => {
					Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("HideUIGroup", "GameResult");
					Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("ShowUIGroup", "Game");					
					Singleton<RollingBallGameCtrl>.Instance.UICtrl.ClickLevelButton();
				};
			} else {
                titleImg.sprite = winTitle;
			    titleImg.SetNativeSize();
				contentTxt.text = "继续玩下一关";
				buttonTxt.text = "继续";
				onConfirm = () => {
					Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("HideUIGroup", "GameResult");
					Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("ShowUIGroup", "Game");
					Singleton<RollingBallGameCtrl>.Instance.NextGame();
				};
			}
		} else if (Singleton<RollingBallGameCtrl>.Instance.moveLeft <= 0) {
	        // Running out of moves differs from other losses only in its title sprite; both
	        // restart.
	        titleImg.sprite = noStepTitle;
	        titleImg.SetNativeSize();
	        bgImg.sprite = loseSprite;
			contentTxt.text = "重新开始游戏";
			buttonTxt.text = "重玩";
			onConfirm = () => {
				Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("HideUIGroup", "GameResult");
				Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("ShowUIGroup", "Game");
				Singleton<RollingBallGameCtrl>.Instance.RestartGame();
			};
		} else {
	        titleImg.sprite = loseTitle;
	        titleImg.SetNativeSize();
			bgImg.sprite = loseSprite;
			contentTxt.text = "重新开始游戏";
			buttonTxt.text = "重玩";
			onConfirm = () => {
				Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("HideUIGroup", "GameResult");
				Singleton<RollingBallGameCtrl>.Instance.UICtrl.SendMessage("ShowUIGroup", "Game");
				Singleton<RollingBallGameCtrl>.Instance.RestartGame();
			};
		}
	}

	public void ConfirmBtn () {
		if (onConfirm != null) {
			onConfirm();
		}
		// Read after the action has run, so it sees any level change that action made.
		if (Singleton<BallGameManager>.Instance.currentLevel > 4) {
            Singleton<RollingBallGameCtrl>.Instance.UICtrl.eventSystem.SetSelectedGameObject(null);
		}
	}

}
