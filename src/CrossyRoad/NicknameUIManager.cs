/*
 * Prompts for a generated nickname. The random-name button takes focus, and each reroll shakes the
 * button and then picks a name. Confirm stores the shown name as PlayerName, gives focus back and
 * hides the Nickname group.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
	public class NicknameUIManager : MonoBehaviour
	{
		public MenuUIManager menuUIManager;

		public GameObject randomNameObj;
		public Transform shakeTrans;
		public Text nicknameTxt;

		private GameObject lastSelectObject;
		private string randomName;

		private void OnEnable()
		{
			// Selection waits 0.1 s, then remembers what was focused so Confirm can restore it.
			Invoke("SetSelectObject", 0.1f);

			RandomName(true);
		}

		private void SetSelectObject()
		{
			lastSelectObject = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.SetSelectedGameObject(randomNameObj);
		}

		public void RandomName(bool firstTime)
		{
			// Later rolls shake the button first and only change the name once the shake ends; a roll
			// during a shake starts it over.
			if (!firstTime)
			{
				StopAllCoroutines();
				StartCoroutine(Shake(delegate ()
				{
					randomName = GameData.RandomNickname();
					nicknameTxt.text = randomName;
				}));
			}
			else
			{
				randomName = GameData.RandomNickname();
				nicknameTxt.text = randomName;
			}
		}

		public void Confirm()
		{
			GameData.PlayerName = randomName;
			EventSystem.current.SetSelectedGameObject(lastSelectObject);
			menuUIManager.SendMessage("HideUIGroup", "Nickname");
		}

		private IEnumerator Shake(System.Action onFinish)
		{
			float t = 0;
			// t grows at ten times elapsed time, so the shake lasts about 0.6 s, swinging between
			// -5 and 5 degrees.
			while (t < 6)
			{
				shakeTrans.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10 - 5, 0, Mathf.PingPong(t, 1) * 10 - 5);
				t += Time.deltaTime * 10;
				yield return 0;
			}
			shakeTrans.localEulerAngles = Vector3.zero;
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
