using UnityEngine;

public class Triangle : Stacker
{

    public override void Init(string stacker, Vector2 size, float euler, bool isFixed)
    {
        base.Init(stacker, size, euler, isFixed);
        // Half the area times cMassMultiplier, so 40x40 gives 4000. overlapOffset is set after base.Init because
        // it uses the rotated axes, and it is not updated if the body turns later.
        rigidbody2D.mass = size.x * size.y / 2 * cMassMultiplier;
        overlapOffset = 0.6f * transform.right - 0.6f * transform.up;
        if (size.x / size.y > cRemoveFaceOnAspectRatio || size.y / size.x > cRemoveFaceOnAspectRatio)
        {
            stackerRenderer.sprite = faces[0];
        }
    }
}
