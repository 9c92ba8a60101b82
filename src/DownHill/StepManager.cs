/*
 * Builds and recycles the tile grid. Map templates are read from a text asset as lists of integer
 * tokens. GenerateFloors turns consecutive tokens into tiles popped from a pool and switches to
 * another random template when one runs out. startFloorIndex tracks the oldest live floor and
 * lastFloorIndex the newest. Once the gap between them passes cExistFloorCount, the oldest floor
 * collapses and its tiles return to the pool. After the first 13 floors, GenerateNextFloor adds
 * one floor at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

namespace DownHill
{
    public class StepManager : MonoBehaviour
    {
        #region Const Variable

        /// <summary>
        /// The span of floors kept alive; Start builds floors 0 to 12.
        /// </summary>
        private const int cExistFloorCount = 13;

        #endregion

        #region GameObject Reference Variable

        /// <summary>
        /// The step pool to spawn each step.
        /// </summary>
        public ObjectPool<Step> stepPool;
        public GameObject stepPrefab;
        public Transform stepParent;
        public GameObject busPrefab;

        #endregion

        #region Temp Variable

        private List<string[]> stepMapsList = new List<string[]>();

        private string[] currentUsingMap;
        /// <summary>
        /// Use to help find recyclable step
        /// </summary>
        private int startFloorIndex;
        /// <summary>
        /// Use to help generate floor
        /// </summary>
        private int lastFloorIndex;

        /// <summary>
        /// Position of the next token in currentUsingMap; it carries on across GenerateFloors
        /// calls.
        /// </summary>
        private int stepTypeIndex;
        private int changeMapListIndex;

        #endregion

        public TextAsset mapText;

        #region Mono Behaviour

        private void Awake()
        {

            stepPool = new ObjectPool<Step>();
            stepPool.Init(stepPrefab, 80, 10, stepParent, false);

        }
        private void Start()
        {
            ReadDownHillMap();
            currentUsingMap = stepMapsList[0];
            GenerateFloors(0, cExistFloorCount);

            // Floor 0 is even and has columns 0 to 4, so "0,2" is its middle tile.
            Singleton<Player>.Instance.standingStep = stepPool.UsingList.Find(obj => obj.name == "0,2");
        }

        #endregion

        #region Public Methods

        public void GenerateNextFloor()
        {
            GenerateFloors(lastFloorIndex + 1, 1);
        }

        #endregion

        #region Private Methds

        public IEnumerator RecycleStartFloor()
        {
            // Use to help find steps which need to recycle
            List<Step> removeSteps = stepPool.UsingList.FindAll(obj => obj.name.StartsWith(startFloorIndex + ","));
            // The shuffle gives a random collapse order.
            removeSteps = RandomSortList<Step>(removeSteps);

            // Advanced before the first yield, so a later call made while this coroutine runs
            // targets the next floor.
            startFloorIndex++;
            foreach (var step in removeSteps)
            {
                step.isCollapsing = true;
                yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
            }

            // RevertToStartState must run before Push so that the old type's model is hidden.
            yield return new WaitForSeconds(0.5f);
            foreach (var step in removeSteps)
            {
                step.RevertToStartState();
                stepPool.Push(step);
            }
        }

        public void GenerateFloors(int startFloor, int floorCount)
        {

            for (int i = startFloor; i < startFloor + floorCount; ++i)
            {
                // the first floor...
                int colCount = (i % 2 == 0) ? 5 : 4;

                // j means col...
                for (int j = 0; j < colCount; ++j)
                {
                    // Even floors take 5 tokens and odd floors take 4, so one template's tokens
                    // carry across floor boundaries. When they run out, a new template is chosen
                    // and reading restarts at its first token.
                    if (stepTypeIndex >= currentUsingMap.Length)
                    {
                        changeMapListIndex = stepTypeIndex;
                        currentUsingMap = GetNewMapTemplate();
                        stepTypeIndex = 0;
                    }

                    Step step = stepPool.Pop(true);
                    // int.Parse throws on a token that is not a number.
                    var type = int.Parse(currentUsingMap[stepTypeIndex]);

                    step.Init(i, j, type);
                    stepTypeIndex++;
                }
            }

            // Example: after floors 0–12 and then 13 and 14, 14 - 0 > 13, so floor 0 is recycled;
            // from then on each new floor recycles one.
            lastFloorIndex = floorCount + startFloor - 1;
            // Check if we have too much steps in the pool
            if (lastFloorIndex - startFloorIndex > cExistFloorCount)
            {
                // Recycle the start floor
                StartCoroutine(RecycleStartFloor());
            }

        }

        /// <summary>
        /// Inserting each item at a random index from 0 to the current count yields a shuffled
        /// copy; the input list is left unchanged.
        /// </summary>
        public List<T> RandomSortList<T>(List<T> ListT)
        {
            System.Random random = new System.Random();
            List<T> newList = new List<T>();
            foreach (T item in ListT)
                newList.Insert(random.Next(newList.Count + 1), item);
            return newList;
        }

        /// <summary>
        /// Index 0 is never drawn, so the first template only opens the run. Up to ten draws are
        /// tried to get a template other than the current one by reference; after that, an error is
        /// logged and the last draw is returned.
        /// </summary>
        public string[] GetNewMapTemplate()
        {
            int i = 0;
            string[] result = currentUsingMap;
            for (; result == currentUsingMap && i < 10; i++)
            {
                result = stepMapsList[Random.Range(1, stepMapsList.Count)];
            }
            if (i >= 10)
            {
                Debug.LogError("Error to find a different map template!!");
            }
            return result;
        }

        public void ReadDownHillMap()
        {

            string mapT = mapText.text;
            // '#' separates templates, and spaces or newlines separate tokens. Empty pieces are
            // dropped, so repeated separators produce no empty tokens.
            string[] maps = mapT.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < maps.Length; i++)
            {
                stepMapsList.Add(maps[i].Split(new string[] { " ", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            }
            foreach (var item in stepMapsList)
            {
                SGDebug.Log(item);
            }

        }

        #endregion
    }
}
