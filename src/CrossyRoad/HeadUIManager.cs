/*
 * Fills the profile panel: current head picture, player name, level with a rank badge, owned/total
 * head count, and a scrolling grid of every head split into rows of rowCount. Each row is a
 * SkinGroupUI given its 1-based row number and two callbacks. OnSelectedHead scrolls the grid and
 * previews the head, and OnClickHead equips an owned head and refreshes PlayerDataUI. OnDisable
 * destroys the rows so the next OnEnable builds them anew.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
	public class HeadUIManager : MonoBehaviour
	{
		public Image outCircle;
		public Image insideCircle;
		public Image headImg;
		public GameObject notGetObj;
		public Image rankImg;
		public Image rankBgImg;
		public Text nameTxt;
		public Text levelTxt;
		public Text headNumTxt;
		public GameObject headGroupPrefab;

		public GameObject upArrowObj;
		public GameObject downArrowObj;
		public ScrollRect scrollRect;

		private SkinItemUI currentSelected;
		private int rowCount = 6;

		private void OnEnable()
		{
			HeadPictureData head = GameData.GetHead(GameData.CurrentHead);
			ShowHead(head);

			nameTxt.text = GameData.PlayerName;
			// Rank bands by level: below 25 uses index 0, 25 to 49 index 1, 50 to 74 index 2, and
			// 75 and up index 3 of both rankSprites and rankBgColor.
			int level = GameData.GetLevelByExperience(GameData.Experience);
			if (level < 25)
			{
				rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[0];
				rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[0];
			}
			else if (level < 50)
			{
				rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[1];
				rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[1];
			}
			else if (level < 75)
			{
				rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[2];
				rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[2];
			}
			else
			{
				rankImg.sprite = Singleton<GameManager>.Instance.rankSprites[3];
				rankBgImg.color = Singleton<GameManager>.Instance.rankBgColor[3];
			}
			rankImg.SetNativeSize();
			levelTxt.text = level.ToString();
			// Rich-text counter: the owned count in one color, the slash and total in another.
			headNumTxt.text = string.Format("<color=#3DBFC2FF>{0}</color><color=#FF5C38FF>/{1}</color>", GameData.GetHeadOwnerCount(), Singleton<GameManager>.Instance.headPicDataList.Count);

			CreateHeadPictures();
		}

		/// <summary>
		/// Previews any head; an unowned one is drawn with the gray material and the notGetObj
		/// marker shown.
		/// </summary>
		private void ShowHead(HeadPictureData headData)
		{
			outCircle.color = headData.outCircleColor;
			insideCircle.color = headData.insideCircleColor;
			headImg.sprite = headData.headSprite;
			headImg.SetNativeSize();

			if (GameData.CheckHeadIsOwner(headData.id))
			{
				MaterialManager.SetNormalMat(headImg);
				notGetObj.SetActive(false);
			}
			else
			{
				MaterialManager.SetGrayMat(headImg);
				notGetObj.SetActive(true);
			}
		}

		private void CreateHeadPictures()
		{
			int count = 0;
			int group = 0;
			var groupList = new System.Collections.Generic.List<HeadPictureData>();
			// group * rowCount + count is the number of heads taken so far. A row is flushed when
			// it reaches rowCount or when the last head is taken; e.g. 14 heads give rows of 6, 6
			// and 2, numbered 1 to 3.
			while (group * rowCount + count < Singleton<GameManager>.Instance.headPicDataList.Count)
			{
				count++;

				groupList.Add(Singleton<GameManager>.Instance.headPicDataList[group * rowCount + count - 1]);

				if (group * rowCount + count == Singleton<GameManager>.Instance.headPicDataList.Count)
				{
					group++;
					GameObject groupObj = GameObject.Instantiate(headGroupPrefab);
					groupObj.transform.SetParent(scrollRect.content);
					groupObj.transform.localPosition = Vector3.zero;
					groupObj.transform.localScale = Vector3.one;

					SkinGroupUI sgu = groupObj.GetComponent<SkinGroupUI>();
					sgu.Init(group, groupList, OnSelectedHead, OnClickHead);
				}
				else if (count == rowCount)
				{
					group++;
					GameObject groupObj = GameObject.Instantiate(headGroupPrefab);
					groupObj.transform.SetParent(scrollRect.content);
					groupObj.transform.localPosition = Vector3.zero;
					groupObj.transform.localScale = Vector3.one;

					SkinGroupUI sgu = groupObj.GetComponent<SkinGroupUI>();
					sgu.Init(group, groupList, OnSelectedHead, OnClickHead);

					count = 0;

					groupList.Clear();
				}
			}

			// Content height is 200 plus 236 per row, e.g. 14 heads make 3 rows and a height of
			// 908.
			scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, 200 + 236 * Mathf.CeilToInt((float)Singleton<GameManager>.Instance.headPicDataList.Count / rowCount));
		}

		public void OnSelectedHead(SkinItemUI ss)
		{
			// The first row pins the scroll to the top and the last row to the bottom. A middle
			// row sets the content y to 236 per row past the second, e.g. row 3 gives 236.
			int maxGroup = Mathf.CeilToInt((float)Singleton<GameManager>.Instance.headPicDataList.Count / rowCount);
			if (ss.skinGroup.group == 1)
			{
				scrollRect.verticalNormalizedPosition = 1;
				upArrowObj.SetActive(false);
				downArrowObj.SetActive(true);
			}
			else if (ss.skinGroup.group == maxGroup)
			{
				scrollRect.verticalNormalizedPosition = 0;
				upArrowObj.SetActive(true);
				downArrowObj.SetActive(false);
			}
			else
			{
				scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, 236 * (ss.skinGroup.group - 2), scrollRect.content.localPosition.z);
				upArrowObj.SetActive(true);
				downArrowObj.SetActive(true);
			}

			ShowHead(ss.headData);

			// Only the first selection is recorded here; after that currentSelected changes only
			// when OnClickHead equips a head.
			if (currentSelected == null)
			{
				currentSelected = ss;
			}
		}

		public void OnClickHead(SkinItemUI selected)
		{
			if (GameData.CurrentHead == selected.headData.id)
			{
				//已经选择
				return;
			}

			if (GameData.CheckHeadIsOwner(selected.headData.id) == false)
			{
				//未拥有该头像
				return;
			}

			GameData.CurrentHead = selected.headData.id;

			// Un-highlights the previously equipped item before highlighting the new one, so one
			// item shows as selected.
			if (currentSelected != null)
			{
				currentSelected.SelectHead(false);
			}
			selected.SelectHead(true);

			currentSelected = selected;

			Singleton<PlayerDataUI>.Instance.UpdateHead();

			Singleton<AudioManager>.Instance.PlayOK();
		}

		private void OnDisable()
		{
			// DestroyImmediate removes the rows at once, so they are gone before the panel is
			// enabled and built again.
			var groups = scrollRect.content.GetComponentsInChildren<SkinGroupUI>();

			foreach (var group in groups)
			{
				GameObject.DestroyImmediate(group.gameObject);
			}
		}
	}
}
