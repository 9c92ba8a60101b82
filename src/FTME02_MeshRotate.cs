using UnityEngine;

public class FTME02_MeshRotate : MonoBehaviour {
	public bool stopSwitch;
	public float rotateSpeed = 1.0f;
	private float rot;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// rot accumulates, so the angle applied each frame grows and the spin speeds up over time.
		if(!stopSwitch){
			rot += rotateSpeed;
			transform.Rotate(new Vector3 (0, rot, 0));
		}
	}
}
