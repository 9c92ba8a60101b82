/*
 * Lists the stored reward boxes as rows of five and opens one draw per click. CreateBoxes builds
 * the rows 0.05 s apart. OnClickBox blocks further clicks, adds the LuckyDraw group and waits in
 * WaitForCloseLuckDraw for the draw panel to deactivate. It then tears the rows down and rebuilds
 * them if BoxCount is still above zero, or returns to the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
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
		/// Cleared by a click and set again only when CreateBoxes finishes, so clicks during a draw
		/// or a rebuild are ignored.
		/// </summary>
		private bool canOpen = true;

		private void OnEnable()
		{
			StartCoroutine(CreateBoxes());
		}

		private IEnumerator CreateBoxes()
		{
			int boxCount = 0;
			int groupCount = 0;

			// groupCount * 5 + boxCount is the number of boxes placed so far; e.g. 7 boxes give a
			// row of 5 (group 1) and a row of 2 (group 2), and Init receives the row number and
			// the boxes in that row.
			while (groupCount * 5 + boxCount < GameData.BoxCount)
			{
				boxCount++;
				if (groupCount * 5 + boxCount == GameData.BoxCount)
				{
					groupCount++;
					GameObject boxGroup = GameObject.Instantiate(boxGroupPrefab);
					boxGroup.transform.SetParent(scrollRect.content);
					boxGroup.transform.localPosition = Vector3.zero;
					boxGroup.transform.localScale = Vector3.one;

					BoxGroupUI bgu = boxGroup.GetComponent<BoxGroupUI>();
					bgu.Init(groupCount, boxCount, OnSelectScrollObject, OnClickBox);

					yield return new WaitForSeconds(0.05f);
				}
				else if (boxCount == 5)
				{
					groupCount++;
					GameObject boxGroup = GameObject.Instantiate(boxGroupPrefab);
					boxGroup.transform.SetParent(scrollRect.content);
					boxGroup.transform.localPosition = Vector3.zero;
					boxGroup.transform.localScale = Vector3.one;

					BoxGroupUI bgu = boxGroup.GetComponent<BoxGroupUI>();
					bgu.Init(groupCount, boxCount, OnSelectScrollObject, OnClickBox);

					yield return new WaitForSeconds(0.05f);

					boxCount = 0;
				}
			}

			canOpen = true;
		}

		public void OnSelectScrollObject(BoxUI bu)
		{
			// maxGroup is the row count, and the down arrow shows on the first row only if more
			// rows follow. A middle row sets content y to 138 plus 310.6 per row past the second,
			// e.g. row 3 gives 448.6.
			int maxGroup = Mathf.CeilToInt((float)GameData.BoxCount / 5);
			if (bu.bgu.group == 1)
			{
				scrollRect.verticalNormalizedPosition = 1;
				upArrowObj.SetActive(false);
				downArrowObj.SetActive(maxGroup > 1);
				upBarObj.SetActive(false);
			}
			else if (bu.bgu.group == maxGroup)
			{
				scrollRect.verticalNormalizedPosition = 0;
				upArrowObj.SetActive(true);
				downArrowObj.SetActive(false);
				upBarObj.SetActive(false);
			}
			else
			{
				scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, 138f + 310.6f * (bu.bgu.group - 2), scrollRect.content.localPosition.z);
				upArrowObj.SetActive(true);
				downArrowObj.SetActive(true);
				upBarObj.SetActive(true);
			}
		}

		public void OnClickBox(BoxUI bu)
		{
			if (!canOpen) return;

			canOpen = false;

			Singleton<MenuUIManager>.Instance.SendMessage("AddUIGroup", "LuckyDraw");

			StartCoroutine("WaitForCloseLuckDraw");

			Singleton<AudioManager>.Instance.PlayOK();
		}
		private IEnumerator WaitForCloseLuckDraw()
		{
			while (luckDrawObj.activeSelf)
			{
				yield return 0;
			}

			Singleton<MenuUIManager>.Instance.SendMessage("HideUIGroup", "LuckyDraw");

			var groups = scrollRect.content.GetComponentsInChildren<BoxGroupUI>();

			foreach (var group in groups)
			{
				GameObject.DestroyImmediate(group.gameObject);
			}

			// Waits to the end of the frame before rebuilding from the current BoxCount.
			yield return new WaitForEndOfFrame();

			if (GameData.BoxCount > 0)
			{
				StartCoroutine(CreateBoxes());
			}
			else
			{
				Singleton<MenuUIManager>.Instance.LoadMainMenu();
			}
		}

		private void OnDisable()
		{
			var groups = scrollRect.content.GetComponentsInChildren<BoxGroupUI>();

			foreach (var group in groups)
			{
				GameObject.DestroyImmediate(group.gameObject);
			}
		}
	}
}
