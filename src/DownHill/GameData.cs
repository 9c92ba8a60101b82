/*
 * Keeps the player's UserInfo in one static field, saved to and loaded from prefs as JSON under
 * one key; Init loads it and creates a fresh one if nothing is stored.
 */
using UnityEngine;

namespace DownHill
{
	public class GameData
	{
		public static UserInfo UserInfo;

		public static void Init ()
		{
			LoadUserInfo ();
			if (UserInfo == null) {
				UserInfo = new UserInfo ();
			}
		}

		public static void SaveUserInfo ()
		{
			string data = JsonUtility.ToJson (UserInfo);
			SGTool.saveStringDataToPrefs ("DownHill", data);
		}

		public static void LoadUserInfo ()
		{
			string tmp = SGTool.getStringDataFromPrefs ("DownHill");
			if (!string.IsNullOrEmpty (tmp)) {
				UserInfo = new UserInfo ();
				UserInfo = JsonUtility.FromJson<UserInfo> (tmp);
			}
		}
	}
}
