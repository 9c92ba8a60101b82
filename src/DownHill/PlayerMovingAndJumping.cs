/*
 * Hops a player back and forth along the targetPos waypoints, one waypoint per cycle, bouncing at
 * either end and turning it 180 degrees about y on the way back. Each hop squashes and restores
 * the scale, then moves through a corner point to the next waypoint, optionally raised by
 * jumpHeight, and can briefly press down the step object under the landing waypoint.
 */
using UnityEngine;
using System.Collections;

namespace DownHill {

	public class PlayerMovingAndJumping:MonoBehaviour {
		public GameObject player;				//角色
		public float moveInterval = 1f;			//每次移动的间隔时间
		public float moveSpeed = 2f;			//每次移动的速度
		public float jumpHeight = 2f;			//每次跳跃的高度
		public Vector3[] targetPos;				//目标位置
		public Vector3 initPlayerScale;			//人物的初始缩放

		/// <summary>
		/// When true, the corner point of each hop is raised by jumpHeight; otherwise the hop
		/// follows two straight legs.
		/// </summary>
		public bool jump = false;
		/// <summary>
		/// Indexed with the same counter as targetPos, so when non-empty it needs an entry for
		/// every waypoint.
		/// </summary>
		public Transform[] steps;

		/// <summary>
		/// +1 walks toward higher targetPos indices, -1 toward lower ones.
		/// </summary>
		private int direction = 1;				//角色朝向的方向
		/// <summary>
		/// Index of the waypoint the current hop lands on.
		/// </summary>
		private int counter = 0;
		
		private Vector3 initRotation;			//人物的初始方向
		
		void Awake () {
			// Captured once so OnEnable can reset the facing and the reverse facing can be derived
			// from it.
			initRotation = player.transform.localEulerAngles;
		}

		void OnEnable () {
			// Each enable restarts at the first waypoint with counter 0, matching the player's
			// position there.
			player.transform.localPosition = targetPos[0];
			player.transform.localEulerAngles = initRotation;
			counter = 0;
			StartCoroutine("PlayMoveCoroutine");
		}

		void OnDisable () {
			StopCoroutine("PlayMoveCoroutine");
		}

		IEnumerator PlayMoveCoroutine () {
			while(true) {
				// Bounce at the ends: with four waypoints, counter 3 plus 1 gives 4, so direction
				// flips to -1 and counter becomes 2. The landings run 1,2,3,2,1,0,1 and so on,
				// which needs at least two waypoints.
				counter+=direction;
				if (counter>=targetPos.Length) {			//目的地为最左端
					direction = -1;
					player.transform.localEulerAngles = new Vector3(initRotation.x,initRotation.y+180,initRotation.z);
					counter-=2;
				} else if (counter<0) {						//目的地为最右端
					direction = 1;
					player.transform.localEulerAngles = initRotation;
					counter+=2;
				}
				
				float timer = 0;
				while (timer<0.1f) {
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

				float moveT = 0;
				Vector3 startPos = Vector3.zero;
				Vector3 halfPos = Vector3.zero;
				Vector3 tgtPos = targetPos[counter];
				Vector3 jumpScale = new Vector3(initPlayerScale.x,initPlayerScale.y*1.1f,initPlayerScale.z);

				// The start is the waypoint just behind counter in the current direction. Going
				// forward the corner takes the target's x with the start's height; going back it
				// takes the start's x with the target's height, so the return leg mirrors the
				// forward one.
				if (direction>0) {
					startPos = targetPos[counter-1];
					if (jump) {
						halfPos = new Vector3(tgtPos.x, startPos.y+jumpHeight, startPos.z);
					} else {
						halfPos = new Vector3(tgtPos.x, startPos.y, startPos.z);
					}
				} else {
					startPos = targetPos[counter+1];
					if (jump) {
						halfPos = new Vector3(startPos.x, tgtPos.y+jumpHeight, startPos.z);
					} else {
						halfPos = new Vector3(startPos.x, tgtPos.y, startPos.z);
					}
				}

				moveT = 0;
				while (moveT<1f) {
					// moveSpeed is hop progress per second; at the default 2 a hop lasts about
					// half a second.
					moveT += moveSpeed*Time.deltaTime;
					if (moveT<0.3f) {
						player.transform.localPosition = Vector3.Lerp(startPos, halfPos, 3f*moveT);
						player.transform.localScale = Vector3.Lerp(initPlayerScale, jumpScale, 3f*moveT);
					} else {
						player.transform.localPosition = Vector3.Lerp(halfPos, tgtPos, 2f*moveT-0.3f);
						player.transform.localScale = Vector3.Lerp(jumpScale, initPlayerScale, 2f*moveT-0.3f);
						// While moveT is between 0.8 and 0.9 the landing step is squeezed toward
						// 0.7 height by 0.05 per frame; on other frames it eases back toward unit
						// scale.
						if (steps!=null && steps.Length>0) {
							Vector3 tgtScale = new Vector3(1f, 0.7f, 1f);
							if (moveT>0.8f && moveT<0.9f) {
								steps[counter].transform.localScale = Vector3.MoveTowards(steps[counter].transform.localScale, tgtScale, 0.05f);
							} else {
								steps[counter].transform.localScale = Vector3.MoveTowards(steps[counter].transform.localScale, Vector3.one,0.05f);
							}
						}
					}
					yield return 0;
				}
				// Ends exactly on the waypoint before waiting moveInterval seconds.
				player.transform.localPosition = tgtPos;
				yield return new WaitForSeconds(moveInterval);
			}
		}
	}
}
