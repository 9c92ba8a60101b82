/*
 * Controls the player on a staircase of steps. PlayJump and PlaySlip move it one step diagonally
 * while easing the camera target, then on landing count down poison and shield moves, add to the
 * score, apply the new step's effect in StandOnANewStep and ask the step manager for the next
 * floor. Update watches for a missing, collapsing or inactive step and for poison reaching zero,
 * and calls GameLose. Hazard handlers end the run unless the shield is on, and isJumping tells
 * Update and the delayed coroutines whether a move is under way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DownHill
{
	public class Player : Singleton<Player>
	{
		public const float cHalfJumpPosOffsetX = 0.5f, cHalfJumpPosOffsetY = 0.5f;
		/// <summary>
		/// cJumpSpeed 2 makes an arc last about 0.5 s; cSlipSpeed 3 makes a slip about 0.33 s.
		/// </summary>
		public const float cJumpSpeed = 2f, cSlipSpeed = 3f;

		bool _shield;

		public Transform camTarget;
		public Step standingStep;
		public GameObject poisonEffect;
		public GameObject shieldObj;
		/// <summary>
		/// -1 means not poisoned; poisoning sets 5, each landed move lowers it by one, and 0 kills
		/// the player in Update.
		/// </summary>
		public int poisonMove = -1;
		public int shieldMove;
		public Material meshMat;
		public MirrorPlayer mirrorPlayer;
		public bool isJumping;
		float startCollapseTime;

		/// <summary>
		/// Setting the flag also shows or hides shieldObj so the visual matches it.
		/// </summary>
		public bool enableShield {
			get {
				return _shield;
			}
			set {
				_shield = value;
				shieldObj.SetActive (value);
			}
		}

		IEnumerator Start ()
		{
			yield return 1;
			// currentCharacter indexes both this object's children and the mirror's, so both must
			// keep the same child order.
			transform.GetChild (GameData.UserInfo.currentCharacter).gameObject.SetActive (true);
			meshMat = transform.GetChild (GameData.UserInfo.currentCharacter).GetComponentInChildren<MeshRenderer> ().material;
			mirrorPlayer.ShowPlayer (GameData.UserInfo.currentCharacter);
		}

		void Update ()
		{
			if (!isJumping) {
				// With no step under it the player falls at 16 units per second, the mirror falls
				// at the same speed, and the game is lost.
				if (standingStep == null) {
					transform.Translate (16f * Vector3.down * Time.deltaTime);
					mirrorPlayer.SetFallingDownSpeed (16f);
					Singleton<GameCtrl>.Instance.GameLose ();
				}
				if (standingStep) {
					if (standingStep.isCollapsing) {
						transform.Translate (Step.cStepCollapsingSpeed * Vector3.down * Time.deltaTime);
						mirrorPlayer.SetFallingDownSpeed (Step.cStepCollapsingSpeed);
					} else {
						if (!standingStep.gameObject.activeSelf) {
							Singleton<GameCtrl>.Instance.GameLose ();
						}
					}
				}
				// Checked only when not jumping, so poison that reaches 0 on landing kills once
				// the jump clears isJumping; resetting to -1 stops it repeating.
				if (poisonMove == 0) {
					poisonMove = -1;
					Singleton<GameCtrl>.Instance.GameLose ();

					if (poisonEffect) {
						Destroy (poisonEffect);
					}
					Singleton<EffectManager>.Instance.PlayEffect ("Die_Poison", Singleton<Player>.Instance.transform.position, true);

					gameObject.SetActive (false);
				}
			}
		}

		public IEnumerator PlayJump (Vector3 dir)
		{
			if (standingStep == null) {
				yield break;
			}
			isJumping = true;

			// On an Inverse step the two downhill diagonals swap before the target is looked up.
			if (standingStep.stepType == Step.StepType.Inverse) {
				dir = PlayerGetInversedDirection (dir);
			}
			Step nextStep = ChangeStandingStep (dir);
			// A blocked move returns the current step, so the jump is cancelled; a missing step
			// returns null, the jump still happens, and standingStep becomes null so Update makes
			// the player fall.
			if (nextStep == standingStep) {
				isJumping = false;
				yield break;
			}

			float jumpT = 0f;
			Vector3 startPos = standingStep.spawnPos + Vector3.up;
			// The target is one unit along dir, e.g. (-1,-1,0) lands one left and one down, while
			// the camera target drops by (0.5,1,0.5).
			Vector3 tgtPos = startPos + dir;
			Vector3 halfPos = startPos + 0.5f * dir + 1.5f * Vector3.up;
			Vector3 camStartPos = camTarget.position;
			Vector3 camNextPos = camTarget.position - new Vector3 (0.5f, 1f, 0.5f);

			Vector3 jumpScale = new Vector3 (1f, 1.5f, 0.7f);

			// Only the sign of x matters: negative faces left, anything else faces right.
			transform.localEulerAngles = dir.x < 0f ? GameCtrl.cFaceLeftDir : GameCtrl.cFaceRightDir;
			mirrorPlayer.PlayJump ();
			Singleton<AudioManager>.Instance.PlayJump ();
			jumpT = 0f;
			while (jumpT < 1f) {
				jumpT += cJumpSpeed * Time.deltaTime;
				camTarget.position = Vector3.Lerp (camStartPos, camNextPos, jumpT);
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
			if (poisonMove > 0) {
				poisonMove--;
				// Five landings take poisonMove from 5 to 0; InverseLerp(5,0,4) is 0.2 and at 0 it
				// is 1, so the tint deepens toward the green colour each move.
				meshMat.color = Color.Lerp (Color.white, new Color (0f, 105f, 0f, 255f) / 255f, Mathf.InverseLerp (5f, 0f, poisonMove));
			}
			if (shieldMove > 0) {
				shieldMove--;
				if (shieldMove == 0) {
					enableShield = false;
				}
			}
			// Score, step effects and new floors apply only while the game is in play, so moves
			// after a loss change none of them.
			if (Singleton<GameCtrl>.Instance.gameState.CheckIsInGame ()) {
				Singleton<GameCtrl>.Instance.stepCount++;
				Singleton<GameCtrl>.Instance.gameUIManager.UpdateScore (Singleton<GameCtrl>.Instance.stepCount);
				StandOnANewStep ();
				Singleton<GameCtrl>.Instance.stepManager.GenerateNextFloor ();
			}
			// isJumping clears before the landing squash, so a new jump started during it takes
			// over the position while the step still finishes scaling.
			isJumping = false;
			Vector3 landScale = new Vector3 (1f, 0.7f, 1f);
			jumpT = 0f;
			while (jumpT < 1f) {
				jumpT += 10 * Time.deltaTime;
				if (jumpT < 0.5f) {
					if (standingStep != null) {
						standingStep.transform.localScale = Vector3.Lerp (Vector3.one, landScale, 2f * jumpT);
					}
					if (!isJumping) {
						transform.position = Vector3.Lerp (tgtPos, tgtPos + 0.2f * Vector3.down, 2f * jumpT);
					}
				} else {
					if (standingStep != null) {
						standingStep.transform.localScale = Vector3.Lerp (landScale, Vector3.one, 2f * jumpT - 1f);
					}
					if (!isJumping) {
						transform.position = Vector3.Lerp (tgtPos + 0.2f * Vector3.down, tgtPos, 2f * jumpT - 1f);
					}
				}
				yield return 0;
			}
		}

		public IEnumerator PlaySlip (Vector3 dir)
		{
			isJumping = true;
			Step nextStep = ChangeStandingStep (dir);
			float jumpT = 0f;
			Vector3 startPos = transform.position;
			Vector3 tgtPos = transform.position + dir;
			Vector3 camStartPos = camTarget.position;
			Vector3 camNextPos = camTarget.position - new Vector3 (0.5f, 1f, 0.5f);
			transform.localEulerAngles = dir.x < 0f ? GameCtrl.cFaceLeftDir : GameCtrl.cFaceRightDir;
			while (jumpT < 1f) {
				jumpT += cSlipSpeed * Time.deltaTime;
				camTarget.position = Vector3.Lerp (camStartPos, camNextPos, jumpT);
				// 2*jumpT-1 stays clamped at 0 for the first half, so the player holds still while
				// the camera starts moving, then slides over the second half.
				transform.position = Vector3.Lerp (startPos, tgtPos, 2f * jumpT - 1f);
				yield return 0;
			}
			standingStep = nextStep;
			if (poisonMove > 0) {
				poisonMove--;
				meshMat.color = Color.Lerp (Color.white, new Color (0f, 105f, 0f, 255f) / 255f, Mathf.InverseLerp (5f, 0f, poisonMove));
			}
			if (shieldMove > 0) {
				shieldMove--;
				if (shieldMove == 0) {
					enableShield = false;
				}
			}
			if (Singleton<GameCtrl>.Instance.gameState.CheckIsInGame ()) {
				Singleton<GameCtrl>.Instance.stepCount++;
				Singleton<GameCtrl>.Instance.gameUIManager.UpdateScore (Singleton<GameCtrl>.Instance.stepCount);
				StandOnANewStep ();
				Singleton<GameCtrl>.Instance.stepManager.GenerateNextFloor ();
			}
			isJumping = false;
		}

		public void StandOnANewStep ()
		{
			if (standingStep == null) {
				return;
			}
			switch (standingStep.stepType) {
			default:
				break;
			case Step.StepType.Grass:
				Singleton<EffectManager>.Instance.PlayEffect ("grass", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.Sand:
				Singleton<EffectManager>.Instance.PlayEffect ("sand", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.Fire:
				// Fire ends the run unless shielded; with the shield it has no effect.
				if (!enableShield) {
					Singleton<EffectManager>.Instance.PlayEffect ("Die_Fire", standingStep.transform.position + Vector3.up * 1f, true);
					Singleton<GameCtrl>.Instance.GameLose ();
					gameObject.SetActive (false);
				}
				break;
			case Step.StepType.Broken:
				// A broken step collapses and ends the run whether or not the shield is on.
				standingStep.isCollapsing = true;
				Singleton<GameCtrl>.Instance.GameLose ();
				Singleton<EffectManager>.Instance.PlayEffect ("sand", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.Poison:
				if (!enableShield) {
					PlayerGetPoison ();
					poisonEffect = Singleton<EffectManager>.Instance.PlayEffect ("poison", Singleton<Player>.Instance.transform, Vector3.up * 1f, true);
				}
				break;
			case Step.StepType.WaterLeft:
				// Water pushes a slip 0.1 s later; the slip lands through StandOnANewStep too, so
				// a chain of water steps keeps sliding.
				StartCoroutine (YieldWaterSlipping (Vector3.left + Vector3.down));
				Singleton<EffectManager>.Instance.PlayEffect ("water", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.WaterRight:
				StartCoroutine (YieldWaterSlipping (Vector3.back + Vector3.down));
				Singleton<EffectManager>.Instance.PlayEffect ("water", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.Fragile:
				StartCoroutine (YieldFragileStepCollapsing ());
				Singleton<EffectManager>.Instance.PlayEffect ("sand", standingStep.transform.position + Vector3.up * 1f, true);
				break;
			case Step.StepType.TNT:
				// ShakeTNT passes back the TNT position; unless shielded, the player loses when
				// its y is at most 0.8 above the point one unit below the player, e.g. player y 5
				// and TNT y 4.5 gives 0.5.
				StartCoroutine (standingStep.ShakeTNT (delegate(Vector3 tntPos) {
					if (!enableShield) {
						if(tntPos.y - (transform.position.y - 1f) <= 0.8f){
							Singleton<GameCtrl>.Instance.GameLose ();
							gameObject.SetActive (false);
						}
						}
				}));
				break;
			case Step.StepType.Star:
				Singleton<EffectManager>.Instance.PlayEffect ("grass", standingStep.transform.position + Vector3.up * 1f, true);
				Singleton<EffectManager>.Instance.PlayEffect ("star", standingStep.transform.position + Vector3.up * 1.5f, true);
				break;
			case Step.StepType.Treasure:
				Singleton<GameCtrl>.Instance.OpenBox (delegate {
					standingStep.stepModels [(int)standingStep.stepType].SetActive (false);
					standingStep.openedBox.SetActive (true);
				});
				break;
			}
		}

		public Step ChangeStandingStep (Vector3 dir)
		{
			// The target is one floor up; on even floors an x move lowers stepIndex and on odd
			// floors a z move raises it, e.g. floor 2, step 3 with dir (-1,-1,0) looks for "3,2".
			int newFloorIndex = standingStep.floorIndex + 1;
			int newStepIndex = standingStep.stepIndex;
			if (dir.x != 0 && standingStep.floorIndex % 2 == 0) {
				newStepIndex--;
			} else if (dir.z != 0 && standingStep.floorIndex % 2 == 1) {
				newStepIndex++;
			}
			// Steps are matched by name in the pool's in-use list, and no match gives null.
			Step tmp = Singleton<GameCtrl>.Instance.stepManager.stepPool.UsingList.Find (delegate(Step obj) {
				return obj.name == newFloorIndex + "," + newStepIndex;
			});
			// An obstacle returns the current step so callers treat the move as blocked.
			if (tmp && tmp.CheckIfStepIsAObstacle ()) {
				return standingStep;
			}
			return tmp;
		}

		IEnumerator YieldWaterSlipping (Vector3 dir)
		{
			yield return new WaitForSeconds (0.1f);
			// Skipped when another move started during the wait, so the player isn't moved twice.
			if (!isJumping) {
				StartCoroutine (PlaySlip (dir));
			}
		}

		IEnumerator YieldFragileStepCollapsing ()
		{
			// The step is captured so the final check still refers to it after the player has
			// moved on.
			Step fragileStep = standingStep;
			Vector3 stepPos = fragileStep.transform.position;
			Vector3 playerPos = transform.position;
			float t = 0f;
			// The step, and the player unless jumping, sinks 0.3 over about 0.25 s; after 0.3 s it
			// starts collapsing, and 0.3 s later the run is lost only if the player still stands
			// on it.
			while (t < 1f) {
				t += 4f * Time.deltaTime;
				fragileStep.transform.position = Vector3.Lerp (stepPos, stepPos + 0.3f * Vector3.down, t);
				if (!isJumping) {
					transform.position = Vector3.Lerp (playerPos, playerPos + 0.3f * Vector3.down, t);
				}	
				yield return 0;
			}
			yield return new WaitForSeconds (0.3f);
			fragileStep.isCollapsing = true;
			yield return new WaitForSeconds (0.3f);
			if (!isJumping && standingStep == fragileStep) {
				Singleton<GameCtrl>.Instance.GameLose ();
			}
		}

		public void PlayerGetPoison ()
		{
			if (!enableShield) {
				Singleton<AudioManager>.Instance.PlayDebuff ();
				poisonMove = 5;
			}
		}

		public void PlayerGetSpike ()
		{
			if (!enableShield) {
				Singleton<GameCtrl>.Instance.GameLose ();
				gameObject.SetActive (false);
				Singleton<EffectManager>.Instance.PlayEffect ("Die_Spike", transform.position, true);
			}
		}

		public void PlayerGetHitByAnimalOrBus ()
		{
			if (!enableShield) {
				Singleton<EffectManager>.Instance.PlayEffect ("Die_AI", transform.position, true);
				Singleton<GameCtrl>.Instance.GameLose ();
				gameObject.SetActive (false);
			}
		}

		public Vector3 PlayerGetInversedDirection (Vector3 dir)
		{
			// Only the two downhill diagonals swap; any other direction passes through unchanged.
			if (dir == (Vector3.down + Vector3.left)) {
				return Vector3.down + Vector3.back;
			} else if (dir == (Vector3.down + Vector3.back)) {
				return Vector3.down + Vector3.left;
			} else {
				return dir;
			}
		}
	}
}
