/*
 * Runs one reward-box opening. On enable it resets the lid tweens and light, then shakes the box
 * three times, 1.5 seconds apart. A confirm key or button opens it at once; otherwise, after the
 * shakes, it hides itself if the object is named LuckyDraw and opens itself if not. Opening fills
 * every skin item with a role or head and spends one box. It then deactivates the panel after two
 * seconds, or four if a duplicate role was turned into coins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
	public class LuckyDrawUIManager : MonoBehaviour
	{
		public Transform boxTrans;
		public Transform downBoxTrans;
		public Transform decorationTrans;
		public TweenMain[] openBoxTm;
		public SkinItemUI[] skinItems;
		public Image lightImg;

		private bool hasOpen = false;
		private bool firstTime = true;

		private void OnEnable()
		{
			hasOpen = false;
			lightImg.color = new Color(1, 1, 1, 0);

			foreach (var tm in openBoxTm)
			{
				if (tm.GetType() == typeof(TweenPos))
				{
					tm.transform.localPosition = ((TweenPos)tm).from;
				}
				else if (tm.GetType() == typeof(TweenScale))
				{
					tm.transform.localScale = ((TweenScale)tm).from;
				}
			}

			// The decoration sits on the box's parent while closed and moves under downBoxTrans on
			// opening.
			decorationTrans.SetParent(boxTrans.parent);

			StartCoroutine("WaitForOpenBox");
		}

		private IEnumerator ShakeBox(System.Action onFinish = null)
		{
			float t = 0;
			// Rotates x and z between -5 and 5 degrees. t grows at ten times elapsed time, so a
			// shake lasts about 0.6 s; it stops early once the box opens.
			while (t < 6 && !hasOpen)
			{
				boxTrans.transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10 - 5, 0, Mathf.PingPong(t, 1) * 10 - 5);
				t += Time.deltaTime * 10;
				yield return 0;
			}

			boxTrans.transform.localEulerAngles = Vector3.zero;

			if (onFinish != null)
			{
				onFinish();
			}
		}

		private void Update()
		{
			if (!hasOpen)
			{
				if (Input.GetKeyDown(KeyCode.Space) ||
					Input.GetButtonDown("Submit") ||
					Input.GetKeyDown(KeyCode.Return) ||
					Input.GetButtonDown("Fire1"))
				{
					Open();
				}
			}
		}

		private void Open()
		{
			float waitTime = 2;
			Singleton<AudioManager>.Instance.PlayOK();

			hasOpen = true;
			StopCoroutine("WaitForOpenBox");
			boxTrans.transform.rotation = Quaternion.identity;
			decorationTrans.SetParent(downBoxTrans);

			for (int skinCount = 0; skinCount < skinItems.Length; skinCount++)
			{
				// A value below 4 in the range 0 to 10 gives a role, so about 40% roles and 60%
				// heads.
				float roleRandom = Random.Range(0f, 10);

				if (roleRandom < 4f)
				{
					//抽到角色
					RoleData role = GameData.GetLuckyDrawRole();
					skinItems[skinCount].SetRoleInLuckyDraw(role);
					if (GameData.CheckRoleIsOwner(role.id))
					{
						GameData.GameCoin += GameData.qualityValue[role.quality];
						Singleton<PlayerDataUI>.Instance.UpdateCoin();

						waitTime = 4;
					}
					else
					{
						GameData.AddRole(role.id);
					}
				}
				else
				{
					HeadPictureData head = GameData.GetLuckyDrawHead();
					skinItems[skinCount].SetHeadInLuckyDraw(head);
					GameData.AddHead(head.id);
				}
			}

			foreach (var tm in openBoxTm)
			{
				// Tweens start fresh on their first play and are rewound on later openings.
				if (!firstTime)
				{
					tm.ResetToBeginning();
				}

				tm.Play();
			}

			firstTime = false;

			GameData.BoxCount--;

			Invoke("HideLuckyDraw", waitTime);
		}

		private IEnumerator WaitForOpenBox()
		{
			for (int shakeCount = 0; shakeCount < 3; shakeCount++)
			{
				StartCoroutine(ShakeBox());

				yield return new WaitForSeconds(1.5f);
			}

			if (name == "LuckyDraw")
			{
				HideLuckyDraw();
			}
			else
			{

				Open();
			}
		}

		private void HideLuckyDraw()
		{
			gameObject.SetActive(false);
		}
	}
}
