/*
 * Switches the in-game UI groups by message: StartBuy on enable, then Resurgence, RedPacket and
 * the GameBalance result screen. It also points the effect manager's follow camera at the main
 * camera during play and at the UI camera for the result screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
	public class GameUIManager : MonoBehaviour
	{
		public Camera UICamera;
		public Camera mainCamera;
		public EventSystem eventSystem;

		public GameObject redPacketObj;

		private void OnEnable()
		{
			SendMessage("ShowUIGroup", "StartBuy");

			Singleton<EffectManager>.Instance.followCamera = mainCamera;
		}

		public void GameResurgence()
		{
			SendMessage("ShowUIGroup", "Resurgence");
		}

		public void OpenRedPacket(bool gameOver)
		{
			SendMessage("ShowUIGroup", "RedPacket");

			if (gameOver)
			{
				StartCoroutine("WaitForGameOver");
			}
		}

		/// <summary>
		/// Polls each frame until the red packet panel deactivates itself, then shows the result
		/// screen.
		/// </summary>
		private IEnumerator WaitForGameOver()
		{
			while (redPacketObj.activeSelf)
			{
				yield return 0;
			}

			GameOver();
		}

		public void GameOver()
		{
			SendMessage("ShowUIGroup", "GameBalance");

			Singleton<EffectManager>.Instance.followCamera = UICamera;
		}
	}
}
