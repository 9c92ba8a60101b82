/*
 * Replays chosenEffect endlessly: each pass creates a copy at this object, removes it after
 * loopTimeLimit seconds, and starts the next pass.
 */
using UnityEngine;
using System.Collections;

public class loopScript : MonoBehaviour
{
    public GameObject chosenEffect;

    /// <summary>
    /// 循环时间间隔
    /// </summary>
    public float loopTimeLimit = 2.0f;
    // Use this for initialization
    void Start()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        // The coroutine is started by its name string, so renaming EffectLoop breaks this call
        // without a compile error.
        StartCoroutine("EffectLoop");
    }

    IEnumerator EffectLoop()
    {
        GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation) as GameObject;
        yield return new WaitForSeconds(loopTimeLimit);
        Destroy(effectPlayer);
        // Starting a new coroutine here, instead of looping inside this one, keeps one copy alive
        // at a time. Each extra PlayEffect call adds another parallel loop.
        PlayEffect();
    }
}
