using System.Collections;
using UnityEngine;

/// <summary>
/// The football match: at kick-off the goals are cleared; after the countdown (startDelay) the
/// clock runs down each second, and at zero the match ends as a win, a draw or a loss by the
/// goals. Goals are counted by the match's ball and goal mouths.
/// </summary>
public class GameController : MonoBehaviour
{
    public static float startDelay = 3f;
    public static int playerGoals;
    public static int cpuGoals;

    public FootballUIManager uiManager;
    public int gameTime = 90;

    void Start()
    {
        playerGoals = 0;
        cpuGoals = 0;
        uiManager.UpdateGoals(playerGoals, cpuGoals);
        uiManager.UpdateTime(gameTime);
        StartCoroutine(RunClock());
    }

    private IEnumerator RunClock()
    {
        yield return new WaitForSeconds(startDelay);
        for (int remaining = gameTime; remaining > 0; )
        {
            yield return new WaitForSeconds(1);
            remaining--;
            uiManager.UpdateTime(remaining);
            uiManager.UpdateGoals(playerGoals, cpuGoals);
        }
        uiManager.GameOver(playerGoals > cpuGoals ? 1 : playerGoals == cpuGoals ? 0 : -1);
    }
}
