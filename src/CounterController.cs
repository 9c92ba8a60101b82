/*
 * Shows a three-image countdown lasting GameController.startDelay, then destroys its own game
 * object. Update starts the countdown coroutine once; it swaps sprites every third of the delay
 * and starts a scale pulse for each.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CounterController : MonoBehaviour {

	public Sprite[] number;
	public Image numImg;
	
	Vector3 startingScale = new Vector3(1f, 1f, 1f);
	Vector3 targetScale = new Vector3(1.2f, 1.2f, 1f);
	
	bool runOnce = false;
	
	void Awake () {
		numImg.sprite = number[0];
		
		numImg.transform.localScale = startingScale;
	}
	
	void Update () {
	    if(!runOnce) {
	    	StartCoroutine(countdown());
	    }
	}
	
	IEnumerator countdown() {
		// Set before the first yield so that the next frame's Update does not start a second
		// countdown.
		runOnce = true;
		StartCoroutine(animate());

		yield return new WaitForSeconds(GameController.startDelay / 3f);

		numImg.transform.localScale = startingScale;

		StartCoroutine(animate());
        numImg.sprite = number[1];

		yield return new WaitForSeconds(GameController.startDelay / 3f);

        numImg.transform.localScale = startingScale;

		StartCoroutine(animate());
		numImg.sprite = number[2];

		yield return new WaitForSeconds(GameController.startDelay / 3f);

		Object.Destroy(gameObject);
	}
	
	IEnumerator animate() {
		
		float t = 0;
		while(t < 1f) {
			// t grows by elapsed seconds, so each pulse from scale 1 to 1.2 takes about one second
			// whatever startDelay is.
			t += Time.deltaTime * 1f;

			numImg.transform.localScale = new Vector3(Mathf.SmoothStep(startingScale.x, targetScale.x, t), Mathf.SmoothStep(startingScale.y, targetScale.y, t), 0.001f);

			yield return null;
		}
	}
}
