/*
 * Boots the game: Awake starts analytics, optionally wipes PlayerPrefs, loads user data and hides
 * the UI groups, then Start shows the start scene's group and its menu page. User data is saved on
 * pause and on quit.
 */
using UnityEngine;

namespace DownHill
{
	public class GameManager : Singleton<GameManager>
	{
		public static string startScene = "Home";
		public static string startPage = "MainMenu";

		public bool deleteAll;

		public MenuUIManager menuUIManager;

		void Awake ()
		{
			Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", "Android");
			if (deleteAll) {
				// The wipe runs before GameData.Init, so the load finds nothing and a fresh
				// UserInfo is created.
				PlayerPrefs.DeleteAll ();
			}
			GameData.Init ();
			SendMessage ("HideAllUIGroup");
		}

		void Start ()
		{
			SendMessage ("ShowUIGroup", startScene);
			if (startPage == "MainMenu") {
				menuUIManager.LoadMainMenu ();
			} else if (startPage == "SelectPlayer") {
				menuUIManager.LoadSelectPlayer ();
			}
		}

		public void LoadLevel (string key)
		{
			SendMessage ("ShowUIGroup", key);
		}

		void OnApplicationPause (bool isPause)
		{
			if (isPause) {
				GameData.SaveUserInfo ();
				PlayerPrefs.Save ();
			}
		}

		public override void OnApplicationQuit ()
		{
			base.OnApplicationQuit ();
			GameData.SaveUserInfo ();
		}
	}
}
