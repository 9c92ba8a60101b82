using System.Collections.Generic;
using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// Static store for player progress, in PlayerPrefs under keys that start with "CrossyRoad_".
	/// The level curve, prices and nicknames are Snaker's, which the two games share.
	/// </summary>
	public class GameData
	{
		public const string gameKey = "CrossyRoad";

		/// <summary>
		/// The run's total experience, stored into Experience by the result screen.
		/// </summary>
		public static int experience;

		public static int Experience
		{
			get { return PlayerPrefs.GetInt(gameKey + "_Experience"); }
			set { PlayerPrefs.SetInt(gameKey + "_Experience", value); }
		}

		public static string PlayerName
		{
			get { return PlayerPrefs.GetString(gameKey + "_PlayerName"); }
			set { PlayerPrefs.SetString(gameKey + "_PlayerName", value); }
		}

		public static string CurrentRole
		{
			// An unset key falls back to "r01", the role everyone owns.
			get { return string.IsNullOrEmpty(PlayerPrefs.GetString(gameKey + "_CurrentRole")) ? "r01" : PlayerPrefs.GetString(gameKey + "_CurrentRole"); }
			set { PlayerPrefs.SetString(gameKey + "_CurrentRole", value); }
		}

		public static string CurrentHead
		{
			get { return string.IsNullOrEmpty(PlayerPrefs.GetString(gameKey + "_CurrentHead")) ? "h001" : PlayerPrefs.GetString(gameKey + "_CurrentHead"); }
			set { PlayerPrefs.SetString(gameKey + "_CurrentHead", value); }
		}

		public static int BoxCount
		{
			get { return PlayerPrefs.GetInt(gameKey + "_BoxCount"); }
			set { PlayerPrefs.SetInt(gameKey + "_BoxCount", Mathf.Clamp(value, 0, Snaker.GameData.maxBoxCount)); }
		}

		public static int GameCoin
		{
			// 200 is the starting balance.
			get { return PlayerPrefs.HasKey(gameKey + "_GameCoin") ? PlayerPrefs.GetInt(gameKey + "_GameCoin") : 200; }
			set { PlayerPrefs.SetInt(gameKey + "_GameCoin", value); }
		}

		public static int[] qualityPrice = Snaker.GameData.qualityPrice;
		public static int[] qualityValue = Snaker.GameData.qualityValue;

		public static int GetUpgradeExperience(int level)
		{
			return Snaker.GameData.GetUpgradeExperience(level);
		}

		public static int GetLevelByExperience(int ep)
		{
			return Snaker.GameData.GetLevelByExperience(ep);
		}

		public static string RandomNickname()
		{
			return Snaker.GameData.RandomNickname();
		}

		public static int GetRoleOwnerCount()
		{
			return Owned("_RoleOwner", "r01").Count;
		}

		public static bool CheckRoleIsOwner(string roleId)
		{
			return Owned("_RoleOwner", "r01").Contains(roleId);
		}

		public static void AddRole(string roleId)
		{
			if (AddOwned("_RoleOwner", "r01", roleId))
				Umeng.Analytics.Event("UnlockRole", GameManager.Instance.roleDataList.Find(obj => obj.id == roleId).name);
		}

		/// <summary>
		/// Quality 4 with 1%, 3 with 5%, 2 with 24% and 1 with 70%, as Snaker's draw; roles of
		/// quality -1 are never drawn.
		/// </summary>
		public static RoleData GetLuckyDrawRole()
		{
			float random = UnityEngine.Random.Range(0, 100f);
			int quality = random < 1 ? 4 : random < 6 ? 3 : random < 30 ? 2 : 1;
			List<RoleData> roles = GameManager.Instance.roleDataList.FindAll(obj => obj.quality == quality);
			return roles[UnityEngine.Random.Range(0, roles.Count)];
		}

		public static HeadPictureData GetHead(string headId)
		{
			return GameManager.Instance.headPicDataList.Find(obj => obj.id == headId);
		}

		public static int GetHeadOwnerCount()
		{
			return Owned("_HeadOwner", "h001").Count;
		}

		public static bool CheckHeadIsOwner(string headId)
		{
			return Owned("_HeadOwner", "h001").Contains(headId);
		}

		public static void AddHead(string headId)
		{
			if (AddOwned("_HeadOwner", "h001", headId))
				Umeng.Analytics.Event("UnlockHead", GetHead(headId).name);
		}

		public static HeadPictureData GetLuckyDrawHead()
		{
			return GameManager.Instance.headPicDataList[UnityEngine.Random.Range(0, GameManager.Instance.headPicDataList.Count)];
		}

		/// <summary>
		/// The owned ids of a comma list; the first one is always owned.
		/// </summary>
		private static List<string> Owned(string key, string first)
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + key);
			return new List<string>((string.IsNullOrEmpty(ownerIds) ? first : ownerIds).Split(','));
		}

		/// <summary>
		/// Adds the id once and marks it as a new gain; false when it was owned already.
		/// </summary>
		private static bool AddOwned(string key, string first, string id)
		{
			List<string> owned = Owned(key, first);
			if (owned.Contains(id))
				return false;
			owned.Add(id);
			PlayerPrefs.SetString(gameKey + key, string.Join(",", owned.ToArray()));
			List<string> newGain = NewGains();
			newGain.Add(id);
			PlayerPrefs.SetString(gameKey + "_NewGain", string.Join(",", newGain.ToArray()));
			return true;
		}

		private static List<string> NewGains()
		{
			string newGain = PlayerPrefs.GetString(gameKey + "_NewGain");
			return string.IsNullOrEmpty(newGain) ? new List<string>() : new List<string>(newGain.Split(','));
		}

		public static bool CheckIsNewGain(string id)
		{
			return NewGains().Contains(id);
		}

		public static void RemoveNewGain(string id)
		{
			List<string> newGain = NewGains();
			newGain.Remove(id);
			PlayerPrefs.SetString(gameKey + "_NewGain", string.Join(",", newGain.ToArray()));
		}
	}
}
