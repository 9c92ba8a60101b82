/*
 * Shows an object that appears at a random spot inside the living boundary, bobs, spawns 10 to 20
 * candies through the item spawner, then fades out and destroys itself, clearing the spawner's
 * snowkidObj and arrow tip. While it lives, the arrow tip is hidden once the player's head comes
 * within 8 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    public class SnowKid : GameObjectCacher
    {
        void OnEnable()
        {
            StartCoroutine(SpawnCandies());
        }

        IEnumerator SpawnCandies()
        {
            transform.position = Singleton<GameController>.Instance.cAlivingBoundary.RandomArea(Vector2.one * 20);

            Vector3 initPos = transform.position;
            float t = 0f;

            // t runs to 6 at three times real time, about two seconds, and PingPong(t, 1) gives
            // three hops one unit high.
            while (t < 6)
            {   
                transform.position = new Vector3(transform.position.x, initPos.y + Mathf.PingPong(t, 1) * 1f, transform.position.z);

                t += Time.deltaTime * 3;
                yield return 0;
            }

            transform.position = initPos;

            StartCoroutine(Singleton<GameController>.Instance.itemSpawner.SpawnCandies(transform.position, Random.Range(10, 21), FinishSpawn));
        }

        void Update()
        {
            if (Singleton<GameController>.Instance.itemSpawner.arrowTipObj.activeSelf)
            {
                if (Vector2.SqrMagnitude(new Vector2(transform.position.x - PlayerSnaker.Instance.transform.position.x, transform.position.y - PlayerSnaker.Instance.transform.position.y)) < 8 * 8)
                {
                    Singleton<GameController>.Instance.itemSpawner.HideArrowTips();
                    return;
                }
            }
        }

        void FinishSpawn()
        {
            StartCoroutine(WaitForDelete());
        }

        IEnumerator WaitForDelete()
        {
            float t = 1f;

            // Alpha falls from 1 to 0 over about one second before cleanup.
            while (t > 0)
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, t);
                t -= Time.deltaTime;
                yield return 0;
            }

            Singleton<GameController>.Instance.itemSpawner.snowkidObj = null;
            Singleton<GameController>.Instance.itemSpawner.HideArrowTips();

            Destroy(gameObject);
        }
    }
}
