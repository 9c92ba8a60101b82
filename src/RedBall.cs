/*
 * A MovingObject that starts moving whenever gravity has an x or z component, locking its
 * rigidbody to that axis. It settles once it has moved for over 0.6 s and has nearly stopped. On a
 * collision after travelling, it removes itself. If the object hit is tagged Player or GameObject,
 * it also plays an explosion and removes that object.
 */
using UnityEngine;

public class RedBall : MovingObject 
{
    float startMovingTime = 1000000;
    void Update ()
    {
        if(!isMoving)
        {
            if(Physics.gravity.x != 0 || Physics.gravity.z != 0)
            {
                posBeforeMove = transform.position;
                isMoving = true;
                startMovingTime = Time.time;  
                // Freezing y and the axis across gravity lets the ball roll only along gravity. If
                // both x and z are non-zero, the z branch wins because it assigns last.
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
            // A squared speed below 0.1, about 0.32 units per second, counts as stopped.
            if(rigidbody.velocity.sqrMagnitude < 0.1f)
            {
                isMoving = false;
                StartCoroutine(SetMovingObjectSleep());
            }
        }
    }
    
    public void OnCollisionEnter (Collision other)
    {
        // Red balls ignore collisions with each other.
        if(other.gameObject.name.StartsWith("Ball_Red"))
            return;
        
        // Hits within √3 ≈ 1.73 units of the start position are ignored, such as a neighbour that
        // was touching the ball when the move began.
        if((other.transform.position - posBeforeMove).sqrMagnitude < 3)
            return;
        
        // Once the ball has moved about a cell, any later collision removes it, walls included,
        // before the tag check below.
        if(CheckMovingObjectMoved())
        {
            RemoveObject();
        }

        if(other.gameObject.tag != "Player" && other.gameObject.tag != "GameObject")
            return;

        Singleton<BallAudioCtrl>.Instance.PlayBoom();
        Singleton<EffectManager>.Instance.PlayEffect("Explosion", other.transform.position, false);
        // Sent as a message, so a target without RemoveObject is skipped silently.
        other.gameObject.SendMessage("RemoveObject", SendMessageOptions.DontRequireReceiver);
        RemoveObject();        
    }
}
