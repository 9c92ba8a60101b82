/*
 * Empty behaviour: Start and Update have no bodies, so the component does nothing.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
