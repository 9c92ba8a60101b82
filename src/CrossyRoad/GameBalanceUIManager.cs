/*
 * Shows the end-of-run result screen: level, distance run, and an experience bar that fills from
 * the stored Experience toward the run's total in experience. OnEnable draws the starting state
 * and starts ExperienceProgress, which idles until FinishStarAnim sees the star named starR, then
 * raises Experience frame by frame. Each level crossed adds a box and takes the UI manager through
 * the Upgrade and LuckyDraw groups before the bar goes on. Every exit path, and OnDisable, sets
 * Experience to experience, so the gain is kept even if the animation is cut short.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CrossyRoad
{
	public class GameBalanceUIManager : MonoBehaviour
	{
		public Text levelTxt;
		public Text scoreTxt;
		public Image experienceImg;
		public GameObject replayBtnObj;
		public GameObject luckyDrawObj;

		private int level;
		private bool canProgress = false;

		public void OnEnable()
		{
			Singleton<GameCtrl>.Instance.uiManager.eventSystem.SetSelectedGameObject(null);
			canProgress = false;

			level = GameData.GetLevelByExperience(GameData.Experience);

			levelTxt.text = level.ToString();
			// The distance shown is the player's local x position truncated to an int.
			scoreTxt.text = string.Format("奔跑的距离：{0}步", (int)Singleton<Player>.Instance.transform.localPosition.x);
			StartCoroutine("ExperienceProgress");
		}

		private IEnumerator ExperienceProgress()
		{
			// The bar spans the current level's threshold to the next; e.g. thresholds 100 and 200
			// with Experience 150 give a fill of 0.5.
			int minEp = GameData.GetUpgradeExperience(level);
			int maxEp = GameData.GetUpgradeExperience(level + 1);

			experienceImg.fillAmount = (float)(GameData.Experience - minEp) / (maxEp - minEp);

			while (canProgress == false)
			{
				yield return 0;
			}

			while (GameData.Experience < GameData.experience)
			{
				// Grows about 500 per second; at 60 fps each frame adds (int)8.33 = 8.
				GameData.Experience += (int)(Time.deltaTime * 500);

				experienceImg.fillAmount = (float)(GameData.Experience - minEp) / (maxEp - minEp);
				if (GameData.Experience >= maxEp)
				{
					level++;

					//友盟统计
					Umeng.GA.SetUserLevel(level);

					levelTxt.text = level.ToString();
					// The reward box comes with the level; the upgrade panel stays up for three
					// seconds before the draw panel shows it.
					GameData.BoxCount += 1;
					Singleton<GameCtrl>.Instance.uiManager.SendMessage("AddUIGroup", "Upgrade");
					yield return new WaitForSeconds(3);
					Singleton<GameCtrl>.Instance.uiManager.SendMessage("HideUIGroup", "Upgrade");

					Singleton<GameCtrl>.Instance.uiManager.SendMessage("AddUIGroup", "LuckyDraw");

					// Waits for the draw panel to deactivate itself, then hides its group and
					// rebases the bar on the new level's thresholds.
					while (luckyDrawObj.activeSelf)
					{
						yield return 0;
					}
					Singleton<GameCtrl>.Instance.uiManager.SendMessage("HideUIGroup", "LuckyDraw");

					minEp = GameData.GetUpgradeExperience(level);
					maxEp = GameData.GetUpgradeExperience(level + 1);
				}

				yield return 0;
			}

			GameData.Experience = GameData.experience;
			experienceImg.fillAmount = (float)(GameData.Experience - minEp) / (maxEp - minEp);
			Singleton<GameCtrl>.Instance.uiManager.eventSystem.SetSelectedGameObject(replayBtnObj);
		}

		public void FinishStarAnim(Transform starTrans)
		{
			Singleton<EffectManager>.Instance.PlayEffect("StarEffect", starTrans, Vector3.zero, true);

			// Only the star named starR releases the bar; any other star just plays the effect.
			if (starTrans.name == "starR")
			{
				canProgress = true;
			}
		}

		public void RestartGame()
		{
			GameData.Experience = GameData.experience;

			// All three exits reload the active scene; only the startScene and startPage values
			// set just before differ.
			GameManager.startScene = "Game";
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		public void SelectLevel()
		{
			GameData.Experience = GameData.experience;

			GameManager.startScene = "Home";
			GameManager.startPage = "SelectLevel";
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		public void BackToMainMenu()
		{
			GameData.Experience = GameData.experience;

			GameManager.startScene = "Home";
			GameManager.startPage = "MainMenu";
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		private void OnDisable()
		{
			StopCoroutine("ExperienceProgress");
			// Leaving mid-animation must still commit the full experience gain, with a box for each
			// level the bar had still to reach.
			GameData.BoxCount += GameData.GetLevelByExperience(GameData.experience) - level;
			GameData.Experience = GameData.experience;
		}
	}
}
