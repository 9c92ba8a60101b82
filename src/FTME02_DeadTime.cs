using UnityEngine;

public class FTME02_DeadTime : MonoBehaviour {
	public float deadtime;

	// Use this for initialization
	void Awake () {
		// A zero deadtime means the object is never destroyed automatically.
		if(deadtime != 0){
			Destroy(gameObject, deadtime);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
