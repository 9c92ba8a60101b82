/*
 * During play, sends the spike hit to the object named Player, which ignores it while shielded.
 */
using UnityEngine;

namespace DownHill
{
	public class SpikeTrigger : MonoBehaviour
	{
		void OnTriggerEnter (Collider other)
		{
			if (other.name != "Player") {
				return;
			}
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame ()) {
				return;
			}
			other.SendMessage ("PlayerGetSpike", SendMessageOptions.DontRequireReceiver);
		}
	}
}
