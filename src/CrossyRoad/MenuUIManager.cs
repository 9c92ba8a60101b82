/*
 * Routes the menu scene between UI groups by message; enabling it starts the menu music and hides
 * every group. LoadMainMenu shows the lucky-box entry only while boxes remain, and adds the
 * nickname prompt over the menu while no player name is stored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
	public class MenuUIManager : Singleton<MenuUIManager>
	{
		public EventSystem eventSystem;
		public GameObject luckyBoxesObj;

		private void OnEnable()
		{
			Singleton<AudioManager>.Instance.PlayMenuMusic();

			SendMessage("HideAllUIGroup");
		}

		public void LoadMainMenu()
		{
			SendMessage("ShowUIGroup", "MainMenu");
			luckyBoxesObj.SetActive(GameData.BoxCount > 0);

			if (string.IsNullOrEmpty(GameData.PlayerName))
			{
				SendMessage("AddUIGroup", "Nickname");
			}
		}

		public void LoadSkin()
		{
			SendMessage("ShowUIGroup", "Skin");
		}

		public void LoadHead()
		{
			SendMessage("ShowUIGroup", "Head");
		}

		public void LoadShop()
		{
			SendMessage("ShowUIGroup", "Shop");
		}

		public void LoadLuckyBoxes()
		{
			SendMessage("ShowUIGroup", "LuckyBoxes");
		}

		public void LoadSelectLevel()
		{
			SendMessage("ShowUIGroup", "SelectLevel");
		}

		public void LoadShopFromGame()
		{
			SendMessage("ShowUIGroup", "ShopFromGame");
		}
	}
}
