using UnityEngine;

public class FTSL_DeadTime : MonoBehaviour {
	public float deadTime;

	// Use this for initialization
	void Awake () {
		// Always scheduled; a zero deadTime destroys the object at the end of this frame.
		Destroy(gameObject, deadTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
