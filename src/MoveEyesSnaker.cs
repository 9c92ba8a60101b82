/*
 * Animates a decorative snake face. On enable it snaps every eyeball and ball to its middle
 * position, then starts a loop that glances left or right and back. If a mouth transform is set, a
 * second loop squashes the mouth vertically. The glance loop reuses the same TweenPos components
 * for the outbound and return moves by rewriting their from/to values and replaying them. It
 * records the chosen side in direction so the return move starts from that side. Both loops are
 * started and stopped by string name in OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoveEyesSnaker : GameObjectCacher
{

    /// <summary>
    /// Per-eyeball target positions; index i pairs with eyeBallTp[i], so each left/mid/right array
    /// needs at least as many entries as eyeBallTp.
    /// </summary>
    public Vector3[] leftEyeBallPos;

    public Vector3[] midEyeBallPos;

    public Vector3[] rightEyeBallPos;

    /// <summary>
    /// Per-ball target positions, indexed in step with ballTp in the same way as the eyeball
    /// arrays.
    /// </summary>
    public Vector3[] leftBallPos;

    public Vector3[] midBallPos;

    public Vector3[] rightBallPos;

    public TweenPos[] eyeBallTp;

    public TweenPos[] ballTp;

    public Transform mouthTrans;

    /// <summary>
    /// Stays false until the first tween is configured, so the very first Play runs without
    /// ResetToBeginning; every later replay rewinds the tween first.
    /// </summary>
    private bool resetBeginning;

    /// <summary>
    /// Side of the current glance: -1 left, 1 right, 0 centred; read when building the return
    /// tween.
    /// </summary>
    private int direction = 0;

    private void OnEnable()
    {
        // Snap to centre before the loops start, so a re-enabled object never resumes from a
        // half-finished glance.
        for(int i =0; i < this.eyeBallTp.Length; i++)
        {
            this.eyeBallTp[i].transform.localPosition = this.midEyeBallPos[i];
        }
        for(int i = 0; i < this.ballTp.Length; i++)
        {
            this.ballTp[i].transform.localPosition = this.midBallPos[i];
        }
        // Started by name so OnDisable can stop it with StopCoroutine(string).
        StartCoroutine("MoveEyes");
        if(this.mouthTrans != null)
        {
            StartCoroutine("ShakeMouth");
        }
    }

    private IEnumerator MoveEyes()
    {
        while(true)
        {
            // Stay centred 8 to 15 seconds, then pick a side with even odds; Random.Range(0, 2)
            // returns 0 or 1.
            yield return new WaitForSeconds(Random.Range(8f, 15f));
            if(Random.Range(0, 2) < 1)
            {
                for(int i = 0; i < this.eyeBallTp.Length; i++)
                {
                    if (this.resetBeginning)
                    {
                        eyeBallTp[i].ResetToBeginning();
                    }
                    // Set inside the loop, so after the very first tween every later one,
                    // including later elements of this same loop, is rewound before replaying.
                    this.resetBeginning = true;
                    this.eyeBallTp[i].from = this.midEyeBallPos[i];
                    this.eyeBallTp[i].to = this.leftEyeBallPos[i];
                    eyeBallTp[i].Play();
                }
                for(int i = 0; i < this.ballTp.Length; i++)
                {
                    if (this.resetBeginning)
                    {
                        ballTp[i].ResetToBeginning();
                    }
                    this.resetBeginning = true;
                    this.ballTp[i].from = this.midBallPos[i];
                    this.ballTp[i].to = this.leftBallPos[i];
                    ballTp[i].Play();
                }
                this.direction = -1;
            }
            else
            {
                for (int i = 0; i < this.eyeBallTp.Length; i++)
                {
                    if (this.resetBeginning)
                    {
                        eyeBallTp[i].ResetToBeginning();
                    }
                    this.resetBeginning = true;
                    this.eyeBallTp[i].from = this.midEyeBallPos[i];
                    this.eyeBallTp[i].to = this.rightEyeBallPos[i];
                    eyeBallTp[i].Play();
                }
                for (int i = 0; i < this.ballTp.Length; i++)
                {
                    if (this.resetBeginning)
                    {
                        ballTp[i].ResetToBeginning();
                    }
                    this.resetBeginning = true;
                    this.ballTp[i].from = this.midBallPos[i];
                    this.ballTp[i].to = this.rightBallPos[i];
                    ballTp[i].Play();
                }
                this.direction = 1;
            }
            // Hold the glance 5 to 8 seconds, then tween every element from the side recorded in
            // direction back to the middle.
            yield return new WaitForSeconds(Random.Range(5f, 8f));
            for(int i = 0; i < this.eyeBallTp.Length; i++)
            {
                if (this.resetBeginning)
                {
                    eyeBallTp[i].ResetToBeginning();
                }
                this.resetBeginning = true;
                // Only -1 picks the left set and any other value picks the right; direction is
                // always -1 or 1 at this point because both branches above set it.
                this.eyeBallTp[i].from = this.direction == -1?this.leftEyeBallPos[i]:this.rightEyeBallPos[i];
                this.eyeBallTp[i].to = this.midEyeBallPos[i];
                eyeBallTp[i].Play();
            }
            for (int i = 0; i < this.ballTp.Length; i++)
            {
                if (this.resetBeginning)
                {
                    ballTp[i].ResetToBeginning();
                }
                this.resetBeginning = true;
                this.ballTp[i].from = this.direction == -1 ? this.leftBallPos[i] : this.rightBallPos[i];
                this.ballTp[i].to = this.midBallPos[i];
                ballTp[i].Play();
            }
            this.direction = 0;
        }
    }

    private IEnumerator ShakeMouth()
    {
        while (true)
        {
            // Every 6 to 9 seconds the y scale follows 1 - PingPong(time, 0.3), reaching 0.7 at
            // 0.3 s and returning to 1 at 0.6 s; afterwards the whole scale is set to one.
            yield return new WaitForSeconds(Random.Range(6f, 9f));
            float time = 0;
            while (time < 0.6f)
            {
                this.mouthTrans.localScale = new Vector3(this.mouthTrans.localScale.x, 1 - Mathf.PingPong(time, 0.3f), this.mouthTrans.localScale.z);
                time += Time.deltaTime;
                yield return 0;
            }
            this.mouthTrans.localScale = Vector3.one;
        }
    }

    private void OnDisable()
    {
        // Stops the loops by the same names used to start them; the mouth loop only runs when
        // mouthTrans was set.
        StopCoroutine("MoveEyes");
        if (this.mouthTrans != null)
        {
            StopCoroutine("ShakeMouth");
        }
    }
}
