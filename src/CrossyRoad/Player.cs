using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// The runner: the arrow keys hop one cell while the run is on, Up forward along +x (the
	/// distance), Down back but not behind the start, Left and Right across. A car or a train
	/// kills it unless the shield holds; the shield then breaks.
	/// </summary>
	public class Player : Singleton<Player>
	{
		public GameObject shieldObj;
		private bool hasShield;

		void Update()
		{
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame())
			{
				return;
			}
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				transform.localPosition += Vector3.right;
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow) && transform.localPosition.x > 0)
			{
				transform.localPosition += Vector3.left;
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				transform.localPosition += Vector3.forward;
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				transform.localPosition += Vector3.back;
			}
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.name != "Car" && other.name != "Train")
			{
				return;
			}
			if (!Singleton<GameCtrl>.Instance.gameState.CheckIsInGame())
			{
				return;
			}
			if (hasShield)
			{
				hasShield = false;
				shieldObj.SetActive(false);
				return;
			}
			Singleton<GameCtrl>.Instance.PlayerDied();
		}

		public void PlayerGetShield()
		{
			hasShield = true;
			shieldObj.SetActive(true);
		}

		/// <summary>
		/// Clears the vehicles on the player's row and the rows beside it, so the run goes on.
		/// </summary>
		public void PlayerResurgence()
		{
			foreach (Vehicle vehicle in Singleton<RoadsManager>.Instance.vehiclePool.UsingList.ToArray())
			{
				if (Mathf.Abs(vehicle.transform.localPosition.x - transform.localPosition.x) <= 1)
				{
					vehicle.RecycleVehicle();
				}
			}
		}
	}
}
