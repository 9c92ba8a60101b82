/*
 * Each click on this object's collider pauses or resumes the camera Animator by setting its speed
 * to 0 or 1; myCheck is true while it plays.
 */
using UnityEngine;

public class FTSL_StopCam : MonoBehaviour {
	public GameObject camObject;
	private Animator camAnim;
	public bool myCheck = true;

	// Use this for initialization
	void Start () {
		camAnim = camObject.GetComponent<Animator>();
	}
	
	void OnMouseDown () {
		if(myCheck == true){
			camAnim.speed = 0;
			myCheck = false;
		}else if (myCheck == false){
			camAnim.speed = 1;
			myCheck = true;
		}
	}
}
