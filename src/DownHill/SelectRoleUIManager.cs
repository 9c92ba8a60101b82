/*
 * Runs a role-selection carousel of six roles shown in six slots under contentTp. Start fills the
 * slots with the current role in the third slot; the arrow methods slide the content one slot and
 * recycle the slot leaving one end to the other end, with indices wrapping 0 to 5.
 * UpdateTransition highlights the selected slot, replays a fading particle effect, and shows
 * either a select button or an unlock button priced from prices, which BuyPlayer pays from the
 * star count. SelectPlayer saves the choice and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace DownHill {

	public class SelectRoleUIManager:Singleton<SelectRoleUIManager> {

		public TweenPos contentTp;
		public GameObject[] forSelectItem;
		/// <summary>
		/// Role index 0 to 5 shown in the middle slot; it indexes prices and the ownership check.
		/// </summary>
		public int currentSelect;
		public GameObject selectEffect;
		public ParticleSystem[] selectPs;

		public float deltaPosition = 4.8f;

		public EventSystem eventSystem;
		public GameObject selectPlayerButton;
		public GameObject unlockPlayerButton;

		public Image unlockImg;
		public Image starImg;

		public Text priceTxt;
		public Text starTxt;

		public Color normalColor;
		public Color grayColor;

		/// <summary>
		/// Initial alpha of each particle system, restored after a fade; it has room for three, so
		/// selectPs must hold at most three entries.
		/// </summary>
		private float[] startEffectAlpha = new float[3];
		/// <summary>
		/// Star cost per role index; six entries, matching the wrap in GetLeftIndex and
		/// GetRightIndex.
		/// </summary>
		private int[] prices = new int[]{0,50,50,100,200,500};

		void Start () {
			currentSelect = GameData.UserInfo.currentCharacter;
			// Slots hold two roles to the left, the current one, then three to the right: for
			// current 0 that is 4, 5, 0, 1, 2, 3.
			forSelectItem[0].SendMessage("UpdateUIAndTransition", GetLeftIndex(GetLeftIndex(currentSelect)));
			forSelectItem[1].SendMessage("UpdateUIAndTransition", GetLeftIndex(currentSelect));
			forSelectItem[2].SendMessage("UpdateUIAndTransition", currentSelect);
			forSelectItem[3].SendMessage("UpdateUIAndTransition", GetRightIndex(currentSelect));
			forSelectItem[4].SendMessage("UpdateUIAndTransition", GetRightIndex(GetRightIndex(currentSelect)));
			forSelectItem[5].SendMessage("UpdateUIAndTransition", GetRightIndex(GetRightIndex(GetRightIndex(currentSelect))));

			for (int i=0; i<selectPs.Length; i++) {
				startEffectAlpha[i] = selectPs[i].startColor.a;
			}
			selectEffect.SetActive(true);
			StopCoroutine("WaitForDisableEffect");
			StartCoroutine("WaitForDisableEffect", false);

			starTxt.text = GameData.UserInfo.getStar.ToString();
		}

		public void LeftArrow () {
			// A running position tween blocks a new slide, so repeated presses cannot stack moves.
			if (!contentTp.enabled) {
				contentTp.from = contentTp.transform.localPosition;
				contentTp.to = contentTp.from+new Vector3(-deltaPosition,0,0);
				contentTp.ResetToBeginning();
				contentTp.Play();

				// Sliding the content left brings the next role to the middle slot.
				currentSelect = GetRightIndex(currentSelect);

				for (int i=1; i<contentTp.transform.childCount; i++) {
					contentTp.transform.GetChild(i).SendMessage("UpdateUI", int.Parse(contentTp.transform.GetChild(i).name));
				}

				// The first child is the slot that slid out on the left: it becomes the last
				// sibling, is placed deltaPosition right of the previous last slot, and shows the
				// role after that slot's. With slots 4,5,0,1,2,3 the recycled slot shows 4,
				// leaving 5,0,1,2,3,4 with 1 in the middle.
				Transform t = contentTp.transform.GetChild(0);
				t.SetSiblingIndex(forSelectItem.Length-1);
				t.localPosition = new Vector3(contentTp.transform.GetChild(forSelectItem.Length-2).transform.localPosition.x+deltaPosition, t.localPosition.y, t.localPosition.z);
				t.SendMessage("UpdateUI", GetRightIndex(int.Parse(contentTp.transform.GetChild(forSelectItem.Length-2).name)));
			}

			// Stops the pending fade and puts back each particle system's alpha and particle cap
			// so the next UpdateTransition starts at full strength.
			if (selectEffect.activeSelf) {		//强制禁用光效
				StopCoroutine("WaitForDisableEffect");
				selectEffect.SetActive(false);
				for (int i=0; i<selectPs.Length; i++) {
					selectPs[i].startColor = new Color(selectPs[i].startColor.r,selectPs[i].startColor.g,selectPs[i].startColor.b,startEffectAlpha[i]);
					selectPs[i].maxParticles = 30;
				}
			}
		}

		public void RightArrow () {
			if (!contentTp.enabled) {
				contentTp.from = contentTp.transform.localPosition;
				contentTp.to = contentTp.from+new Vector3(deltaPosition,0,0);
				contentTp.ResetToBeginning();
				contentTp.Play();

				currentSelect = GetLeftIndex(currentSelect);

				for (int i=0; i<forSelectItem.Length-1; i++) {
					contentTp.transform.GetChild(i).SendMessage("UpdateUI", int.Parse(contentTp.transform.GetChild(i).name));
				}

				// Mirror of LeftArrow: the last slot moves to the front, deltaPosition left of the
				// old first slot, showing the role before it.
				Transform t = contentTp.transform.GetChild(forSelectItem.Length-1);
				t.SetSiblingIndex(0);
				t.localPosition = new Vector3(contentTp.transform.GetChild(1).transform.localPosition.x-deltaPosition, t.localPosition.y, t.localPosition.z);
				t.SendMessage("UpdateUI", GetLeftIndex(int.Parse(contentTp.transform.GetChild(1).name)));
			}
			
			if (selectEffect.activeSelf) {		//强制禁用光效
				StopCoroutine("WaitForDisableEffect");
				selectEffect.SetActive(false);
				for (int i=0; i<selectPs.Length; i++) {
					selectPs[i].startColor = new Color(selectPs[i].startColor.r,selectPs[i].startColor.g,selectPs[i].startColor.b,startEffectAlpha[i]);
					selectPs[i].maxParticles = 30;
				}
			}
		}

		/// <summary>
		/// Asks every slot to re-check whether it holds currentSelect, then restarts the effect,
		/// which fades after 1.5 seconds.
		/// </summary>
		public void UpdateTransition () {
			for (int i=0; i<contentTp.transform.childCount; i++) {
				contentTp.transform.GetChild(i).SendMessage("UpdateTransition");
			}
			selectEffect.SetActive(true);
			StopCoroutine("WaitForDisableEffect");
			StartCoroutine("WaitForDisableEffect", false);

			// Owned roles get the select button; others get the unlock button, grayed and not
			// clickable when stars fall short, e.g. 40 stars against a price of 50.
			if (GameData.UserInfo.GetBoughtCharacter(currentSelect)) {
				selectPlayerButton.SetActive(true);
				unlockPlayerButton.SetActive(false);
			} else {
				selectPlayerButton.SetActive(false);
				unlockPlayerButton.SetActive(true);
				priceTxt.text = string.Format("{0}解锁",prices[currentSelect]);
				if (GameData.UserInfo.getStar>=prices[currentSelect]) {
					MaterialManager.SetNormalMat(unlockImg);
					MaterialManager.SetNormalMat(starImg);
					unlockPlayerButton.GetComponent<Button>().interactable = true;
					priceTxt.GetComponent<Outline>().effectColor = normalColor;
				} else {
					MaterialManager.SetGrayMat(unlockImg);
					MaterialManager.SetGrayMat(starImg);
					unlockPlayerButton.GetComponent<Button>().interactable = false;
					priceTxt.GetComponent<Outline>().effectColor = grayColor;
				}
			}
		}

		public void BuyPlayer () {
			// Stars are spent and the role flagged as owned in UserInfo only when the count covers
			// the price; the shown star text is refreshed with it.
			if (GameData.UserInfo.getStar>=prices[currentSelect]) {
				GameData.UserInfo.getStar -= prices[currentSelect];
				starTxt.text = GameData.UserInfo.getStar.ToString();
				GameData.UserInfo.SetBoughtCharacter(currentSelect);
			} 
			selectPlayerButton.SetActive(true);
			unlockPlayerButton.SetActive(false);
			eventSystem.SetSelectedGameObject(selectPlayerButton);
		}

		public void SelectPlayer () {
			GameData.UserInfo.currentCharacter = currentSelect;
			// Saves the choice in GameData.UserInfo and returns to the main menu group through the
			// menu manager held by GameManager.
			Singleton<GameManager>.Instance.menuUIManager.LoadMainMenu();
		}

		/// <summary>
		/// Unless rightnow is true, waits 1.5 seconds, then over about one second lowers each
		/// particle system's start alpha from 1 to 0 and its particle cap from 30 to 0; at time 0.5
		/// that is alpha 0.5 and 15 particles. Afterwards the effect is hidden and the saved alphas
		/// and a cap of 30 put back.
		/// </summary>
		IEnumerator WaitForDisableEffect (bool rightnow) {
			if (!rightnow)
				yield return new WaitForSeconds(1.5f);
			float time = 0f;
			while (time<1f) {
				foreach (ParticleSystem p in selectPs) {
					p.startColor = new Color(p.startColor.r,p.startColor.g,p.startColor.b,Mathf.Lerp(1f, 0f, time));
					p.maxParticles = (int)Mathf.Lerp(30, 0, time);
				}
				time+=Time.deltaTime;
				yield return 0;
			}
			selectEffect.SetActive(false);
			for (int i=0; i<selectPs.Length; i++) {
				selectPs[i].startColor = new Color(selectPs[i].startColor.r,selectPs[i].startColor.g,selectPs[i].startColor.b,startEffectAlpha[i]);
				selectPs[i].maxParticles = 30;
			}
		}

		/// <summary>
		/// Wrap the six role indices: left of 0 is 5, right of 5 is 0.
		/// </summary>
		int GetLeftIndex (int index) {
			if (index==0)
				return 5;
			return index-1;
		}
		int GetRightIndex (int index) {
			if (index==5)
				return 0;
			return index+1;
		}

	}
}
