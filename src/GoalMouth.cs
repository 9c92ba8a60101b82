using UnityEngine;

/// <summary>
/// A goal mouth of the football match: the ball entering its trigger (the ball is the match's only
/// collider) is a goal for the side that attacks it, the player's when playerScores is set, else
/// the computer's.
/// </summary>
public class GoalMouth : MonoBehaviour
{
    public bool playerScores;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (playerScores)
            GameController.playerGoals++;
        else
            GameController.cpuGoals++;
    }
}
