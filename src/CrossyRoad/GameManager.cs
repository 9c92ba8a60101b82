using System.Collections.Generic;
using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// The scene root: on load it shows the group named by startScene and, at home, the page named
	/// by startPage. A reload with other statics opens another page.
	/// </summary>
	public class GameManager : Singleton<GameManager>
	{
		public static string startScene = "Home";
		public static string startPage = "MainMenu";

		public List<RoleData> roleDataList = new List<RoleData>();
		public List<HeadPictureData> headPicDataList = new List<HeadPictureData>();
		public Sprite[] rankSprites;
		public Color[] rankBgColor;
		public Sprite[] qualityCoins;
		public GameObject messageBoxPrefab;

		void Awake()
		{
			SendMessage("HideAllUIGroup");
			MessageBox.messageBoxObj = messageBoxPrefab;
		}

		void Start()
		{
			SendMessage("ShowUIGroup", startScene);
			if (startScene == "Home")
			{
				if (startPage == "MainMenu")
				{
					Singleton<MenuUIManager>.Instance.LoadMainMenu();
				}
				else if (startPage == "SelectLevel")
				{
					Singleton<MenuUIManager>.Instance.LoadSelectLevel();
				}
				else if (startPage == "ShopFromGame")
				{
					Singleton<MenuUIManager>.Instance.LoadShopFromGame();
				}
			}
		}

		public void LoadLevel(string key)
		{
			SendMessage("ShowUIGroup", key);
		}
	}
}
