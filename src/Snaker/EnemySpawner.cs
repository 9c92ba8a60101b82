/*
 * Keeps a pool of enemy snakes. InitEnemy instantiates nine under this transform and activates
 * them, and SpawnNewEnemy later reactivates the first pooled one whose parent object is inactive
 * instead of creating a new one. Both place the snake with GetRandomPosition, which keeps it away
 * from the player and from the other enemies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Snaker
{
    public class EnemySpawner : MonoBehaviour
    {
        public List<EnemySnaker> enemySnakerList;
        public const int maxEnemyCount = 9;
        public GameObject enemyPrefab;

        public void InitEnemy()
        {
            for (int i = 0; i < maxEnemyCount; i++)
            {
                GameObject gb = Instantiate(enemyPrefab) as GameObject;
                gb.gameObject.layer = LayerMask.NameToLayer("Enemy");
                gb.transform.parent = transform;
                gb.name = "Enemy" + i;
                // The snake script sits on a child; its parent is the pooled object, whose active
                // flag marks the slot as in use.
                EnemySnaker snaker = gb.GetComponentInChildren<EnemySnaker>();
                snaker.transform.position = GetRandomPosition(snaker);
                enemySnakerList.Add(snaker);
                gb.gameObject.SetActive(true);
                snaker.Init();
            }
        }

        public void SpawnNewEnemy()
        {
            EnemySnaker curEnemySnaker = enemySnakerList.Find((EnemySnaker obj) =>
            {
                return obj.transform.parent.gameObject.activeSelf == false;
            });

            // When all nine are active, nothing spawns.
            if (curEnemySnaker != null)
            {
                curEnemySnaker.transform.position = GetRandomPosition(curEnemySnaker);
                curEnemySnaker.transform.parent.gameObject.SetActive(true);
                curEnemySnaker.Init();
            }
        }

        public Vector2 GetRandomPosition(EnemySnaker currentEnemy)
        {
            Vector2 resultPos = Singleton<GameController>.Instance.cAlivingBoundary.RandomArea(Vector2.one * 5);
            // A squared distance under 100 means within 10 units, on x and y, of the player or of
            // another enemy. The method then recurses with a fresh point until one passes both
            // checks.
            if (Vector2.SqrMagnitude(new Vector2(resultPos.x - PlayerSnaker.Instance.transform.position.x,
                    resultPos.y - PlayerSnaker.Instance.transform.position.y)) < 100)
            {
                return GetRandomPosition(currentEnemy);
            }

            foreach (EnemySnaker tmp in enemySnakerList)
            {
                if (tmp != currentEnemy)
                {
                    if (Vector2.SqrMagnitude(new Vector2(resultPos.x - tmp.transform.position.x,
                        resultPos.y - tmp.transform.position.y)) < 100)
                    {
                        return GetRandomPosition(currentEnemy);
                    }
                }
            }
            return resultPos;
        }
    }
}
