/*
 * Gives a rectangle stacker a mass of width times height times cMassMultiplier, and switches it to
 * faces[0] when one side exceeds twice the other.
 */
using UnityEngine;

public class Square : Stacker {

    public override void Init(string stacker, Vector2 size, float euler, bool isFixed)
    {
        base.Init(stacker, size, euler, isFixed);
        // Example: 40x20 gives 800*5 = 4000, and the ratio 40/20 = 2 keeps the face.
        rigidbody2D.mass = size.x * size.y * cMassMultiplier;
        if (size.x / size.y > cRemoveFaceOnAspectRatio || size.y / size.x > cRemoveFaceOnAspectRatio)
        {
            stackerRenderer.sprite = faces[0];
        }
    }
}
