/*
 * Fills the player summary panel from GameData each time it is enabled: the head picture and
 * circle colours, then name, coins, level and strength for whichever text fields are assigned. The
 * Update methods are public, so other screens, such as the prop and revive purchases, can refresh
 * one field after changing GameData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Snaker{
public class PlayerDataUI : Singleton<PlayerDataUI> {
	public Text nameTxt;
	public Text levelTxt;
	public Text coinTxt;
	public Text strengthTxt;

	public Image outCircle;
	public Image insideCircle;
	public Image headImg;

	void OnEnable(){
		UpdateHead ();
		if (nameTxt) {
			UpdateName ();
		}
		if (coinTxt) {
			UpdateCoin ();
		}
		if (levelTxt) {
			UpdateLevel ();
		}
		if (strengthTxt) {
			UpdateStrength ();
		}
	}
	public void UpdateHead(){
		HeadPictureData data = GameData.GetHead(GameData.CurrentHead);
		outCircle.color = data.outCircleColor;
		insideCircle.color = data.insideCircleColor;
		headImg.sprite = data.headSprite;
		headImg.SetNativeSize ();
	}
	public void UpdateName(){
		if (nameTxt) {
			nameTxt.text = GameData.PlayerName;
		}
	}
	public void UpdateCoin(){
		if (coinTxt) {
			coinTxt.text = string.Format ("金币：{0}", GameData.GameCoin.ToString ());
		}
	}
	public void UpdateLevel(){
		if (levelTxt) {
			levelTxt.text = string.Format ("等级：{0}", GameData.GetLevelByExperience(GameData.Experience).ToString ());
		}
	}
	public void UpdateStrength(){
		if (strengthTxt) {
			float strength = GameData.GetStrength();
			// PositiveInfinity marks an unlimited-strength period. The days left are
			// EndlessTimeLimit minus now, plus one so a partial day counts. For example, 2 days 5
			// hours left shows 3.
			if(strength == float.PositiveInfinity)
			{
				TimeSpan timeOffset = DateTime.Parse (GameData.EndlessTimeLimit).Subtract (DateTime.Now);
				strengthTxt.text = string.Format ("无限体力{0}天", (timeOffset.Days + 1).ToString ());
			}
			else
			{
				// Finite strength is shown against a fixed maximum of 10.
				strengthTxt.text = string.Format ("体力剩余:{0}/{1}", strength.ToString(), 10f.ToString ());
			}
		}
	}
}
}
