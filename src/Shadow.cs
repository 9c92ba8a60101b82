using UnityEngine;

/// <summary>
/// Make Transform icon shadow grow and shrink, based on their height above the ground
/// </summary>
public class Shadow : MonoBehaviour {

	public Transform followTrans;	// The transform that the shadow should follow
	public float maxScaleX = 0.15f;	//scale of shadow when the parent object is at its lowest position
	public float minScaleX = 0.12f;	//scale of shadow when the parent object is at its highest position
	float initYPos;	//y position of shadow, its initial value is remembered and kept when freezeYPos is set

	public bool useScale;
	public bool usePosition = true;

	public bool freezeYPos = true;
	public float minParentY = -0.2f;
	public float maxParentY = 0.8f;

	public float minParentScale = 1.0f;
	public float maxParentScale = 1.0f;

	void Awake() {
		initYPos = transform.position.y;
		if(followTrans == null) {
			followTrans = transform.parent;
		}
	}
	
	void Update () {
		if(freezeYPos) {
			transform.position = new Vector3(transform.position.x, initYPos, transform.position.z);
		}
		if(usePosition) {
			// InverseLerp clamps to 0–1. For example, y = 0.3 gives 0.5, so the scale is 0.135.
			transform.localScale = new Vector3(Mathf.Lerp(maxScaleX, minScaleX, Mathf.InverseLerp(minParentY, maxParentY, followTrans.localPosition.y)), transform.localScale.y, transform.localScale.z);
		}
		// When both flags are set this wins, since it writes last. With equal parent scales
		// InverseLerp returns 0, which gives maxScaleX.
		if(useScale) {
			transform.localScale = new Vector3(Mathf.Lerp(maxScaleX, minScaleX, Mathf.InverseLerp(minParentScale, maxParentScale, followTrans.localScale.y / followTrans.localScale.x)), transform.localScale.y, transform.localScale.z);
		}

	}
}
