/*
 * Each frame, draws a line from the source transform to the hit-point transform and moves the
 * light onto the hit point.
 */
using UnityEngine;

/// <summary>
/// Ensures the LineRenderer that Start fetches; Update uses lr, so it relies on Start having run.
/// </summary>
[RequireComponent(typeof(LineRenderer))]

public class FTME02_LineRender : MonoBehaviour {
	public Transform lineSourcePoint;
	public Transform lineHitPoint;
	public Light lightObject;
	private LineRenderer lr;

	// Use this for initialization
	void Start () {
		lr = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Index 0 is the line's start and index 1 its end.
		lr.SetPosition(1, new Vector3(lineHitPoint.position.x, lineHitPoint.position.y, lineHitPoint.position.z));
        lr.SetPosition(0, new Vector3(lineSourcePoint.position.x, lineSourcePoint.position.y, lineSourcePoint.position.z));
		lightObject.transform.position = new Vector3(lineHitPoint.position.x, lineHitPoint.position.y, lineHitPoint.position.z);
	}
}
