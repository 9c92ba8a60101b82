using UnityEngine;
using System.Collections;

namespace FlappyBird
{
    public class ColumnSpawnScript : MonoBehaviour
    {
        public GameObject columnPrefab;         //..this will refer to the columns.
        public int columnPoolSize = 5;
        public float spawnRate = 3f;            //..how often we have to spawn the column
        public float columnMin = -1f;           //..min height of column
        public float columnMax = 3.5f;          //..max height of column
        private GameObject[] columns;
        private int currentColumn = 0;          //..columns object that we have spawned

        // Use this for initialization
        void Start()
        {
            // The columns are created once and then recycled in turn. With the defaults, a column
            // is reused after 5 spawns, which is 5 * 3 = 15 seconds.
            columns = new GameObject[columnPoolSize];

            for (int i = 0; i < columnPoolSize; i++)
            {
                columns[i] = (GameObject)Instantiate(columnPrefab);
            }

            StartCoroutine("SpawnLoop");
        }

        public void StopSpawn()
        {
            // A coroutine started by name has to be stopped by that same name.
            StopCoroutine("SpawnLoop");
        }
        //give spawnRate time period
        IEnumerator SpawnLoop()
        {
            while (true)
            {
                Vector3 pos = transform.position;
                // Each spawn moves the next pooled column to the spawner, at a random height
                // between columnMin and columnMax.
                pos.y = Random.Range(columnMin, columnMax);
                columns[currentColumn].transform.position = pos;

                if (++currentColumn >= columnPoolSize)
                {
                    currentColumn = 0;
                }
                yield return new WaitForSeconds(spawnRate);
            }
        }
    }
}
