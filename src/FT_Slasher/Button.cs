/*
 * On click, plays "attack" then queued "idle" on a target, waits 0.4 seconds, and spawns an effect
 * offset from it. The effect destroys itself after one duration of its particle system.
 */
using UnityEngine;
using System.Collections;

namespace FT_Slasher{
	public class Button : MonoBehaviour {
		public Transform effectToPlay;
		public Transform objectToAnimate;
		
		void OnMouseDown(){
			StartCoroutine(PlayEffect());
		}
		
		IEnumerator PlayEffect () {
            objectToAnimate.GetComponent<Animation>().Play("attack");
            objectToAnimate.GetComponent<Animation>().PlayQueued("idle");
			
			yield return new WaitForSeconds(0.4f);
			
			float distance = -10.0f;
			// The effect sits at -10 along forward from the object, then shifts 1.2 up and 1.5
			// toward -x in world units.
			Vector3 effectPos = objectToAnimate.position + objectToAnimate.forward * distance;
			effectPos.y += 1.2f;
			effectPos.x -= 1.5f;
			
			Transform effect = Instantiate(effectToPlay,effectPos, Quaternion.identity) as Transform;
			// Added at runtime, so the effect prefab needs no script of its own, but it does need
			// a ParticleSystem on its root object.
			effect.gameObject.AddComponent<EffectSelfDestruct>();
		}
	}
}

public class EffectSelfDestruct : MonoBehaviour{
	void Start(){
		ParticleSystem particleSystem = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		// Particles still alive when the duration ends are removed with the object.
		Destroy(gameObject, particleSystem.duration);
	}
}
