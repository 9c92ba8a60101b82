/*
 * A trigger tile that reacts only to objects whose name starts with "Ball". Both types play the
 * stop sound. A red cross tells the ball to remove itself as a loss and plays an explosion. A
 * yellow cross asks the ball to stop at the cross.
 */
using UnityEngine;

public class Cross : GameObjectCacher 
{
    public enum CrossType
    {
        Yellow,
        Red
    }
    
    public CrossType myType;
    public Sprite[] crossSprite;

    void Start ()
    {
        // The sprite is indexed by the enum value: Yellow is 0 and Red is 1, so a red cross needs
        // at least two sprites.
        spriteRenderer.sprite = crossSprite[((int)myType)];
    }

    void OnTriggerEnter(Collider other)
    {
        if(!other.gameObject.name.StartsWith("Ball"))
            return;

        Singleton<BallAudioCtrl>.Instance.PlayStop();
        if(myType == CrossType.Red)
        {
            other.SendMessage("RemoveBallAndGameOver", false, SendMessageOptions.DontRequireReceiver);
            Singleton<EffectManager>.Instance.PlayEffect("Explosion", transform.position, false);
        }
        else if(myType == CrossType.Yellow)
        {
            // Passes the cross position so the receiver can snap onto this tile.
            other.SendMessage("StopMovingPlayer", transform.position, SendMessageOptions.DontRequireReceiver);
        }
    }
}
