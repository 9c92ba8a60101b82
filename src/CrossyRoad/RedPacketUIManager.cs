/*
 * Runs a red-packet opening while the game is paused: enabling it sets the time scale to 0, and
 * hiding restores it to 1. Because of that, every wait and shake is timed with unscaled delta
 * time. The packet shakes three times and then opens itself, or opens at once on a confirm input.
 * Opening gives a 10% chance of a role or head and coins otherwise, then deactivates the panel
 * after two seconds, or four for a duplicate role.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
	public class RedPacketUIManager : MonoBehaviour
	{
		public Transform boxTrans;
		public Transform downBoxTrans;
		public Transform decorationTrans;
		public TweenMain[] openBoxTm;
		public SkinItemUI skinItem;
		public Text boxStateTxt;
		public Image lightImg;

		private bool hasOpen = false;

		public Image packageImg;
		public Sprite normalSp;
		public Sprite openSp;

		private bool firstTime = true;

		private void OnEnable()
		{
			Time.timeScale = 0;
			hasOpen = false;
			boxStateTxt.text = "开启红包";
			lightImg.color = new Color(1, 1, 1, 0);
			packageImg.sprite = normalSp;
			packageImg.SetNativeSize();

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

			decorationTrans.SetParent(boxTrans.parent);

			StartCoroutine("WaitForOpenBox");
		}

		private IEnumerator ShakeBox(System.Action onFinish = null)
		{
			float t = 0;
			while (t < 6 && !hasOpen)
			{
				boxTrans.transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10 - 5, 0, Mathf.PingPong(t, 1) * 10 - 5);
				t += Time.unscaledDeltaTime * 10;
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
					// Open sets hasOpen before its first yield, so later presses are ignored.
					StartCoroutine("Open");
				}
			}
		}

		private IEnumerator Open()
		{
			float waitTime = 2;
			Singleton<AudioManager>.Instance.PlayOK();

			hasOpen = true;
			// Stops the automatic open so the reward is not drawn a second time.
			StopCoroutine("WaitForOpenBox");
			boxTrans.transform.rotation = Quaternion.identity;
			decorationTrans.SetParent(downBoxTrans);
			boxStateTxt.text = "恭喜获得";
			packageImg.sprite = openSp;
			packageImg.SetNativeSize();

			// Below 1 in the range 0 to 10 is a 10% chance of an item; within it roles take 40%
			// and heads 60%.
			float totalRandom = Random.Range(0f, 10);
			if (totalRandom < 1)
			{
				float roleRandom = Random.Range(0f, 10);

				if (roleRandom < 4f)
				{
					//抽到角色
					RoleData role = GameData.GetLuckyDrawRole();
					skinItem.SetRoleInLuckyDraw(role);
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
					skinItem.SetHeadInLuckyDraw(head);
					GameData.AddHead(head.id);
				}
			}
			else
			{
				// Coins: 50 with chance 1/9, else 20 with chance 1/3, else 10; overall about 11%,
				// 30% and 59%.
				int coin = Random.Range(0f, 9) < 1 ? 50 : (Random.Range(0f, 3) < 1 ? 20 : 10);
				GameData.GameCoin += coin;
				Singleton<PlayerDataUI>.Instance.UpdateCoin();
				skinItem.SetCoinInLuckyDraw(coin);
			}

			foreach (var tm in openBoxTm)
			{
				if (!firstTime)
				{
					tm.ResetToBeginning();
				}

				tm.Play();
			}

			firstTime = false;

			float t = 0;
			// Counted in unscaled time, since Invoke and WaitForSeconds would not advance while
			// the time scale is 0.
			while (t < waitTime)
			{
				t += Time.unscaledDeltaTime;
				yield return 0;
			}

			HideLuckyDraw();
		}

		private IEnumerator WaitForOpenBox()
		{
			for (int shakeCount = 0; shakeCount < 3; shakeCount++)
			{
				StartCoroutine(ShakeBox());

				float t = 0;
				while (t < 1.5f)
				{
					t += Time.unscaledDeltaTime;
					yield return 0;
				}
			}

			StartCoroutine("Open");
		}

		private void HideLuckyDraw()
		{
			Time.timeScale = 1;
			gameObject.SetActive(false);
		}
	}
}
