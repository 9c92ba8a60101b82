using UnityEngine;

public class FTME02_MeshFadeOut : MonoBehaviour {
	public Transform meshObject;
	public bool fadeOutSwitch;
	private Animator meshAnimator;

	// Use this for initialization
	void Start () {
		meshAnimator = meshObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeOutSwitch){
			meshAnimator.SetTrigger ("FadeOut");
		}
	}
}
