/*
 * Animates eyes by swapping the renderer's main texture. While the MovingObject on the same object
 * is still, or there is none, a coroutine loops between open and closed textures. When the object
 * moves, the coroutine stops and the no-eyes texture is shown. The blink flag makes each start and
 * stop happen once per change.
 */
using UnityEngine;
using System.Collections;

public class BlinkingEyes : GameObjectCacher 
{
    bool blink;
    public Texture openEyesTexture;
    public Texture closeEyesTexture;
    public Texture noneEyesTexture;
    MovingObject movingObject;

    void Awake ()
    {
        movingObject = GetComponent<MovingObject>();
    }

    void Update()
    {
        if(movingObject == null || (movingObject != null && !movingObject.isMoving))
        {
            if(!blink)
            {
                blink = true;
                // Started by name so that StopCoroutine("Blinking") below can stop it.
                StartCoroutine("Blinking");
            }
        }
        else
        {
            if(blink)
            {
                blink = false;
                StopCoroutine("Blinking");
                renderer.material.mainTexture = noneEyesTexture;
            }
        }
    }

    IEnumerator Blinking ()
    {
        while(true)
        {
            renderer.material.mainTexture = openEyesTexture;
            // Eyes stay open for 1.5–2 s, then close for 0.1–0.2 s, and the loop repeats until
            // stopped.
            yield return new WaitForSeconds(Random.Range(1.5f, 2.0f));
            renderer.material.mainTexture = closeEyesTexture;
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    void OnDisable ()
    {
        // Clearing the flag lets Update start Blinking again the next time the component is
        // enabled.
        blink = false;
    }
}
