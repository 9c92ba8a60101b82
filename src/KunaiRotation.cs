/*
 * Spins its object each frame by the three per-axis speeds in degrees per second.
 */
using UnityEngine;

public class KunaiRotation : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float zSpeed;

    void Start()
    {

    }

    void Update()
    {
        // Multiplying by deltaTime makes the spin rate independent of the frame rate.
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
    }
}
