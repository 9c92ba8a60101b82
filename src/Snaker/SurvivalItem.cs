/*
 * SurvivalItem passes Show, Fire and FireSuccess on to each group; a group activates a random
 * subset of its areas, sets those on fire, and reports whether a point lies inside any of them.
 * SpawnAreas must run first, since until then countList is empty, so firing does nothing and
 * FireSuccess returns false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Snaker
{
    public class SurvivalGroup : MonoBehaviour
    {
        public int randomAreaCount;
        public SurvivalArea[] areas;

        private List<int> countList = new List<int>();

        public void SpawnAreas()
        {
            foreach (var item in areas)
            {
                item.gameObject.SetActive(false);
            }

            countList = new List<int>();
            for (int i = 0; i < areas.Length; i++)
            {
                countList.Add(i);
            }

            // Removes areas.Length - randomAreaCount random indices: 5 areas with randomAreaCount
            // 2 leaves 2 active; when randomAreaCount is at least the length, all stay active.
            for (int i = 0; i < areas.Length - randomAreaCount; i++)
            {
                countList.RemoveAt(Random.Range(0, countList.Count));
            }

            for (int i = 0; i < countList.Count; i++)
            {
                areas[countList[i]].gameObject.SetActive(true);
            }
        }

        public void FireAreas()
        {
            for (int i = 0; i < countList.Count; i++)
            {
                areas[countList[i]].SetFire();
            }
        }

        /// <summary>
        /// Tests only the chosen areas, so a point in a hidden area does not count.
        /// </summary>
        public bool FireSuccess(Vector2 itemPos)
        {
            for (int i = 0; i < countList.Count; i++)
            {
                if (areas[countList[i]].boundary.Contains(itemPos))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public class SurvivalItem : MonoBehaviour
    {
        public SurvivalGroup[] survivalGroups;

        public void Show()
        {
            foreach (var item in survivalGroups)
            {
                item.SpawnAreas();
            }
        }

        public void Fire()
        {
            foreach (var item in survivalGroups)
            {
                item.FireAreas();
            }
        }

        public bool FireSuccess(Vector2 itemPos)
        {
            foreach (var item in survivalGroups)
            {
                if (item.FireSuccess(itemPos))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
