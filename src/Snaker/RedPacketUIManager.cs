/*
 * Plays the red-packet lucky draw while gameplay is paused. Enabling it sets timeScale to 0, puts
 * the box tweens back at their start values and runs WaitForOpenBox, which shakes the box three
 * times over about 4.5 s and then opens it. A submit key opens the box early. Open rolls the prize
 * and plays the opening tweens. It then waits in unscaled time, restores timeScale and hides the
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

namespace Snaker{
public class RedPacketUIManager : MonoBehaviour {
	public Transform boxTrans;
	public Transform downBoxTrans;
	public Transform decorationTrans;
	public TweenMain[] openBoxTm;
	public SnakerSkin snakerSkin;
	public Text boxStateTxt;
	public Image lightImg;
	private bool hasOpen;
	private bool firstTime = true;
	void OnEnable(){
		Time.timeScale = 0;
		hasOpen = false;
		boxStateTxt.text = "开启红包";
		lightImg.color = new Color (1, 1, 1, 0);
		foreach (TweenMain tm in openBoxTm) {
			if(tm.GetType() == typeof(TweenPos))
			{
				tm.transform.localPosition = ((TweenPos)tm).from;
			}
			else if(tm.GetType() == typeof(TweenScale))
			{
				tm.transform.localScale = ((TweenScale)tm).from;
			}
		}
		decorationTrans.SetParent (boxTrans.parent);
		StartCoroutine ("WaitForOpenBox");
	}
	IEnumerator ShakeBox(Action onFinish = null){
		float time = 0f;
		// Uses unscaled time because timeScale is 0. The loop also ends as soon as the box opens.
		while (time < 3*2 && !hasOpen) {
			boxTrans.transform.localEulerAngles = new Vector3(Mathf.PingPong(time * 1,1)* 10 -5, 0, Mathf.PingPong(time * 1,1)* 10 - 5);
			time = time + Time.unscaledDeltaTime * 10;
			yield return 0;
		}
		
		boxTrans.transform.localEulerAngles = Vector3.zero;
		if (onFinish != null)
		{
			onFinish();
		}
	}
	void Update () {
		// hasOpen ignores further key presses once Open has started.
		if (!hasOpen) {
			if (Input.GetKeyDown (KeyCode.Space)
				|| Input.GetButtonDown ("Submit")
				|| Input.GetKeyDown (KeyCode.Return)
				|| Input.GetButtonDown ("Fire1")) {
				StartCoroutine ("Open");
			}
		}
	}
	IEnumerator Open(){
		float waitTime = 2f;
		Singleton<AudioManager>.Instance.PlayOK ();
		hasOpen = true;
		// Stops the auto-open timer so it cannot start Open a second time. A shake already running
		// exits on its own through hasOpen.
		StopCoroutine ("WaitForOpenBox");
				boxTrans.rotation = Quaternion.identity;
				 decorationTrans.SetParent (downBoxTrans);
				 boxStateTxt.text = "恭喜获得";
				 // Odds: a roll under 1 of 10 (10%) gives an item. Within that, 40% give a snake
				 // skin and 60% a head, so 4% and 6% overall. A skin the player already owns pays
				 // coins by its quality instead, and the wait becomes 4 s.
				 float totalRandom = UnityEngine.Random.Range (0, 10f);
				if (totalRandom < 1f) {
						float random = UnityEngine.Random.Range (0, 10f);
						if (random < 4f) {
								SnakerData snaker = GameData.GetLuckyDrawSnaker ();
								snakerSkin.SetSnakerInLuckyDraw (snaker);
								if (GameData.CheckSnakerIsOwner (snaker.id)) {
										GameData.GameCoin += GameData.qualityValue [snaker.quality];
										Singleton<PlayerDataUI>.Instance.UpdateCoin ();
										waitTime = 4f;
								} else {
										GameData.AddSnaker (snaker.id);
								}
						} else {
								HeadPictureData head = GameData.GetLuckyDrawHead ();
								snakerSkin.SetHeadInLuckyDraw (head);
								GameData.AddHead (head.id);
						}
				} else {
						// Otherwise coins: 50 if the first roll is under 1 of 9 (about 11%), else
						// 20 if a second roll is under 1 of 3, else 10. For example, rolls of 5.2
						// and then 0.4 give 20.
						int coin = UnityEngine.Random.Range (0, 9f) < 1f ? 50:UnityEngine.Random.Range (0, 3f) < 1f ? 20 : 10;

						GameData.GameCoin += coin;
						Singleton<PlayerDataUI>.Instance.UpdateCoin ();
						snakerSkin.SetCoinInLuckyDraw (coin);
				}
				foreach (TweenMain tm in openBoxTm) {
						// The first opening plays the tweens as they are; later openings reset
						// them first.
						if (!firstTime) {
								tm.ResetToBeginning ();
						}
						tm.Play ();
				}
				firstTime = false;
				float time = 0f;
				while (time < waitTime) {
						time = time + Time.unscaledDeltaTime;
						yield return 0;
				}
				HideLuckyDraw ();
	}
	IEnumerator WaitForOpenBox(){
		int i = 0;
		while (i < 3) {
			StartCoroutine (ShakeBox());
			float time = 0f;
			while(time < 0.5f * 3)
			{
				time = time + Time.unscaledDeltaTime;
				yield return 0;
			}
			i++;
		}

		StartCoroutine ("Open");
	}
	void HideLuckyDraw(){
		Time.timeScale = 1;
		gameObject.SetActive (false);
	}
}
}
