/*
 * Shows a randomly rolled nickname that the player can reroll and accept. On enable it rolls a
 * name at once and, 0.1 s later, records the current UI selection and moves focus to
 * randomNameObj. Confirm saves the name to GameData.PlayerName, gives focus back to the recorded
 * object and asks the menu UI manager to hide the Nickname group.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Snaker{
public class NicknameUIManager : MonoBehaviour {
	public GameObject randomNameObj;

	public Transform shakeTrans;

	public Text nicknameTxt;

	private GameObject lastSelectObject;
	private string randomName;

	void OnEnable(){
		Invoke ("SetSelectObject", 0.1f);
		RandomName(true);
	}
	void SetSelectObject(){
		lastSelectObject = Singleton<GameManager>.Instance.menuUIManager.eventSystem.currentSelectedGameObject;
		Singleton<GameManager>.Instance.menuUIManager.eventSystem.SetSelectedGameObject(randomNameObj);
	}

	public void RandomName(bool firstTime)
	{
		if (firstTime) {
			randomName = GameData.RandomNickname ();
			nicknameTxt.text = randomName;
		} else {
			// Later rerolls only change the name once the shake finishes, so the text never swaps
			// mid-animation; a reroll during a shake starts it over.
			StopAllCoroutines ();
			StartCoroutine (Shake (delegate() {
				randomName = GameData.RandomNickname ();
				nicknameTxt.text = randomName;
			}));
		}
	}
	public void Confirm(){
		GameData.PlayerName = randomName;
		Singleton<GameManager>.Instance.menuUIManager.eventSystem.SetSelectedGameObject(lastSelectObject);
		Singleton<GameManager>.Instance.menuUIManager.SendMessage ("HideUIGroup", "Nickname");
	}

	/// <summary>
	/// Tilts shakeTrans on X and Z between -5 and +5 degrees with PingPong. Time advances ten units
	/// per second, so the 6-unit loop lasts about 0.6 s of scaled time, which is three full swings.
	/// It then zeroes the rotation and runs onFinish.
	/// </summary>
	IEnumerator Shake(Action onFinish){
		float time = 0f;
		while (time < 3*2) {
			shakeTrans.localEulerAngles = new Vector3(Mathf.PingPong(time * 1,1)* 10 -5, 0, Mathf.PingPong(time * 1,1)* 10 - 5);
			time = time + Time.deltaTime * 10;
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
