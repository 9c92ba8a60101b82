/*
 * Base for grid objects that slide under Physics.gravity. It records where a move starts. Its
 * coroutines freeze the rigidbody, snap the object to whole-number x and z at y 0, then release
 * physics after a short delay. CheckCanMove turns the current gravity axis into a direction for
 * the inherited GetCanMoveByDir. CheckMovingObjectMoved tells whether the object travelled about a
 * cell. Subclasses poll gravity in Update, set isMoving and start these coroutines when a move
 * ends.
 */
using UnityEngine;
using System.Collections;

public class MovingObject : StillObject 
{
    public Vector3 initRotation;
    public bool isMoving;
    public Vector3 posBeforeMove;

    void Awake ()
    {
        // Sets a starting baseline for CheckMovingObjectMoved before any move happens.
        posBeforeMove = transform.position;
        transform.localEulerAngles = initRotation;
    }

    public IEnumerator SetMovingObjectSleep ()
    {
        // Making the body kinematic, zeroing both velocities and sleeping it stops all motion
        // first, so physics cannot carry the object off the cell it is snapped to.
        this.rigidbody.isKinematic = true;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
        this.rigidbody.Sleep();
        this.transform.eulerAngles = initRotation;
        // Rounds to the nearest cell; for example, (2.6, 0.3, -1.4) becomes (3, 0, -1).
        this.transform.position = new Vector3(Mathf.RoundToInt(this.transform.position.x), 0, Mathf.RoundToInt(this.transform.position.z));


        // The body stays kinematic for 0.1 s, and isMoving is cleared only after physics resumes.
        yield return new WaitForSeconds(0.1f);
        this.rigidbody.isKinematic = false;
        isMoving = false;
    }

    /// <summary>
    /// Same as SetMovingObjectSleep, but keeps the current rotation instead of resetting it to
    /// initRotation.
    /// </summary>
    public IEnumerator SetMovingObjectSleepKeepRotation ()
    {
        this.rigidbody.isKinematic = true;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
        this.rigidbody.Sleep();
        this.transform.position = new Vector3(Mathf.RoundToInt(this.transform.position.x), 0, Mathf.RoundToInt(this.transform.position.z));

        yield return new WaitForSeconds(0.1f);
        this.rigidbody.isKinematic = false;
        isMoving = false;
    }

    public IEnumerator StopMovingPlayer (Vector3 crossPos)
    {
        // Unlike the sleep coroutines, this waits 0.1 s before freezing and clears isMoving before
        // the freeze rather than after.
        yield return new WaitForSeconds(0.1f);

        isMoving = false;
        this.rigidbody.isKinematic = true;
        this.rigidbody.velocity  = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
        this.rigidbody.Sleep();
        this.transform.eulerAngles = initRotation;
        // Snaps to the rounded position passed in, such as a yellow cross, not to the object's own
        // position.
        this.transform.position = new Vector3(Mathf.RoundToInt(crossPos.x), 0, Mathf.RoundToInt(crossPos.z));

        // Holds the body kinematic for 0.5 s, longer than the 0.1 s settle in the sleep
        // coroutines.
        yield return new WaitForSeconds(0.5f);
        this.rigidbody.isKinematic = false;
    }

    public bool CheckCanMove ()
    {
        // The x axis is checked first; gravity (-9.8, 0, 0) gives (-1, 0, 0). If both x and z are
        // 0, the zero vector is passed unchanged.
        Vector3 dir = Vector3.zero;
        if(Physics.gravity.x != 0)
        {
            dir = Mathf.Sign(Physics.gravity.x) * Vector3.right;
        }
        else if (Physics.gravity.z != 0)
        {
            dir = Mathf.Sign(Physics.gravity.z) * Vector3.forward;
        }

        return GetCanMoveByDir(dir);
    }
    
    public bool CheckMovingObjectMoved ()
    {
        // Counts as moved at about 0.894 units or more (squared distance 0.8); a one-cell move
        // gives 1, which passes.
        return (transform.position - posBeforeMove).sqrMagnitude >= 0.8f;
    }
}
