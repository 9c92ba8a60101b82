/*
 * Lists the player's unopened lucky boxes in a scroll view, five per row, creating the rows one at
 * a time with a short delay. Clicking a box opens the LuckyDraw group through the menu manager by
 * SendMessage. It then waits until luckDrawObj deactivates and hides that group. Next it destroys
 * all rows and either rebuilds them from the new GameData.BoxCount or returns to the main menu
 * when none remain. canOpen blocks further clicks until the rebuild finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Snaker;

namespace Snaker
{
    public class LuckyBoxesUIManager : MonoBehaviour
    {

        public ScrollRect scrollRect;

        public GameObject boxGroupPrefab;

        public GameObject luckDrawObj;

        public GameObject upArrowObj;

        public GameObject downArrowObj;

        public GameObject upBarObj;

        /// <summary>
        /// Cleared on click and set again only when CreateBoxes completes, so clicks during a draw
        /// or during the staggered rebuild are ignored.
        /// </summary>
        private bool canOpen = true;

        private void OnEnable()
        {
            StartCoroutine(this.CreateBoxes());
        }

        /// <summary>
        /// Batches boxes into rows of five the same way the head list does. With 12 boxes it
        /// creates rows 1 and 2 holding 5 each and row 3 holding 2. Init receives the row number
        /// and how many boxes the row holds.
        /// </summary>
        private IEnumerator CreateBoxes()
        {
            int boxCount = 0;
            int groupCount = 0;

            while (groupCount * 5 + boxCount < GameData.BoxCount)
            {
                boxCount++;
                if (groupCount * 5 + boxCount == GameData.BoxCount)
                {
                    groupCount++;
                    GameObject skinGroup = GameObject.Instantiate(this.boxGroupPrefab) as GameObject;
                    skinGroup.transform.SetParent(this.scrollRect.content);
                    skinGroup.transform.localPosition = Vector3.zero;
                    skinGroup.transform.localScale = Vector3.one;
                    BoxGroupUI bgu = skinGroup.GetComponent<BoxGroupUI>();
                    bgu.Init(groupCount, boxCount, OnSelectScrollObject, OnClickBox);
                    // Waits 0.05 s after each row, so the list fills in over several frames.
                    yield return new WaitForSeconds(0.05f);
                }
                else if (boxCount == 5)
                {
                    groupCount++;
                    GameObject skinGroup = GameObject.Instantiate(this.boxGroupPrefab) as GameObject;
                    skinGroup.transform.SetParent(this.scrollRect.content);
                    skinGroup.transform.localPosition = Vector3.zero;
                    skinGroup.transform.localScale = Vector3.one;
                    BoxGroupUI bgu = skinGroup.GetComponent<BoxGroupUI>();
                    bgu.Init(groupCount, boxCount, OnSelectScrollObject, OnClickBox);
                    yield return new WaitForSeconds(0.05f);
                    boxCount = 0;
                }
            }
            this.canOpen = true;
        }

        public void OnSelectScrollObject(BoxUI bu)
        {
            // Row count; for example, 12 boxes give ceil(2.4) = 3.
            int groupCount = Mathf.CeilToInt(GameData.BoxCount / 5f);
            if (bu.bgu.group == 1)
            {
                this.scrollRect.verticalNormalizedPosition = 1;
                this.upArrowObj.SetActive(false);
                // With a single row, that row is both first and last and takes this branch, so the
                // down arrow stays hidden.
                this.downArrowObj.SetActive(groupCount > 1);
                this.upBarObj.SetActive(false);
            }
            else if (bu.bgu.group == groupCount)
            {
                this.scrollRect.verticalNormalizedPosition = 0;
                this.upArrowObj.SetActive(true);
                this.downArrowObj.SetActive(false);
                this.upBarObj.SetActive(false);
            }
            else
            {
                // A middle row N places the content at y = 138 + 310.6*(N-2); row 2 sits at 138
                // and row 3 at 448.6.
                this.scrollRect.content.localPosition = new Vector3(this.scrollRect.content.localPosition.x, 138 + 310.6f * (bu.bgu.group - 2), this.scrollRect.content.localPosition.z);
                this.upArrowObj.SetActive(true);
                this.downArrowObj.SetActive(true);
                this.upBarObj.SetActive(true);
            }
        }

        public void OnClickBox(BoxUI bu)
        {
            if (!this.canOpen)
            {
                return;
            }
            this.canOpen = false;
            // SendMessage calls AddUIGroup on every component of menuUIManager's GameObject that
            // defines it.
            GameManager.Instance.menuUIManager.SendMessage("AddUIGroup", "LuckyDraw");
            StartCoroutine("WaitForCloseLuckDraw");
            AudioManager.Instance.PlayOK();
        }

        private IEnumerator WaitForCloseLuckDraw()
        {
            // Polls once per frame until the draw screen has been deactivated.
            while (this.luckDrawObj.activeSelf)
            {
                yield return 0;
            }
            GameManager.Instance.menuUIManager.SendMessage("HideUIGroup", "LuckyDraw");

            BoxGroupUI[] bgus = scrollRect.content.GetComponentsInChildren<BoxGroupUI>();
            foreach (var bgu in bgus)
            {
                DestroyImmediate(bgu.gameObject);
            }
            yield return new WaitForEndOfFrame();
            // The draw decrements BoxCount when it opens a box, so reaching zero here returns to
            // the main menu instead of rebuilding.
            if (GameData.BoxCount > 0)
            {
                StartCoroutine(this.CreateBoxes());
            }
            else
            {
                GameManager.Instance.menuUIManager.LoadMainMenu();
            }
        }

        private void OnDisable()
        {
            BoxGroupUI[] bgus = scrollRect.content.GetComponentsInChildren<BoxGroupUI>();
            foreach (var bgu in bgus)
            {
                DestroyImmediate(bgu.gameObject);
            }
        }
    }
}
