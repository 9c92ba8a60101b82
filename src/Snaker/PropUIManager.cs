/*
 * Runs the pre-game prop shop. Slot indexes 0 (double length), 1 (double experience) and 2
 * (unbeatable chance) line up across buttonImg, buttonTxt and freeObj. On enable it replays the
 * scale tween and marks owned props as opened. Each Buy method asks for confirmation, then either
 * offers the shop when coins run short, or deducts propPrice, sets the prop to 1, refreshes the
 * coin and prop-state panels and marks its slot. Close shows the Game group and starts the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Snaker{
public class PropUIManager : MonoBehaviour {
	public Sprite openSp;
	public Sprite closeSp;

	public Image[] buttonImg;
	public Text[] buttonTxt;
	public GameObject[] freeObj;
	public GameObject closeObj;

	public TweenScale ts;

	void OnEnable(){
		ts.ResetToBeginning ();
		ts.Play ();
		if (GameData.DoubleLength > 0) {
			buttonImg [0].sprite = openSp;
			buttonTxt [0].text = "已开启";
			buttonTxt[0].color = Color.white;
			// A slot's freeObj is shown only while no PlayerPrefs key for that prop exists.
			if(!PlayerPrefs.HasKey ("Snaker_DoubleLength"))
			{
				freeObj[0].SetActive(true);
			}
		}
		if (GameData.DoubleExperience > 0) {
			buttonImg [1].sprite = openSp;
			buttonTxt [1].text = "已开启";
			buttonTxt[1].color = Color.white;
			if(!PlayerPrefs.HasKey ("Snaker_DoubleExperience"))
			{
				freeObj[1].SetActive(true);
			}
		}
		if (GameData.UnBeatableChance > 0) {
			buttonImg [2].sprite = openSp;
			buttonTxt [2].text = "已开启";
			buttonTxt[2].color = Color.white;
			if(!PlayerPrefs.HasKey ("Snaker_UnBeatableChance"))
			{
				freeObj[2].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Focuses the first prop still at zero, in slot order, or the close button once all three are
	/// owned.
	/// </summary>
	public void SetSelectButton(){
		Debug.Log (GameData.DoubleLength + " " + GameData.DoubleExperience + " " + GameData.UnBeatableChance);
		if (GameData.DoubleLength == 0) {
			Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject (buttonImg [0].gameObject);
		} else if (GameData.DoubleExperience == 0) {
			Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject (buttonImg [1].gameObject);
		} else if (GameData.UnBeatableChance == 0) {
			Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject (buttonImg [2].gameObject);
		} else {
			Singleton<GameController>.Instance.uiManager.eventSystem.SetSelectedGameObject (closeObj);
		}
	}
	public void BuyDoubleLength(){
		// An owned prop opens no dialog, so it is not charged twice.
		if (GameData.DoubleLength > 0) {
			return;
		}
		// The dialog is parented two levels up and shows the price and prop name as colour-tagged
		// rich text. The first delegate holds the purchase check.
		MessageBox.OpenMessageBox (transform.parent.parent, 
		                           string.Format("确定花费{0}金币购买一次{1}吗？", 
		              string.Format("<color=#FF5C38FF>{0}</color>", GameData.propPrice),
		              string.Format("<color=#9AC730FF>{0}</color>", 
		              "长度双倍")), 
		                           2, 
		delegate() {
			Debug.Log ("gamecoin " + GameData.GameCoin);
			// Coins are compared only inside the callback, so the balance is read when the player
			// confirms, not when the dialog opens.
			if (GameData.GameCoin < GameData.propPrice) {
				MessageBox.OpenMessageBox (transform.parent.parent, 
				                           "金币不足，是否前往金币商店？", 
				                           2, 
				                           delegate() {
					Invoke ("LoadShop", 0.2f);
				}, 
				                           null); 
			} else {
				// GameData is changed first, and then the coin label and prop-state icons are
				// refreshed, so both panels show the new values.
				GameData.GameCoin = GameData.GameCoin - GameData.propPrice;
				Singleton<PlayerDataUI>.Instance.UpdateCoin();
				GameData.DoubleLength = 1;
				Singleton<PropStateUI>.Instance.UpdatePropState();
				buttonImg [0].sprite = openSp;
				buttonTxt[0].text = "已开启";
				buttonTxt[0].color = Color.white;
				if(!PlayerPrefs.HasKey ("Snaker_DoubleLength"))
				{
					freeObj[0].SetActive(true);
				}
				// Delayed by 0.1 s, after which focus moves past the slot that is now owned.
				Invoke("SetSelectButton", 0.1f);
			}
		}, 
		                           null);
	}

	/// <summary>
	/// Same flow as BuyDoubleLength, applied to slot 1 and DoubleExperience.
	/// </summary>
	public void BuyDoubleExperience(){
		if (GameData.DoubleExperience > 0) {
			return;
		}
		MessageBox.OpenMessageBox (transform.parent.parent, 
		                           string.Format("确定花费{0}金币购买一次{1}吗？", 
		              string.Format("<color=#FF5C38FF>{0}</color>", GameData.propPrice),
		              string.Format("<color=#9AC730FF>{0}</color>", 
		              "经验双倍")), 
		                           2, 
		delegate() {
			if (GameData.GameCoin < GameData.propPrice) {
				MessageBox.OpenMessageBox (transform.parent.parent, 
				                           "金币不足，是否前往金币商店？", 
				                           2, 
				                           delegate() {
					Invoke ("LoadShop", 0.2f);
				}, 
				                           null); 
			} else {
				GameData.GameCoin = GameData.GameCoin - GameData.propPrice;
				Singleton<PlayerDataUI>.Instance.UpdateCoin();
				GameData.DoubleExperience = 1;
				Singleton<PropStateUI>.Instance.UpdatePropState();
				buttonImg [1].sprite = openSp;
				buttonTxt[1].text = "已开启";
				buttonTxt[1].color = Color.white;
				if(!PlayerPrefs.HasKey ("Snaker_DoubleExperience"))
				{
					freeObj[1].SetActive(true);
				}
				Invoke("SetSelectButton", 0.1f);
			}
		}, 
		                           null);
	}

	/// <summary>
	/// Same flow as BuyDoubleLength, applied to slot 2 and UnBeatableChance.
	/// </summary>
	public void BuyUnbeatableChance(){
		if (GameData.UnBeatableChance > 0) {
			return;
		}
		MessageBox.OpenMessageBox (transform.parent.parent, 
		                           string.Format("确定花费{0}金币购买一次{1}吗？", 
		              string.Format("<color=#FF5C38FF>{0}</color>", GameData.propPrice),
		              string.Format("<color=#9AC730FF>{0}</color>", 
		              "无敌护盾")), 
		                           2, 
		delegate() {
			if (GameData.GameCoin < GameData.propPrice) {
				MessageBox.OpenMessageBox (transform.parent.parent, 
				                           "金币不足，是否前往金币商店？", 
				                           2, 
				                           delegate() {
					Invoke ("LoadShop", 0.2f);
				}, 
				                           null); 
			} else {
				GameData.GameCoin = GameData.GameCoin - GameData.propPrice;
				Singleton<PlayerDataUI>.Instance.UpdateCoin();
				GameData.UnBeatableChance = 1;
				Singleton<PropStateUI>.Instance.UpdatePropState();
				buttonImg [2].sprite = openSp;
				buttonTxt[2].text = "已开启";
				buttonTxt[2].color = Color.white;
				if(!PlayerPrefs.HasKey ("Snaker_UnBeatableChance"))
				{
					freeObj[2].SetActive(true);
				}
				Invoke("SetSelectButton", 0.1f);
			}
		}, 
		                           null);
	}

	public void Close(){
		Singleton<GameController>.Instance.uiManager.SendMessage ("ShowUIGroup", "Game");
		Singleton<GameController>.Instance.StartGame ();
	}

	/// <summary>
	/// Sets GameManager's static startScene and startPage, then reloads the active scene. Static
	/// fields keep their values across the reload.
	/// </summary>
	void LoadShop(){
		GameManager.startScene = "Home";
		GameManager.startPage = "ShopFromGame";
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
}
}
