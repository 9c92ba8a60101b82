/*
 * Each click on this object's collider hides or shows BG; myCheck is true while BG is shown.
 */
using UnityEngine;

public class FTSL_VisibleBG : MonoBehaviour {
	public GameObject BG;
	public bool myCheck = true;

	// Use this for initialization
	void Start () {
	}
	
	void OnMouseDown () {
		if(myCheck == true){
			BG.SetActive(false);
			myCheck = false;
		}else if(myCheck == false){
			BG.SetActive(true);
			myCheck = true;
		}
	}
}
