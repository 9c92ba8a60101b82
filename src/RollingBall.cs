/*
 * Player ball that starts moving when gravity gains an x or z component, constraining its
 * rigidbody to that axis. Once it has moved over 0.6 s and slowed enough, it snaps to the grid.
 * RemoveObject hides it and reports a loss directly.
 */
using UnityEngine;

public class RollingBall : Player 
{
    float startMovingTime = 1000000;

    void Update()
    {
        if(!isMoving)
        {
            if(Physics.gravity.x != 0 || Physics.gravity.z != 0)
            {
                isMoving = true;
                posBeforeMove = transform.position;
                startMovingTime = Time.time;   
                if(Physics.gravity.x != 0)   
                {
                    this.rigidbody.constraints = RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezePositionZ;
                }
                if(Physics.gravity.z != 0)
                {
                    this.rigidbody.constraints = RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezePositionX;
                }
            }
        }

        if(isMoving && Time.time - startMovingTime > 0.6f)
        {
            // A squared threshold of 0.25 means speed under 0.5, looser than RedBall's 0.1.
            if(rigidbody.velocity.sqrMagnitude < 0.25f)
            {
                StartCoroutine(SetMovingObjectSleep());
            }
        }
    }

    public override void RemoveObject ()

    {
        this.gameObject.SetActive(false);
        // Unlike RemoveBallAndGameOver, this reports a loss whatever the game state is.
        Singleton<RollingBallGameCtrl>.Instance.GameLose();
    }
}
