/*
 * Offers a revive after death, with the offer chosen by GameData.ReviveState: 0 is free, 1 costs
 * coins and 2 goes through AndroidSDKManager.Buy. OnEnable shows the matching UI group and focuses
 * its button after 0.1 s. The free and coin revives move ReviveState on to the next offer. Close
 * hides the panel and either revives the player or shows the game-over UI, depending on canRevive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Snaker{
public class ReviveUIManager : MonoBehaviour {
	public TweenScale ts;

	public GameObject freeObj;
	public GameObject coinObj;
	public GameObject rmbObj;

	private bool canRevive;

	void OnEnable(){
		// Cleared on every showing, so closing without a completed revive leads to game over.
		canRevive = false;
		ts.ResetToBeginning ();
		ts.Play ();
		// All groups are hidden first, so only the current state's group shows. A ReviveState
		// outside 0 to 2 leaves every group hidden.
		SendMessage ("HideAllUIGroup");
		switch(GameData.ReviveState)
		{
		case 0:
			SendMessage ("ShowUIGroup", "Free");
			StartCoroutine("SelectButton", freeObj);
			break;
		case 1:
			SendMessage("ShowUIGroup", "Coin");
			StartCoroutine("SelectButton", coinObj);
			break;
		case 2:
			SendMessage("ShowUIGroup", "RMB");
			StartCoroutine("SelectButton", rmbObj);
			break;
		}
	}

	IEnumerator SelectButton(GameObject obj){
		yield return new WaitForSeconds (0.1f);
		Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject (obj);
	}

	public void Revive(int state){
		switch (state) {
		case 0:
			FinishRevive();
			// The next death will offer the coin revive.
			GameData.ReviveState = 1;
			break;
		case 1:
			MessageBox.OpenMessageBox(transform.parent, 
			                          string.Format("确定花费{0}金币购买一次{1}吗？", 
			              string.Format("<color=#FF5C38FF>{0}</color>", GameData.reviveCoinPrice),
			              string.Format("<color=#9AC730FF>{0}</color>", 
			              "复活机会")), 
			                          2, 
			delegate() {
				Debug.Log ("gamecoin " + GameData.GameCoin);
				if (GameData.GameCoin < GameData.reviveCoinPrice) {
					MessageBox.OpenMessageBox (transform.parent, 
					                           "金币不足", 
					                           1, 
					                           null, 
					                           null); 
				} else {
					GameData.GameCoin = GameData.GameCoin - GameData.reviveCoinPrice;
					Singleton<PlayerDataUI>.Instance.UpdateCoin();
					FinishRevive();
					// After a coin revive, the next offer is the paid one.
					GameData.ReviveState = 2;
				}
			}, 
			                          null);
			break;
		case 2:
			// The revive happens only in PaySuccess, which leaves ReviveState at 2. Fail and
			// cancel only show a message and keep the panel open.
			Singleton<AndroidSDKManager>.Instance.Buy("TOOL9", PaySuccess, PayFail, PayCancel);
			break;
		}
	}
	void PaySuccess(){
		FinishRevive ();
	}
	void PayFail(){
		MessageBox.OpenMessageBox(transform.parent, 
		                          "购买失败！", 
		                          1, 
		                          null, 
		                          null); 
	}
	void PayCancel(){
		MessageBox.OpenMessageBox(transform.parent, 
		                          "支付取消！", 
		                          1, 
		                          null, 
		                          null); 
	}
	public void FinishRevive(){
		canRevive = true;
		Close ();
	}

	public void Close(){
		Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject(null);
		Singleton<GameController>.Instance.uiManager.SendMessage ("HideUIGroup", "Revive");
		if (canRevive) {
			Singleton<GameController>.Instance.PlayerRevive ();
		} else {
			Singleton<GameController>.Instance.ShowGameOverUI ();
		}
	}
}
}
