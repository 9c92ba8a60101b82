/*
 * Starts up and shuts down the app. On wake it starts analytics, can wipe all saved prefs, hides
 * the UI through SendMessage to other components on this object, wires the message box prefab and
 * refills stamina on a new day. Start shows the startScene group, then for Home opens the page
 * named by startPage and plays menu music; any other scene plays game music. Quitting grants
 * pending rewards, and quitting or pausing saves today's date as the last login.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Snaker {
	public class GameManager : Singleton<GameManager> {

		public static string startScene = "Home";
		public static string startPage = "MainMenu";

		/// <summary>
		/// When set in the Inspector, every PlayerPrefs key is cleared before CheckStrength runs,
		/// so all GameData defaults apply from then on.
		/// </summary>
		public bool deleteAll;
		public MenuUIManager menuUIManager;

		public List<SnakerData> snakerDataList = new List<SnakerData>();
		public List<HeadPictureData> headPicDataList = new List<HeadPictureData>();

		public Sprite[] borderSprites;
		public Sprite[] rankSprites;
		public Color[] rankBgColor;
		public Sprite[] qualityCoins;
		public Sprite[] packageBagSprites;
		public Sprite[] packageBorderSprites;
		public Color[] packageLineColor;

		public Sprite survivalNormalSprite;
		public Sprite survivalFireSprite;

		public GameObject messageBoxPrefab;

		public bool inGame;

		void Awake()
		{
			Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Android");
			if (deleteAll)
			{
				PlayerPrefs.DeleteAll();
			}

			//先隐藏所有的UI
			SendMessage("HideAllUIGroup");

			MessageBox.messageBoxObj = messageBoxPrefab;

			CheckStrength();
		}

		void Start () 
		{
			//打开启动界面
			SendMessage("ShowUIGroup",startScene);

			if (startScene == "Home")
			{
				// A startPage that matches none of these names opens no page, but menu music still
				// plays.
				if (startPage == "MainMenu")
				{
					menuUIManager.LoadMainMenu();
				}
				else if (startPage == "SelectLevel")
				{
					menuUIManager.LoadSelectLevel();
				}
				else if (startPage == "Chapter2")
				{
					menuUIManager.LoadChapter(2);
				}
				else if (startPage == "Chapter3")
				{
					menuUIManager.LoadChapter(3);
				}
				else if (startPage == "ShopFromGame")
				{
					menuUIManager.LoadShopFromGame();
				}
				Singleton<AudioManager>.Instance.PlayMenuMusic();
				inGame = false;
			}
			else
			{
				Singleton<AudioManager>.Instance.PlayGameMusic();
				inGame = true;
			}
		}

		void CheckStrength()
		{
			TimeSpan loginTimeSpan = DateTime.Now.Subtract(DateTime.Parse(GameData.LastLoginTime));
			Debug.Log("loginTimeSpan " + loginTimeSpan.Days);
			// Days counts whole days since the stored midnight; saved yesterday and checked at
			// 09:00 today gives 33 hours, so 1 day, and stamina refills. SaveData then stamps
			// today, so the refill happens once per day.
			if (loginTimeSpan.Days > 0)
			{
				GameData.Strength = GameData.fullStrength;
				SaveData();
			}
		}

		public void LoadLevel(string key)
		{
			SendMessage("ShowUIGroup",key);
		}

		void OnApplicationQuit()
		{
			// Snakers awarded but not yet granted are saved as owned before exit.
			if(GameData.rewardSnakerList.Count > 0)
			{
				Debug.LogWarning("还没来得及给你奖励,你就关游戏啦！");
				foreach (SnakerData snakerData in GameData.rewardSnakerList)
				{
					GameData.AddSnaker(snakerData.id);
				}
			}
			SaveData();
		}

		void OnApplicationPause(bool pause)
		{
			// Called on both pause and resume, stamping today's date each time; a resume on a later
			// day first refills stamina, as a start does.
			if (!pause) CheckStrength();
			SaveData();
		}

		void SaveData()
		{
			// Only the date is kept, so CheckStrength measures calendar days, not time since the
			// last session.
			GameData.LastLoginTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day).ToString();
			Debug.Log("save login time" + GameData.LastLoginTime);
		}
	}

}
