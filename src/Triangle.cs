using UnityEngine;

public class Triangle : Stacker
{

    public override void Init(string stacker, Vector2 size, float euler, bool isFixed)
    {
        base.Init(stacker, size, euler, isFixed);
        // Half the area times 5, so 40x40 gives 4000. overlapOffset is set after base.Init because
        // it uses the rotated axes, and it is not updated if the body turns later.
        rigidbody2D.mass = size.x * size.y / 2 * 5;
        overlapOffset = 0.6f * transform.right - 0.6f * transform.up;
        if (size.x / size.y > 2 || size.y / size.x > 2)
        {
            stackerRenderer.sprite = faces[0];
        }
    }
}
