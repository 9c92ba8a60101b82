/*
 * Drives a stacker's face. While the body rests, a coroutine alternates faces[1] and faces[2];
 * while it moves, faces[3] is shown; a stacker showing faces[0] is left unchanged.
 */
using UnityEngine;
using System.Collections;

public class StackerBlinkEyes : GameObjectCacher {

    bool blink;

    public Stacker stacker;

    void Update()
    {
        if (stacker == null) return;

        if (stacker.stackerRenderer.sprite == stacker.faces[0]) return;

        // Resting means a speed under 0.01 units per second, since the squared speed is below
        // 0.0001.
        if (stacker.rigidbody2D.velocity.sqrMagnitude < 0.0001f)
        {
            if (!blink)
            {
                blink = true;
                // Started by name so that StopCoroutine with the same string can end it.
                StartCoroutine("Blinking");
            }   
        }
        else
        {
            // Moving stops the blinking, as BlinkingEyes does, so the moving face stays.
            if (blink)
            {
                blink = false;
                StopCoroutine("Blinking");
            }
            stacker.stackerRenderer.sprite = stacker.faces[3];
        }
    }

    IEnumerator Blinking()
    {
        while (true)
        {
            stacker.stackerRenderer.sprite = stacker.faces[1];
            // Example: the face holds for 1.5 to 2 seconds, then blinks for 0.1 to 0.2 seconds.
            yield return new WaitForSeconds(Random.Range(1.5f, 2f));
            stacker.stackerRenderer.sprite = stacker.faces[2];
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    void OnDisable()
    {
        // Cleared so Update restarts blinking on re-enable, since deactivating the object stops
        // the coroutine.
        blink = false;
    }
}
