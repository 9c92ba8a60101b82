/*
 * Shows one role in a carousel slot: the role index is kept as the object's name, only the
 * matching child of roleTrans is active, and the slot is enlarged and tweened when it holds the
 * selected role.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DownHill {
	public class RoleItem :MonoBehaviour{

		public Transform roleTrans;
		private TweenScale[] ts;

		void Awake () {
			ts = GetComponents<TweenScale>();
		}

		public void UpdateUIAndTransition (int roleIndex) {
			UpdateUI(roleIndex);	
			UpdateTransition();
		}

		public void UpdateUI (int roleIndex) {
			gameObject.name = roleIndex.ToString();
			for (int i=0; i<roleTrans.childCount; i++) {
				roleTrans.GetChild(i).gameObject.SetActive(i==roleIndex);
			}
		}

		public void UpdateTransition () {
			// The name must already hold an integer written by UpdateUI, or int.Parse throws.
			if (int.Parse(gameObject.name)==Singleton<SelectRoleUIManager>.Instance.currentSelect) {
				transform.localScale = Vector3.one*3.5f;
				foreach (TweenScale t in ts) {
					t.ResetToBeginning();
					t.Play();
				}
			} else {
				transform.localScale = Vector3.one*2.5f;
				foreach (TweenScale t in ts) t.enabled = false;
			}
		}
	}
}
