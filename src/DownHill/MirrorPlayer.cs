/*
 * Animates a mirrored copy of the player. It shows the same character child, repeats a
 * squash-and-hop in place on each player jump, hides itself once the player object is inactive
 * and, after a falling speed is set, slides down every frame. The hop works from the position and
 * scale recorded in Awake and ends by restoring them.
 */
using UnityEngine;
using System.Collections;

namespace DownHill
{
	public class MirrorPlayer : MonoBehaviour
	{
		Vector3 initScale, initPosition;
		public GameObject player;
		float fallingDownSpeed;

		void Awake ()
		{
			initScale = transform.localScale;
			initPosition = transform.localPosition;
			// A negative speed means not falling; Update only moves the copy when the speed is
			// above zero.
			fallingDownSpeed = -1f;
		}

		public void ShowPlayer (int index)
		{
			transform.GetChild (index).gameObject.SetActive (true);
		}

		void Update ()
		{
			if (!player.activeSelf && gameObject.activeSelf) {
				gameObject.SetActive (false);
			}
			if(fallingDownSpeed > 0f){
				transform.Translate(fallingDownSpeed * Vector3.down * Time.deltaTime);
			}
		}

		public void SetFallingDownSpeed (float speed)
		{
			fallingDownSpeed = speed;
			// Stopping the hop here keeps it from snapping localPosition back to initPosition
			// while the copy falls.
			StopCoroutine ("PlayJumpCoroutine");
		}

		public void PlayJump ()
		{
			if (gameObject.activeSelf) {
				StopCoroutine ("PlayJumpCoroutine");
				StartCoroutine ("PlayJumpCoroutine");
			}
		}

		IEnumerator PlayJumpCoroutine ()
		{
			float timer = 0f;
			while (timer < 0.1f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, new Vector3 (initScale.x + 0.3f, initScale.y - 0.5f, initScale.z + 0.3f), 0.01f);
				timer += Time.deltaTime;
				yield return 0;
			}
			timer = 0f;
			while (timer < 0.07f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, initScale, 0.01f);
				timer += Time.deltaTime;
				yield return 0;
			}
			float jumpT = 0f;
			Vector3 startPos = initPosition;
			Vector3 tgtPos = initPosition;
			Vector3 halfPos = startPos + Vector3.up * 1.5f;
			Vector3 jumpScale = new Vector3 (1f, 1.3f, 0.7f) * 2.5f;
			jumpT = 0f;
			// jumpT rises by 2 per second, so the hop takes about half a second; up to 0.3 the
			// rise uses 3*jumpT (0.9 at 0.3), then the descent uses 2*jumpT-0.3, which reaches 1
			// at jumpT 0.65.
			while (jumpT < 1f) {
				jumpT += 2f * Time.deltaTime;
				if (jumpT < 0.3f) {
					transform.localPosition = Vector3.Lerp (startPos, halfPos, 3f * jumpT);
					transform.localScale = Vector3.Lerp (initScale, jumpScale, 3f * jumpT);
				} else {
					transform.localPosition = Vector3.Lerp (halfPos, tgtPos, 2f * jumpT - 0.3f);
					transform.localScale = Vector3.Lerp (jumpScale, initScale, 2f * jumpT - 0.3f);
				}
				yield return 0;
			}
			timer = 0f;
			while (timer < 0.1f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, new Vector3 (initScale.x + 0.3f, initScale.y - 0.5f, initScale.z + 0.3f), 0.01f);
				timer += Time.deltaTime;
				yield return 0;
			}
			timer = 0f;
			while (timer < 0.07f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, initScale, 0.01f);
				timer += Time.deltaTime;
				yield return 0;
			}
			// MoveTowards steps are capped at 0.01 per frame and may not reach the target, so the
			// final values are set directly.
			transform.localPosition = initPosition;
			transform.localScale = initScale;
		}
	}
}
