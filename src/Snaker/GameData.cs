/*
 * Holds the game's fixed tuning values and the player's saved state, using PlayerPrefs keys
 * prefixed with gameKey, many with a default when the key is absent. Owned snakers, owned heads
 * and newly gained items are each kept as one comma-separated id string, and adding an owned item
 * also marks it as a new gain. Lookups and draws read GameManager.Instance's data lists, so that
 * singleton must exist first. Pure helpers convert between experience and level, map a score to a
 * box count and format times, and GetStrength layers a timed unlimited-stamina window over the
 * stored Strength.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Snaker
{
	public class GameData
	{

		/// <summary>
		/// Prefix for every key below; Experience, for example, is saved under "Snaker_Experience".
		/// </summary>
		public const string gameKey = "Snaker";
		
		public const int maxBodyCount = 150;
		public const int maxSpeed = 30;
		public const int minSpeed = 10;

		public const int perBodyScore = 10;
		public const int headScore = 10;
		public const int foodScore = 1;
		public const int bodyScore = 3;

		public const int timeLimit = 180;
		public const int survivalTimeLimit = 300;
		public const int scoreLimit = 800;

		public const int ballCountLimit = 5;

		public const int gameOverPrice = 250;
		public const int winGamePrice = 500;
		public const int firstRankPrice = 150;
		public const int secondRankPrice = 100;
		public const int thirdRankPrice = 50;

		public const int maxBoxCount = 100;
		public const int redPacketRewardScore = 1000;

		public const int reviveCoinPrice = 20;
		public const int propPrice = 50;

		public const float fullStrength = 10;

		public static int experience;

		public static int Experience
		{
			get { return PlayerPrefs.GetInt(gameKey + "_Experience"); }
			set { PlayerPrefs.SetInt(gameKey + "_Experience",value); }
		}

		public static string PlayerName
		{
			get { return PlayerPrefs.GetString(gameKey + "_PlayerName"); }
			set { PlayerPrefs.SetString(gameKey + "_PlayerName",value); }
		}

		public static string CurrentSnaker
		{
			get
			{
				// An absent or empty key gives "s01", the same id that CheckSnakerIsOwner and
				// AddSnaker treat as owned by default; CurrentHead falls back to "h001" in the
				// same way.
				return string.IsNullOrEmpty(PlayerPrefs.GetString(gameKey + "_Current")) ? "s01" : PlayerPrefs.GetString(gameKey + "_Current");
			}
			set { PlayerPrefs.SetString(gameKey + "_Current", value); }
		}

		public static string CurrentHead
		{
			get
			{
				return string.IsNullOrEmpty(PlayerPrefs.GetString(gameKey + "_CurrentHead")) ? "h001" : PlayerPrefs.GetString(gameKey + "_CurrentHead");
			}
			set { PlayerPrefs.SetString(gameKey + "_CurrentHead", value); }
		}

		public static int[] qualityPrice = new int[5] {0, 200, 800, 1000, 3000};
		public static int[] qualityValue = new int[5] { 0, 10, 50, 200, 1000 };

		/// <summary>
		/// RandomNickname never returns a name found in this list.
		/// </summary>
		public static List<string> usedNameList = new List<string>();

		/// <summary>
		/// If this list is not empty when the app quits, GameManager grants every entry through
		/// AddSnaker.
		/// </summary>
		public static List<SnakerData> rewardSnakerList = new List<SnakerData>();

		public static int BoxCount
		{
			get { return PlayerPrefs.GetInt(gameKey + "_BoxCount"); }
			// Only the setter clamps: writing 120 stores 100 and writing -5 stores 0.
			set { PlayerPrefs.SetInt(gameKey + "_BoxCount",Mathf.Clamp(value,0,maxBoxCount)); }
		}

		public static int GameCoin
		{
			// A player with no saved coin value starts with 200 until the first write, and each
			// prop count below starts at 1.
			get {return PlayerPrefs.HasKey(gameKey + "_GameCoin") ? PlayerPrefs.GetInt(gameKey + "_GameCoin") : 200; }
			set { PlayerPrefs.SetInt(gameKey + "_GameCoin", value); }
		}

		public static int DoubleLength
		{
			get { return PlayerPrefs.HasKey(gameKey + "_DoubleLength") ? PlayerPrefs.GetInt(gameKey + "_DoubleLength") : 1; }
			set { PlayerPrefs.SetInt(gameKey + "_DoubleLength", value); }
		}

		public static int DoubleExperience
		{
			get { return PlayerPrefs.HasKey(gameKey + "_DoubleExperience") ? PlayerPrefs.GetInt(gameKey + "_DoubleExperience") : 1; }
			set { PlayerPrefs.SetInt(gameKey + "_DoubleExperience", value); }
		}

		public static int UnBeatableChance
		{
			get { return PlayerPrefs.HasKey(gameKey + "_UnBeatableChance") ? PlayerPrefs.GetInt(gameKey + "_UnBeatableChance") : 1; }
			set { PlayerPrefs.SetInt(gameKey + "_UnBeatableChance", value); }
		}

		/// <summary>
		/// These three are false in ENDLESS mode whatever the stored counts are.
		/// </summary>
		public static bool CanDoubleLength {get { return (DoubleLength > 0 && GameController.gameMode != GameController.GameMode.ENDLESS); } }
		public static bool CanDoubleExperience {get { return (DoubleExperience > 0 && GameController.gameMode != GameController.GameMode.ENDLESS); } }
		public static bool CanUnbeatable {get { return (UnBeatableChance > 0 && GameController.gameMode != GameController.GameMode.ENDLESS); } }

		public static int ReviveState
		{
			get { return PlayerPrefs.GetInt(gameKey + "_ReviveState"); }
			set { PlayerPrefs.SetInt(gameKey + "_ReviveState",value); }
		}

		public static float Strength
		{
			// An unset value means full stamina, fullStrength (10).
			get { return PlayerPrefs.HasKey(string.Format("{0}_Strength", gameKey)) ? PlayerPrefs.GetFloat(string.Format("{0}_Strength", gameKey)) : fullStrength; }
			set { PlayerPrefs.SetFloat(string.Format("{0}_Strength", gameKey), value); }
		}

		public static string EndlessTimeLimit
		{
			// When nothing is stored, this returns the present moment, so GetStrength normally
			// finds the window already over and uses Strength.
			get { return PlayerPrefs.HasKey(string.Format("{0}_EndlessTimeLimt", gameKey)) ? PlayerPrefs.GetString(string.Format("{0}_EndlessTimeLimt", gameKey)) : DateTime.Now.ToString(); }
			set { PlayerPrefs.SetString(string.Format("{0}_EndlessTimeLimt", gameKey), value); }
		}

		public static string LastLoginTime
		{
			// The default is today's midnight, so on a first launch CheckStrength counts zero days
			// and does not refill.
			get { return PlayerPrefs.HasKey(string.Format("{0}_LastLoginTime", gameKey)) ? PlayerPrefs.GetString(string.Format("{0}_LastLoginTime", gameKey)) : new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day).ToString(); }
			set { PlayerPrefs.SetString(string.Format("{0}_LastLoginTime", gameKey), value); }
		}
		

		/// <summary>
		/// Groups entries by quality from 4 down to 1 and keeps input order within each group;
		/// qualities outside 1–4 are dropped. For example, qualities [1,3,4,3] come out as
		/// [4,3,3,1].
		/// </summary>
		public static List<SnakerData> GetSortSnakerList(List<SnakerData> snakerDataList)
		{
			List<SnakerData> sortSnakerDataList = new List<SnakerData>();
			for (int i = 4; i > 0; i--)
			{
				sortSnakerDataList.AddRange(snakerDataList.FindAll(obj=>obj.quality == i));
			}
			return sortSnakerDataList;
		}

		public static SnakerData GetSnaker(string snakerId)
		{
			return GameManager.Instance.snakerDataList.Find(obj => obj.id == snakerId);
		}

		public static SnakerData GetLuckyDrawSnaker()
		{
			// The float roll in 0–100 picks a tier: below 1 gives quality 4 (1%), below 6 gives
			// quality 3 (5%), below 30 gives quality 2 (24%), otherwise quality 1. Each tier's
			// list must be non-empty, or indexing at 0 throws.
			float random = UnityEngine.Random.Range(0,100f);
			if (random < 1)
			{
				List<SnakerData> quality4List = GameManager.Instance.snakerDataList.FindAll(obj => obj.quality == 4);
				return quality4List[UnityEngine.Random.Range(0, quality4List.Count)];
			}
			if (random < 6)
			{
				List<SnakerData> quality3List = GameManager.Instance.snakerDataList.FindAll(obj => obj.quality == 3);
				return quality3List[UnityEngine.Random.Range(0, quality3List.Count)];
			}
			if (random < 30)
			{
				List<SnakerData> quality2List = GameManager.Instance.snakerDataList.FindAll(obj => obj.quality == 2);
				return quality2List[UnityEngine.Random.Range(0, quality2List.Count)];
			}

			List<SnakerData> quality1List = GameManager.Instance.snakerDataList.FindAll(obj => obj.quality == 1);
			return quality1List[UnityEngine.Random.Range(0, quality1List.Count)];
		}

		public static HeadPictureData GetLuckyDrawHead()
		{
			return GameManager.Instance.headPicDataList[UnityEngine.Random.Range(0,GameManager.Instance.headPicDataList.Count)];
		}

		public static int GetSnakerOwnerCount()
		{
			// Counts comma-separated entries. With nothing stored, Split returns one empty entry,
			// so the count is 1, matching the default-owned "s01"; GetHeadOwnerCount works the
			// same way.
			string ownerIds = PlayerPrefs.GetString(gameKey + "_Owner");
			string[] ownerIdList = ownerIds.Split(',');
			return ownerIdList.Length;
		}

		public static bool CheckSnakerIsOwner(string snakerId)
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + "_Owner");
			if (string.IsNullOrEmpty(ownerIds))
			{
				ownerIds = "s01";
			}
			return ownerIds.Contains(snakerId);
		}

		/// <summary>
		/// On the first real addition, the default id is written along with the new one, for
		/// example "s01,s07". The id must exist in snakerDataList, because its name is read for the
		/// analytics event; the new item is then flagged with AddNewGain. AddHead follows the same
		/// steps with "h001".
		/// </summary>
		public static void AddSnaker(string snakerId)
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + "_Owner");
			if (string.IsNullOrEmpty(ownerIds))
			{
				ownerIds = "s01";
			}
			if (!ownerIds.Contains(snakerId))
			{
				ownerIds = ownerIds + "," + snakerId;
				PlayerPrefs.SetString(gameKey + "_Owner", ownerIds);

				SnakerData currentData = GetSnaker(snakerId);
				Umeng.Analytics.Event("UnlockSnaker", currentData.name);

				AddNewGain(snakerId);
			}
		}

		public static HeadPictureData GetHead(string headId)
		{
			return GameManager.Instance.headPicDataList.Find(obj => obj.id == headId);
		}

		public static int GetHeadOwnerCount()
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + "_HeadOwner");
			string[] ownerIdList = ownerIds.Split(',');
			return ownerIdList.Length;
		}

		public static bool CheckHeadIsOwner(string headId)
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + "_HeadOwner");
			if (string.IsNullOrEmpty(ownerIds))
			{
				ownerIds = "h001";
			}
			return ownerIds.Contains(headId);
		}

		public static void AddHead(string headId)
		{
			string ownerIds = PlayerPrefs.GetString(gameKey + "_HeadOwner");
			if (string.IsNullOrEmpty(ownerIds))
			{
				ownerIds = "h001";
			}
			if (!ownerIds.Contains(headId))
			{
				ownerIds = ownerIds + "," + headId;
				PlayerPrefs.SetString(gameKey + "_HeadOwner", ownerIds);
				HeadPictureData currentData = GetHead(headId);
				Umeng.Analytics.Event("UnlockHead", currentData.name);

				AddNewGain(headId);
			}
		}

		/// <summary>
		/// Builds the list without duplicates: an empty list plus "s05" gives "s05", and adding
		/// "h002" then gives "s05,h002".
		/// </summary>
		public static void AddNewGain(string id)
		{
			string newGain = PlayerPrefs.GetString(gameKey + "_NewGain");
			if (string.IsNullOrEmpty(newGain))
			{
				newGain = id;
			}
			else if (!newGain.Contains(id))
			{
				newGain = newGain + "," + id;
			}
			PlayerPrefs.SetString(gameKey + "_NewGain", newGain);
		}

		public static void RemoveNewGain(string id)
		{
			string newGain = PlayerPrefs.GetString(gameKey + "_NewGain");
			if (!newGain.Contains(id))
			{
				return;
			}
			// Picks the text to remove so that no stray comma is left. From "s05,h002", removing
			// h002 strips ",h002" and leaves "s05"; removing s05 finds no ",s05", so it strips
			// "s05," and leaves "h002".
			string removeStr = newGain.Contains(",") ? (newGain.Contains("," + id) ? "," + id : id + ",") : id;
			newGain = newGain.Replace(removeStr, string.Empty);
			PlayerPrefs.SetString(gameKey + "_NewGain", newGain);
		}

		public static bool CheckIsNewGain(string id)
		{
			string newGain = PlayerPrefs.GetString(gameKey + "_NewGain");
			return newGain.Contains(id);
		}


		public static SnakerData RandomSnaker()
		{
			return GameManager.Instance.snakerDataList[UnityEngine.Random.Range(0,GameManager.Instance.snakerDataList.Count)];
		}

		public static SnakerData RandomSnaker(int quality)
		{
			List<SnakerData> currentDatas = GameManager.Instance.snakerDataList.FindAll(obj => obj.quality == quality);
			return currentDatas[UnityEngine.Random.Range(0, currentDatas.Count)];
		}

		/// <summary>
		/// Components are on a 0–255 scale; RandomFoodColor divides by 255 to get Unity's 0–1
		/// range, so (255,214,2,255) becomes about (1, 0.84, 0.008, 1).
		/// </summary>
		private static Color[] foodColor = { new Color(202f, 26f, 249f, 255f), new Color(255f, 255f, 255f, 255f), new Color(30f, 247f, 255f, 255f), new Color(78f, 196f, 32f, 255f),
			new Color(184f, 255f, 48f, 255f), new Color(255f, 214f, 2f, 255f), new Color(255f, 94f, 30f, 255f), new Color(7f, 182f, 139f, 255f), new Color(255f, 102f, 255f, 255f), };

		public static Color RandomFoodColor()
		{
			return foodColor[UnityEngine.Random.Range(0, foodColor.Length)]/255;
		}

		public static Color[] ballColor = {new Color(163f,0,180f,255f),new Color(103f,36,111f,255f),};

		private static string totalName;
		public static string RandomNickname()
		{
			// The "name" text asset is loaded once and its text is cached; each call splits it
			// into lines and trims each pick, which also removes carriage returns.
			if (string.IsNullOrEmpty(totalName))
			{
				totalName = (Resources.Load("name") as TextAsset).text;
			}
			string[] nameArray = totalName.Split('\n');
			string selfName = nameArray[UnityEngine.Random.Range(0, nameArray.Length)].Trim();
			// Draws again recursively until a name passes both checks, so the file needs at least
			// one name outside usedNameList that differs from PlayerName.
			if (usedNameList.Contains(selfName) || selfName == PlayerName)
				return RandomNickname();
			else
				return selfName;
		}

		/// <summary>
		/// Returns the total experience needed for a level: 1500 per level up to 5, 1000 per level
		/// from 6 to 16, and 500 per level after that. For example, 5 gives 7500, 16 gives 18500
		/// and 20 gives 20500.
		/// </summary>
		public static int GetUpgradeExperience(int level)
		{
			int exp = 0;
			if (level < 6)
			{
				exp = 1500 * level;
			}
			else if (level >= 6 && level < 17)
			{
				exp = 1000 * (level - 5) + GetUpgradeExperience(5);
			}
			else
			{
				exp = 500 * (level - 16) + GetUpgradeExperience(16);
			}
			return exp;
		}

		/// <summary>
		/// Inverts GetUpgradeExperience using the same band edges. For example, 7500 gives 5; 9000
		/// gives floor(1500/1000)+5 = 6; 20000 gives floor(1500/500)+16 = 19.
		/// </summary>
		public static int GetLevelByExperience(int ep)
		{
			int level;
			if (ep <= GetUpgradeExperience(5))
			{
				level = Mathf.FloorToInt(ep / 1500f);
			}
			else if (ep <= GetUpgradeExperience(16))
			{
				level = Mathf.FloorToInt((ep - GetUpgradeExperience(5)) / 1000f) + 5;
			}
			else
			{
				level = Mathf.FloorToInt((ep - GetUpgradeExperience(16)) / 500f) + 16;
			}
			return level;
		}

		/// <summary>
		/// After the 50-point offset: score 150 gives 30, 450 gives 60, 1050 gives 90, and the
		/// result is capped at maxBoxCount. Scores below 50 give negative values.
		/// </summary>
		public static int HighBoard(int score)
		{
			score -= 50;
			// Each band gives one box per 5, 10, 20 or 50 points. For example, a score of 250
			// becomes 200 after the offset, which gives floor(100/10)+30 = 40.
			if (score < 100)
			{
				return Mathf.FloorToInt(score / 5f);
			}
			if (score < 400)
			{
				return Mathf.FloorToInt((score - 100) / 10f) + 30;
			}
			if (score < 1000)
			{
				return Mathf.FloorToInt((score - 400) / 20f) + 60;
			}
			else
			{
				return Mathf.Clamp(Mathf.FloorToInt((score - 1000) / 50f) + 90, 0, maxBoxCount);
			}
		}

		/// <summary>
		/// Stamina is unlimited while EndlessTimeLimit lies in the future. An expired span prints
		/// with a leading '-'. In that case the limit key is deleted and the stored Strength is
		/// used.
		/// </summary>
		public static float GetStrength()
		{
			TimeSpan endlessTimeSpan = DateTime.Parse(EndlessTimeLimit).Subtract(DateTime.Now);
			Debug.Log("endlessTimeSpan " + endlessTimeSpan.ToString());
			if (!endlessTimeSpan.ToString().Contains("-"))
			{
				return float.PositiveInfinity;
			}
			else
			{
				DeleteEndlessTimeLimit();
				return Strength;
			}
		}

		private static void DeleteEndlessTimeLimit()
		{
			if (PlayerPrefs.HasKey(string.Format("{0}_EndlessTimeLimt", gameKey)))
			{
				PlayerPrefs.DeleteKey(string.Format("{0}_EndlessTimeLimt", gameKey));
				Debug.Log("DeleteEndlessTimeLimit");
			}
		}

		/// <summary>
		/// Shows only minutes and seconds from the TimeSpan, so 3725 seconds displays as 02:05. The
		/// fraction is the hundredths part, so 65.37 with two decimals gives 01:05:37. Any other
		/// FractionDecimals value uses a single-digit format for the same hundredths value. Zero or
		/// negative input returns "00:00:00" whatever ShowFraction is.
		/// </summary>
		public static string FormatTime(float TimeValue, bool ShowFraction, float FractionDecimals)
		{
			string FormatedTimeString = "00:00:00";
			if(TimeValue > 0)
			{
				TimeSpan TimeSpanObject = TimeSpan.FromSeconds(TimeValue);
				float First = TimeSpanObject.Minutes;
				float Second = TimeSpanObject.Seconds;
				float Fraction = (TimeValue * 100) % 100;
				if(ShowFraction)
				{
					if(FractionDecimals == 2)
					{
						FormatedTimeString = string.Format("{0:00}:{1:00}:{2:00}", First, Second, Fraction);
					}
					else
					{
						FormatedTimeString = string.Format("{0:00}:{1:00}:{2:0}", First, Second, Fraction);
					}
				}
				else
				{
					FormatedTimeString = string.Format("{0:00}:{1:00}", First, Second);
				}
			}
			return FormatedTimeString;
		}
	}
}
