/*
 * Moving lane objects (cars, a train or a floating log) are reused from a pool: one of the three
 * Init methods switches on a model, places and orients the object, sizes its box collider and sets
 * its speed. Update then drives it along world Z each frame until it falls behind the player or
 * leaves the lane, and RecycleVehicle hides every model and pushes it back to the pool.
 */
using UnityEngine;

namespace CrossyRoad
{
	public class Vehicle : GameObjectCacher 
	{
		public GameObject[] modelObjs;
		public Vector3[] modelColCenter;
		public Vector3[] modelColSize;
		float movingSpeed;
		public System.Collections.Generic.List<Vector3> woodStandPoints;
		
		public void Init(int modelIndex, Vector3 pos, float speed)
		{
			gameObject.name = "Car";
			modelObjs[modelIndex].SetActive(true);
			transform.localPosition = pos;
			// Objects spawned at positive z keep the default rotation and all others are turned
			// 180 degrees about Y.
			transform.localEulerAngles = (pos.z > 0) ? Vector3.zero : (Vector3.up * 180);
			transform.localScale = Vector3.one;
			(collider as BoxCollider).size = modelColSize[modelIndex];
			(collider as BoxCollider).center = modelColCenter[modelIndex];
			movingSpeed = speed;
		}

		public void InitWater(Vector3 pos, float speed)
		{
			gameObject.name = "Wood";
			modelObjs[6].SetActive(true);
			transform.localPosition = pos;
			transform.localEulerAngles = (pos.z > 0) ? Vector3.zero : (Vector3.up * 180);
			// Random.Range with integers excludes the upper bound, so the log is 3, 4 or 5 units
			// long; the collider is zeroed and InitWoodStandPoints must run after the scale is
			// set.
			transform.localScale = new Vector3(1,1,Random.Range(3,6));
			(collider as BoxCollider).size = Vector3.zero;
			(collider as BoxCollider).center = Vector3.zero;
			movingSpeed = speed;
			InitWoodStandPoints();
		}

		public void InitTrain(Vector3 pos, float speed)
		{
			gameObject.name = "Train";
			modelObjs[5].SetActive(true);
			transform.localPosition = pos;
			transform.localEulerAngles = (pos.z > 0) ? Vector3.zero : (Vector3.up * 180);
			transform.localScale = Vector3.one;
			(collider as BoxCollider).size = modelColSize[5];
			(collider as BoxCollider).center = modelColCenter[5];
			movingSpeed = speed;
		}
		
		void Update()
		{
			transform.Translate(-Vector3.forward * movingSpeed * Time.deltaTime, Space.World);
			
			// A vehicle 6 or more units behind the player on X is recycled first; otherwise trains
			// get a wider Z limit (30) than cars and logs (12).
			if(Singleton<Player>.Instance.transform.localPosition.x - transform.localPosition.x >= 6)
			{
				RecycleVehicle();
			}
			else if((!string.Equals(gameObject.name, "Train") && Mathf.Abs(transform.localPosition.z) > 12) || 
			        (string.Equals(gameObject.name, "Train") && Mathf.Abs(transform.localPosition.z) > 30))
			{
				RecycleVehicle();
			}
		}
		
		public void RecycleVehicle()
		{
			foreach(GameObject go in modelObjs)
				go.SetActive(false);
			
			// All models are switched off first so the next Init call shows only the one it
			// activates.
			Singleton<RoadsManager>.Instance.vehiclePool.Push(this);
		}

		void InitWoodStandPoints()
		{
			woodStandPoints = new System.Collections.Generic.List<Vector3>();
			float zPos = 0;
			// Points are spaced one unit apart and centred on zero: length 3 is odd, giving -1, 0,
			// 1; length 4 is even, giving 0.5 - 2 = -1.5 and then -1.5, -0.5, 0.5, 1.5.
			if((int)transform.localScale.z % 2 == 1)
			{
				zPos = -Mathf.RoundToInt((transform.localScale.z - 1) / 2.0f);
			}
			else
			{
				zPos = 0.5f - Mathf.RoundToInt(transform.localScale.z / 2.0f);
			}

			for(int i = 0; i < Mathf.RoundToInt(transform.localScale.z); i++)
			{
				if(i > 0)
					zPos++;
				woodStandPoints.Add(new Vector3(0,0.8f,zPos));
			}
		}
	}
}
