/*
 * Moving hazard that hops from step to step. StartAIJumping tries a jump every 0.4 seconds,
 * keeping its last direction or turning to the first alternative whose target differs from the
 * current step, and PlayJump animates the arc and landing before moving standingStep. When not
 * jumping it sinks with a collapsing step or falls when it has none. Touching the Player during
 * play sends the hit message, and two objects with the same name remove one of themselves.
 */
using UnityEngine;
using System.Collections;

namespace DownHill
{
	public class MovingAI : GameObjectCacher
	{
		const float cBusJumpSpeed = 4f;

		float jumpT;
		public bool isJumping;
		public Step standingStep;
		public GameObject[] displayObjs;

		Vector3 lastDir;
		/// <summary>
		/// Throttles StartAIJumping: the loop wakes every 0.1 s but only jumps once more than 0.4 s
		/// have passed.
		/// </summary>
		float lastJumpTime;

		void Update ()
		{
			if (!isJumping) {
				if (standingStep == null) {
					transform.Translate (16f * Vector3.down * Time.deltaTime);
				}
				if (standingStep && standingStep.isCollapsing) {
					transform.Translate (Step.cStepCollapsingSpeed * Vector3.down * Time.deltaTime);
				}
			}
		}

		void OnTriggerEnter (Collider other)
		{
			// Both objects get this callback, so of a same-named pair the one with the higher
			// instance ID destroys the lower.
			if (other.name == name && other.GetInstanceID() < GetInstanceID()) {
				Destroy (other.gameObject);
			}
			if (other.name != "Player") {
				return;
			}
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame ()) {
				return;
			}
			other.SendMessage ("PlayerGetHitByAnimalOrBus", SendMessageOptions.DontRequireReceiver);
		}

		public IEnumerator StartAIJumping ()
		{
			while (true) {
				if (Time.time - lastJumpTime > 0.4f) {
					lastJumpTime = Time.time;

					if (!standingStep.gameObject.activeSelf || standingStep.isCollapsing) {
						Destroy (gameObject);
					}
					// A zero direction means no jump yet, so the first try goes down-left.
					if (lastDir == Vector3.zero) {
						lastDir = Vector3.down + Vector3.left;
					}

					// A result other than standingStep counts as a usable move; directions are
					// tried as kept, turned, reversed, then turned the other way, and lastDir
					// stays as it was if none works.
					if (standingStep.ChangeStandingStep (standingStep, lastDir) != standingStep) {
					} else if (standingStep.ChangeStandingStep (standingStep, ChangeDirection (lastDir, 1)) != standingStep) {
						lastDir = ChangeDirection (lastDir, 1);
					} else if (standingStep.ChangeStandingStep (standingStep, ChangeDirection (lastDir, 2)) != standingStep) {
						lastDir = ChangeDirection (lastDir, 2);
					} else if (standingStep.ChangeStandingStep (standingStep, ChangeDirection (lastDir, 3)) != standingStep) {
						lastDir = ChangeDirection (lastDir, 3);
					}
					StartCoroutine (PlayJump (lastDir));
				}
				yield return new WaitForSeconds (0.1f);
			}
		}

		public IEnumerator PlayJump (Vector3 dir)
		{
			isJumping = true;
			Step nextStep = standingStep.ChangeStandingStep (standingStep, dir);
			jumpT = 0f;
			Vector3 startPos = standingStep.spawnPos + Vector3.up;
			Vector3 tgtPos = nextStep.spawnPos + Vector3.up;
			// The apex is the midpoint of start and target raised by 1.5.
			Vector3 halfPos = 0.5f * (startPos + tgtPos) + 1.5f * Vector3.up;
			Vector3 jumpScale = new Vector3 (1f, 1.5f, 0.7f);
			// Rotation changes only for the four diagonal directions; any other dir keeps the
			// previous facing.
			if (dir.x < 0f && dir.y < 0f) {
				transform.localEulerAngles = GameCtrl.cFaceLeftDir;

			} else if (dir.z < 0f && dir.y < 0f) {
				transform.localEulerAngles = GameCtrl.cFaceRightDir;

			} else if (dir.x > 0f && dir.y > 0f) {
				transform.localEulerAngles = Vector3.zero;

			} else if (dir.z > 0f && dir.y > 0f) {
				transform.localEulerAngles = 90f * Vector3.up;
			}

			jumpT = 0f;
			while (jumpT < 1f) {
				// At speed 4 the arc takes about a quarter second; 3.3*jumpT reaches about 1 at
				// 0.3, and 1.43*jumpT-0.3 then runs from about 0.13 to 1 before clamping.
				jumpT += cBusJumpSpeed * Time.deltaTime;
				if (jumpT < 0.3f) {
					transform.position = Vector3.Lerp (startPos, halfPos, 3.3f * jumpT);
					transform.localScale = Vector3.Lerp (Vector3.one, jumpScale, 3.3f * jumpT);
				} else {
					transform.position = Vector3.Lerp (halfPos, tgtPos, 1.43f * jumpT - 0.3f);
					transform.localScale = Vector3.Lerp (jumpScale, Vector3.one, 1.43f * jumpT - 0.3f);
				}
				yield return 0;
			}
			standingStep = nextStep;

			Vector3 landScale = new Vector3 (1f, 0.7f, 1f);
			jumpT = 0f;
			while (jumpT < 1f) {
				// The landing squash runs at 15 per second, about 0.07 s, pressing the new step to
				// landScale and back while the hazard dips 0.2.
				jumpT += 15f * Time.deltaTime;
				if (jumpT < 0.5f) {
					standingStep.transform.localScale = Vector3.Lerp (Vector3.one, landScale, 2f * jumpT);
					transform.position = Vector3.Lerp (tgtPos, tgtPos + 0.2f * Vector3.down, 2 * jumpT);
				} else {
					standingStep.transform.localScale = Vector3.Lerp (landScale, Vector3.one, 2f * jumpT - 1f);
					transform.position = Vector3.Lerp (tgtPos + 0.2f * Vector3.down, tgtPos, 2 * jumpT - 1f);
				}
				yield return 0;
			}
			isJumping = false;
		}

		/// <summary>
		/// Rotates a diagonal: case 1 moves the horizontal part to the other axis, e.g. (-1,-1,0)
		/// to (0,-1,-1); case 2 negates all; case 3 does both, e.g. (-1,-1,0) to (0,1,1). Other
		/// values return input unchanged.
		/// </summary>
		public Vector3 ChangeDirection (Vector3 input, int step)
		{
			switch (step) {
			default:
				return input;
			case 1:
				return new Vector3 (input.x == 0 ? input.z : 0, input.y, input.z == 0 ? input.x : 0);
			case 2:
				return - 1f * input;
			case 3:
				return new Vector3 (input.x == 0 ? - input.z : 0, - input.y, input.z == 0 ? - input.x : 0);
			}
		}
	}
}
