/*
 * Each LateUpdate moves toward the target's x and y, held Distance units behind it on z.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{
    public Transform target;

    public float Distance = 9f;

    public float moveDelta = 0.1f;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }

        // Example: with a target at z 0 and Distance 9, the goal z is -9. Each frame moves at most
        // moveDelta units, which is not scaled by deltaTime.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.transform.position.x, target.transform.position.y, target.position.z - Distance), moveDelta);
    }
}
