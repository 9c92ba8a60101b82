/*
 * Each frame, moves this object to where the main camera's mouse ray hits a collider within 500
 * units.
 */
using UnityEngine;

public class FTME02_LineHitPoint : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if(Physics.Raycast(ray, out hit, 500))
		{
            transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
		}
	}
}
