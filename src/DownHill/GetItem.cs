/*
 * Pickup trigger: when the object named Player enters during play, the item hides itself, plays a
 * sound and applies its effect by itemType, which adds a star, cures poison or grants a shield.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DownHill
{
	public class GetItem : MonoBehaviour
	{
		public int itemType;

		public TweenPos pos;

		void Awake ()
		{
			// The random delay keeps stars spawned together from moving in sync.
			if (itemType == (int)Step.StepType.Star) {	
				pos.delay = Random.Range (0f, 1f);
			}
		}

		void OnTriggerEnter (Collider other)
		{
			if (other.name != "Player") {
				return;
			}
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame ()) {
				return;
			}

			gameObject.SetActive (false);
			Singleton<AudioManager>.Instance.PlayGetItem ();

			switch (itemType) {
			default:
				break;
			case (int)Step.StepType.Star:
				GameData.UserInfo.getStar++;
				Singleton<GameCtrl>.Instance.gameUIManager.UpdateStar (GameData.UserInfo.getStar);
				break;
			case (int)Step.StepType.Antidote:
				// -1 is the idle poison value: Player only counts down above 0 and kills at 0.
				Singleton<Player>.Instance.poisonMove = -1;
				Singleton<Player>.Instance.meshMat.color = Color.white;
				Destroy (Singleton<Player>.Instance.poisonEffect);
				Singleton<EffectManager>.Instance.PlayEffect ("Antidote", transform.position + Vector3.up * 1.5f, true);
				break;
			case (int)Step.StepType.Shield:
				Singleton<Player>.Instance.enableShield = true;
				// Player lowers shieldMove once per landed move, so the shield lasts eight moves
				// and turns off at 0.
				Singleton<Player>.Instance.shieldMove = 8;
				break;
			}
		}
	}
}
