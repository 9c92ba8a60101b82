/*
 * Loops a squash-and-hop animation on a player object while this component is enabled, always
 * starting and landing at the recorded initial position and scale. Each cycle squashes the player
 * wide and short, restores it, lifts it jumpHeight units while stretching it taller, brings it
 * back down, then waits jumpInterval seconds.
 */
using UnityEngine;
using System.Collections;

namespace DownHill {

	public class PlayerJumping :MonoBehaviour {

		public GameObject player;
		public float jumpInterval = 1f;			//每次跳跃的间隔时间
		public int jumpHeight = 100;			//每次跳跃的高度
		public Vector3 initPlayerScale;			//人物的初始缩放
		public Vector3 initPlayerPosition;		//人物的初始位置

		void OnEnable () {
			// Started by name so OnDisable can stop it by the same name; re-enabling starts a
			// fresh cycle from the squash.
			StartCoroutine("PlayJumpCoroutine");
		}

		void OnDisable () {
			StopCoroutine("PlayJumpCoroutine");
		}

		IEnumerator PlayJumpCoroutine () {
			while (true) {
				float timer = 0;
				while (timer<0.1f) {
					// Squash for 0.1 seconds toward 1.2 times the initial width and depth and 0.7
					// times its height, moving at most 2 units of scale per frame.
					player.transform.localScale = Vector3.MoveTowards(player.transform.localScale, new Vector3(initPlayerScale.x*1.2f,initPlayerScale.y*0.7f,initPlayerScale.z*1.2f), 2f);
					timer += Time.deltaTime;
					yield return 0;
				}
				
				timer = 0;
				while (timer<0.07f) {
					player.transform.localScale = Vector3.MoveTowards(player.transform.localScale, initPlayerScale, 2f);
					timer += Time.deltaTime;
					yield return 0;
				}

				float jumpT = 0;
				Vector3 startPos = initPlayerPosition;
				Vector3 tgtPos = initPlayerPosition;
				Vector3 halfPos = startPos+Vector3.up*jumpHeight;
				Vector3 jumpScale = new Vector3(initPlayerScale.x,initPlayerScale.y*1.1f,initPlayerScale.z);
				
				jumpT = 0;
				while (jumpT<1f) {
					// jumpT grows by 2 per second, so the whole hop takes about half a second.
					jumpT += 2f*Time.deltaTime;
					// The rise uses 3*jumpT, reaching the peak at jumpT 1/3; the fall uses
					// 1.5*jumpT-0.5, so it starts at the peak and hits the end at jumpT 1.
					if (jumpT<1f/3f) {
						player.transform.localPosition = Vector3.Lerp(startPos, halfPos, 3f*jumpT);
						player.transform.localScale = Vector3.Lerp(initPlayerScale, jumpScale, 3f*jumpT);
					} else {
						player.transform.localPosition = Vector3.Lerp(halfPos, tgtPos, 1.5f*jumpT-0.5f);
						player.transform.localScale = Vector3.Lerp(jumpScale, initPlayerScale, 1.5f*jumpT-0.5f);
					}
					yield return 0;
				}
				// Restores the exact initial pose before the pause between hops.
				player.transform.localPosition = initPlayerPosition;
				player.transform.localScale = initPlayerScale;

				yield return new WaitForSeconds(jumpInterval);
			}
		}
	}
}
