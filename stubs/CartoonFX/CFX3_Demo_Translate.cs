// Stand-in for the Cartoon FX demo script CFX3_Demo_Translate: a Behaviour that moves its object
// forward (its own z) while enabled.
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
