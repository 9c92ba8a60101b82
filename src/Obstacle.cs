/*
 * A MovingObject that, while gravity has an x or z component, starts moving only if CheckCanMove
 * allows it. Otherwise it turns kinematic to hold its place. After 0.7 s of moving it stops and
 * snaps through SetMovingObjectSleep. When gravity has no x or z component, it becomes
 * non-kinematic again.
 */
using UnityEngine;

public class Obstacle : MovingObject 
{
    /// <summary>
    /// The large start value keeps the elapsed-time check negative until a move actually begins.
    /// </summary>
    float startMovingTime = 1000000;

    const float cRotateSpeed = 200;

    void Update ()
    {
        if(!isMoving)
        {
            if(Physics.gravity.x != 0 || Physics.gravity.z != 0)
            {
                // Refreshed on every idle frame while gravity is tilted, so it holds the position
                // where the move began.
                posBeforeMove = transform.position;
                if(CheckCanMove()) 
                {
                    isMoving = true;
                    startMovingTime = Time.time;
                }
                else
                {
                    this.rigidbody.isKinematic = true;
                }
            }
            else
            {
                if(this.rigidbody.isKinematic)
                    this.rigidbody.isKinematic = false;
            }
        }
        
        if(isMoving && Time.time - startMovingTime > 0.7f)
        {
            // Cleared before starting the coroutine so this branch runs only once per move.
            isMoving = false;
            this.StartCoroutine(SetMovingObjectSleep());
        }
    }
}
