/*
 * Gives a circle stacker a mass from its size, and switches it to faces[0] when its width is
 * small.
 */
using UnityEngine;

public class Circle : Stacker
{

    public override void Init(string stacker, Vector2 size, float euler, bool isFixed)
    {
        base.Init(stacker, size, euler, isFixed);
        // Example: size 40x40 gives 3*1600/4*5 = 6000.
        rigidbody2D.mass = 3 * size.x * size.y / 4 * cMassMultiplier;
        if (size.x < cRemoveFaceOnCircleRadius)
        {
            stackerRenderer.sprite = faces[0];
        }
    }
}
