using UnityEngine;

/// <summary>
/// A piece on the ball puzzle's grid: walls and the pieces that roll derive from it. Cells are
/// whole x/z positions.
/// </summary>
public class StillObject : GameObjectCacher
{
    /// <summary>
    /// Whether the neighbouring cell that way is free: no wall or piece at rest stands there. A
    /// piece still rolling is on its way out and does not count.
    /// </summary>
    public bool GetCanMoveByDir(Vector3 dir)
    {
        Vector3 target = Cell(transform.position + dir);
        foreach (StillObject other in transform.parent.GetComponentsInChildren<StillObject>())
        {
            if (other == this)
                continue;
            MovingObject moving = other as MovingObject;
            if (moving != null && moving.isMoving)
                continue;
            if (Cell(other.transform.position) == target)
                return false;
        }
        return true;
    }

    private static Vector3 Cell(Vector3 pos)
    {
        return new Vector3(Mathf.RoundToInt(pos.x), 0, Mathf.RoundToInt(pos.z));
    }

    public virtual void RemoveObject()
    {
        gameObject.SetActive(false);
    }
}
