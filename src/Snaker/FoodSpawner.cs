/*
 * Keeps a pool of food objects as children of this object. A coroutine started on enable
 * reactivates any inactive item or creates a new one until maxCount exist, then waits spawnRate
 * seconds before the next spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Snaker {
	public class FoodSpawner : MonoBehaviour {

		public List<GameObject> foodList;
		public GameObject foodPrefab;
		public int maxCount = 50;
		
		public float spawnRate = 0.5f;

		void OnEnable()
		{
			foodList = new List<GameObject>();

			StartCoroutine("SpawnFood");
		}

		IEnumerator SpawnFood()
		{
			while (true)
			{
				GameObject selfFood = foodList.Find(obj => obj.activeSelf == false);
				// When the pool is full and every item is active, it waits one frame and checks
				// again, so food reappears as soon as an item is deactivated.
				if (selfFood == null && foodList.Count == maxCount)
				{
					yield return 0;
				}
				else
				{
					if (selfFood != null)
					{
						selfFood.SetActive(true);
					}
					else
					{
						selfFood = Instantiate(foodPrefab);
						selfFood.transform.parent = transform;
						foodList.Add(selfFood);
					}
					yield return new WaitForSeconds(spawnRate);
				}
			}
		}

	}

}
