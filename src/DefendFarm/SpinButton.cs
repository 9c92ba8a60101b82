using UnityEngine;

namespace DefendFarm
{
	/// <summary>
	/// A button of a circle: a click spins the circle it belongs to one way (dir +1 or -1).
	/// </summary>
	public class SpinButton : MonoBehaviour
	{
		public int dir = 1;

		public void Spin()
		{
			GetComponentInParent<GameCircle>().SpinObjects(dir);
		}
	}
}
