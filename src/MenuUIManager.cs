/*
 * On enable, hides all UI groups, starts the menu music and shows the group named by
 * firstShowPage, "Menu" or "Level"; any other value shows none. The menu path enables its tweens
 * one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuUIManager : MonoBehaviour {

	public Transform yellowBallTrans;
	public TweenMain[] tweens;
	
	void OnEnable () {
		SendMessage("HideAllUIGroup");
		Singleton<BallAudioCtrl>.Instance.PlayMenuMusic();
		if (Singleton<BallGameManager>.Instance.firstShowPage == "Menu") {
			SendMessage("ShowUIGroup", "Menu");
			StartCoroutine("WaitForPlayTween");
		} else if (Singleton<BallGameManager>.Instance.firstShowPage == "Level") {
			SendMessage("ShowUIGroup", "Level");
		}
	}

	IEnumerator WaitForPlayTween () {
		yield return new WaitForSeconds(1f);
		foreach (var tween in tweens) {
			tween.enabled = true;
		}
	}
}
