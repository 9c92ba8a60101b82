/*
 * Shows the player's name, level, coin count and current head. UpdateCoin and UpdateHead are
 * public so draws and head changes can refresh them without re-enabling the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
	public class PlayerDataUI : Singleton<PlayerDataUI>
	{
		public Text nameTxt;
		public Text levelTxt;
		public Text coinTxt;
		public Image insideCircle;
		public Image headImg;

		private void OnEnable()
		{
			nameTxt.text = GameData.PlayerName;
			levelTxt.text = string.Format("等级：{0}", GameData.GetLevelByExperience(GameData.Experience).ToString());
			UpdateCoin();
			UpdateHead();
		}

		public void UpdateCoin()
		{
			coinTxt.text = string.Format("金币：{0}", GameData.GameCoin.ToString());
		}

		public void UpdateHead()
		{
			HeadPictureData head = GameData.GetHead(GameData.CurrentHead);
			insideCircle.color = head.insideCircleColor;
			headImg.sprite = head.headSprite;
			headImg.SetNativeSize();
		}
	}
}
