/*
 * Drives one selectable character head in a menu. It loads the head's closed-eye and open-eye
 * sprites by index and blinks between them. It also scales, tweens and flips the head depending on
 * whether it is the current selection and where it sits among its siblings. UpdateUI stores the
 * index as the object's name, and UpdateTransition parses that name back, so UpdateUI must run
 * first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RoleItem : MonoBehaviour {
	
	public SpriteRenderer roleSprite;
	public SpriteRenderer shadow;
	TweenScale[] ts;
	
	Sprite closeEyes;
	Sprite openEyes;
	
	void Awake() {
		ts = GetComponents<TweenScale>();
	}
	
	public void UpdateUIAndTransition(int roleIndex) {
		UpdateUI(roleIndex);
		UpdateTransition();
	}

	public void UpdateUI(int roleIndex) {
		name = roleIndex.ToString();
		closeEyes = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-c", roleIndex));
		openEyes = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-n", roleIndex));
		
		// Coroutines are started by name so they can be stopped by name; restarting makes the
		// blink cycle use the newly loaded sprites.
		StopCoroutine("BlinkEyes");
		StartCoroutine("BlinkEyes");
		StopCoroutine("WaitForDisableShadow");
		shadow.gameObject.SetActive(true);
		shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 1);
	}
	
	public void UpdateTransition() {
		if(int.Parse(name) == Singleton<FootballMenuUIManager>.Instance.currentSelect) {
			transform.localScale = Vector3.one;

			StopCoroutine("WaitForDisableShadow");
			StartCoroutine("WaitForDisableShadow");

			foreach(TweenScale t in ts) {
				t.ResetToBeginning();
				t.Play();
			}
		}
		else {
			transform.localScale = Vector3.one * 0.55f;

			foreach(TweenScale t in ts) {
				t.enabled = false;
			}
		}
		
		// Items at sibling index 3 or above are turned 180 degrees about Y, which mirrors them.
		if(transform.GetSiblingIndex() > 2) {
			transform.localEulerAngles = new Vector3(0, 180f, 0);
		}
		else {
			transform.localEulerAngles = Vector3.zero;
		}
	}
	
	IEnumerator WaitForDisableShadow() {
		yield return new WaitForSeconds(0.5f);
		
		float time = 0.0f;
		while (time < 1.0f)
		{
			shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, Mathf.Lerp(1, 0, time));
			time += Time.deltaTime;
			yield return null;
		}
		
		shadow.gameObject.SetActive(false);
		shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 1);
		yield return new WaitForSeconds(1f);
		shadow.gameObject.SetActive(true);
	}
	
	IEnumerator BlinkEyes() {
		while(true) {
			roleSprite.sprite = openEyes;
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
			roleSprite.sprite = closeEyes;
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
		}
	}
}
