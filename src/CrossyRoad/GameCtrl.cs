using PublicDefinitions;
using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// The run: StartBuy's start puts it in play, a death offers the revive, and giving up settles
	/// the run's experience and best distance before the red packet (for a long run) and the result.
	/// </summary>
	public class GameCtrl : Singleton<GameCtrl>
	{
		public const int cExperiencePerStep = 10;
		public const int cRedPacketDistance = 100;

		public GameUIManager uiManager;
		public bool boughtDoubleEXP;
		public GameStateClass gameState = new GameStateClass();

		public void PlayerDied()
		{
			gameState.EnterToNextState();
			uiManager.GameResurgence();
		}

		/// <summary>
		/// Giving up: the distance is the player's x; double experience doubles the run's share.
		/// </summary>
		public void GameOver()
		{
			int distance = (int)Singleton<Player>.Instance.transform.localPosition.x;
			GameData.experience = GameData.Experience + distance * cExperiencePerStep * (boughtDoubleEXP ? 2 : 1);
			if (distance > PlayerPrefsManager.CrossyRoadPrefs.LoadBestScore())
			{
				PlayerPrefsManager.CrossyRoadPrefs.SaveBestScore(distance);
			}
			if (distance >= cRedPacketDistance)
			{
				uiManager.OpenRedPacket(true);
			}
			else
			{
				uiManager.GameOver();
			}
		}
	}
}
