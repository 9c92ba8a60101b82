/*
 * Base for the player ball. RemoveBallAndGameOver stops and hides it, and reports a loss unless it
 * was a win or the state is ReadyNextLevel.
 */
using UnityEngine;

public class Player : MovingObject 
{
    void Start () 
    {

    }
    
    public void RemoveBallAndGameOver (bool isWin) 
    {
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
        this.gameObject.SetActive(false);
        if(Singleton<RollingBallGameCtrl>.Instance.gameState.CurState != PublicDefinitions.GameStateClass.GameState.ReadyNextLevel && !isWin)
        {
            Singleton<RollingBallGameCtrl>.Instance.GameLose();
        }
    }
}
