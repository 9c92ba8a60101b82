using System.Collections.Generic;
using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// Lays the rows ahead of the player, one per x: grass, roads with cars, rivers with logs and
	/// rails with trains, and sends the vehicles across each row in turn from the pool.
	/// </summary>
	public class RoadsManager : Singleton<RoadsManager>
	{
		public enum RowType
		{
			Grass,
			Road,
			River,
			Rail,
		}

		public ObjectPool<Vehicle> vehiclePool = new ObjectPool<Vehicle>();
		public GameObject vehiclePrefab;
		public Transform vehicleParent;
		public int rowsAhead = 12;
		public float carSpeed = 4f;
		public float trainSpeed = 20f;

		private List<RowType> rows = new List<RowType>();
		private List<float> nextSpawnTime = new List<float>();

		void Start()
		{
			vehiclePool.Init(vehiclePrefab, 40, 10, vehicleParent, false);
		}

		void Update()
		{
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame())
			{
				return;
			}
			int playerRow = Mathf.RoundToInt(Singleton<Player>.Instance.transform.localPosition.x);
			// The first rows are grass, so the run starts on safe ground.
			while (rows.Count <= playerRow + rowsAhead)
			{
				rows.Add(rows.Count < 3 ? RowType.Grass : (RowType)Random.Range(0, 4));
				nextSpawnTime.Add(Time.time + Random.Range(0f, 2f));
			}
			for (int row = Mathf.Max(0, playerRow - 1); row < rows.Count; row++)
			{
				if (rows[row] != RowType.Grass && Time.time >= nextSpawnTime[row])
				{
					SpawnVehicle(row);
				}
			}
		}

		/// <summary>
		/// Even rows run from +z to -z, odd rows the other way.
		/// </summary>
		private void SpawnVehicle(int row)
		{
			float side = row % 2 == 0 ? 1 : -1;
			Vehicle vehicle = vehiclePool.Pop(true);
			switch (rows[row])
			{
				case RowType.Road:
					vehicle.Init(Random.Range(0, 5), new Vector3(row, 0, 11.9f * side), side * carSpeed);
					nextSpawnTime[row] = Time.time + Random.Range(2f, 4f);
					break;
				case RowType.River:
					vehicle.InitWater(new Vector3(row, 0, 11.9f * side), side * carSpeed / 2);
					nextSpawnTime[row] = Time.time + Random.Range(3f, 5f);
					break;
				case RowType.Rail:
					vehicle.InitTrain(new Vector3(row, 0, 29.9f * side), side * trainSpeed);
					nextSpawnTime[row] = Time.time + Random.Range(6f, 9f);
					break;
			}
		}
	}
}
