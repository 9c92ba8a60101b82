/*
 * Drives the mode-select screen. With fewer than three ModeUI entries, the arrows toggle between
 * the first two. With three or more, the cards form a carousel that slides 580 units per step, and
 * the card that ends near x = 0 becomes the current mode. CheckSelection shows that mode's
 * instruction text. StartGame loads the Game level for a playable mode when strength remains, or
 * opens the chapter for a card whose mode is NULL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

namespace Snaker{
public class SelectLevelUIManager : MonoBehaviour {
	public ModeUI[] modeUI;
	public ModeUI currentModeUI;
	public GameObject instructionObj;
	public Text instructionTxt;
	public TweenScale instructionTs;
	public TweenPos caishenTp;
	public GameObject okObj;
	/// <summary>
	/// These flags make the tweens restart from the beginning on every play after the first.
	/// </summary>
	private bool resetCaishen;
	private bool resetDialogue;

	private int minX = - 580;
	private int maxX = 580;
	/// <summary>
	/// Wrap borders: a card whose target goes past maxX + 500 or minX - 500 jumps to the opposite
	/// border before sliding. For example, moving right from 580 targets 1160, which is beyond
	/// 1080, so the card slides from -1160 to -580 instead.
	/// </summary>
	private int leftBorder = - 580 * 2;
	private int rightBorder = 580 * 2;

	private bool canChangeMode = true;

	void OnEnable(){
		// The two-card layout always starts on the first card. The carousel keeps its positions
		// and dims every card before CheckSelection picks the centred one.
		if (modeUI.Length < 3) {
			modeUI[0].OnSelectMode();
			modeUI[1].OnDisSelectMode(0.85f);
			currentModeUI = modeUI[0];
		} else {
			foreach (ModeUI mode in modeUI) {
				mode.OnDisSelectMode(0.7f);
			}
		}
		CheckSelection ();
		if (caishenTp) {
			if(resetCaishen){
				caishenTp.ResetToBeginning ();
			}
			caishenTp.Play ();
			resetCaishen = true;
		}
		canChangeMode = true;
	}
	void Update(){
		// Arrow keys move the modes only while the OK button has focus.
		if (Singleton<GameManager>.Instance.menuUIManager.eventSystem.currentSelectedGameObject == okObj) {
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				LeftArrow ();
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				RightArrow();
			}
		}
	}
	public void LeftArrow(){
		if (modeUI.Length >= 3) {
			// canChangeMode blocks a new step until every slide has called back. The shared count
			// reaches modeUI.Length only when the last card finishes.
			if(!canChangeMode){
				return;
			}
			canChangeMode = false;
			int count = 0;
			foreach (ModeUI mode in modeUI) {
				mode.OnDisSelectMode(0.7f);
				StartCoroutine(ChangeMode(mode.transform, 1, delegate() {
					count++;
					if(count == modeUI.Length)
					{
						canChangeMode = true;
						CheckSelection ();
					}
				}));
			}
		} else {
			modeUI[0].OnSelectMode();
			modeUI[1].OnDisSelectMode(0.85f);
			currentModeUI = modeUI[0];
			CheckSelection ();
		}
	}
	public void RightArrow(){
		if (modeUI.Length >= 3) {
			if(!canChangeMode){
				return;
			}
			canChangeMode = false;
			int count = 0;
			foreach (ModeUI mode in modeUI) {
				mode.OnDisSelectMode(0.7f);
				// Direction -1 lowers x, bringing the card on the right into the centre.
				StartCoroutine(ChangeMode(mode.transform, -1, delegate() {
					count ++;
					if(count == modeUI.Length)
					{
						canChangeMode = true;
						CheckSelection ();
					}
				}));
			}

		} else {
			modeUI[0].OnDisSelectMode(0.85f);
			modeUI[1].OnSelectMode();
			currentModeUI = modeUI[1];
			CheckSelection ();
		}
	}
	void CheckSelection(){
		if (modeUI.Length >= 3) {
			foreach (ModeUI mode in modeUI) {
				// A card counts as centred within 10 units of x = 0. If none is centred,
				// currentModeUI keeps its previous value.
				float distance = Mathf.Abs (mode.transform.localPosition.x);
				if (distance < 10f) {
					mode.OnSelectMode ();
					currentModeUI = mode;
				}
			}
		}
		switch (currentModeUI.gameMode) {
		case GameController.GameMode.ENDLESS:
			instructionObj.SetActive (true);
			instructionTxt.text = "新手模式：无经验加成。";
			break;
		case GameController.GameMode.TIME:
			instructionObj.SetActive (true);
			instructionTxt.text = "限时竞赛：3分钟内分数最高的玩家获胜。";
			break;
		case GameController.GameMode.SCORE:
			instructionObj.SetActive (true);
			instructionTxt.text = "高分竞赛：先获得800分的玩家获胜。";
			break;
		case GameController.GameMode.COMPETITION:
			instructionObj.SetActive (true);
			instructionTxt.text = "抢球竞赛：先获得5个闪光球的玩家获胜。";
			break;
		case GameController.GameMode.FFA:
			instructionObj.SetActive (true);
			// Only FFA and SURVIVAL replay the dialogue tween, resetting it on every showing after
			// the first.
			if(resetDialogue){
				instructionTs.ResetToBeginning ();
			}
			instructionTs.Play ();
			resetDialogue = true;
			instructionTxt.text = "欢乐模式：财神爷会突然出现派送红包，快去抢吧。";
			break;
		case GameController.GameMode.SURVIVAL:
			instructionObj.SetActive (true);
			if(resetDialogue){
				instructionTs.ResetToBeginning ();
			}
			instructionTs.Play ();
			resetDialogue = true;
			instructionTxt.text = "生存模式：生存模式启动后尽可能快的把身体避开绿色闪光区，3秒后可是会毁坏噢。";
			break;
		default:
			instructionObj.SetActive(false);
			instructionTxt.text = string.Empty;
			break;
		}
	}

	IEnumerator ChangeMode(Transform trans, int direction, Action callBack){
		Vector3 pos = trans.localPosition;
		float startX = trans.localPosition.x;
		float endX = trans.localPosition.x + direction * 580;
		if (direction == 1 && endX > maxX + 500) {
			startX = leftBorder;
			endX = leftBorder + 580;
		} else if (direction == -1 && endX < minX - 500) {
			startX = rightBorder;
			endX = rightBorder - 580;
		}

		float time = 0f;
		while (time < 0.5f) {
			// Slides linearly over 0.5 s of scaled time, then snaps to endX so the card ends
			// exactly on its slot.
			pos.x = Mathf.Lerp(startX, endX, time / 0.5f);
			trans.localPosition = pos;
			time = time + Time.deltaTime;
			yield return 0;
		}
		pos.x = endX;
		trans.localPosition = pos;
		if (callBack != null) {
			callBack ();
		}
	}
	public void StartGame(){
		if (currentModeUI.gameMode != GameController.GameMode.NULL) {
			// A playable mode needs strength above zero; an infinite strength value passes.
			// Otherwise the dialog offers the shop and the mode is not started.
			if(GameData.GetStrength() <= 0)
			{
				MessageBox.OpenMessageBox (transform.parent.parent, 
				                           "体力不足,是否前往礼包商店？", 
				                           2, 
				                           delegate() {
					Invoke ("LoadShop", 0.2f);
				}, 
				                           null); 
				return;
			}
			GameController.gameMode = currentModeUI.gameMode;
			Singleton<GameManager>.Instance.LoadLevel ("Game");
		} else {
			Singleton<GameManager>.Instance.menuUIManager.LoadChapter(currentModeUI.gameChapter);
		}
	}
	void LoadShop(){
		Singleton<GameManager>.Instance.menuUIManager.LoadShop();
	}
}
}
