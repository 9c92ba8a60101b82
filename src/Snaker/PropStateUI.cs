/*
 * Shows the three prop icons in the normal material when their GameData count is above zero and in
 * grey otherwise. In survival mode the panel deactivates itself instead of updating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Snaker{
public class PropStateUI : Singleton<PropStateUI> {
	public Image doubleLengthImg;
	public Image doubleExpImg;
	public Image unbeatableChanceImg;

	void OnEnable () {
		if (GameController.gameMode != GameController.GameMode.SURVIVAL) {
			UpdatePropState ();
		} else {
			gameObject.SetActive(false);
		}
	}

	public void UpdatePropState(){
		if (GameData.DoubleLength > 0) {
			MaterialManager.SetNormalMat (doubleLengthImg);
		} else {
			MaterialManager.SetGrayMat (doubleLengthImg);
		}
		if (GameData.DoubleExperience > 0) {
			MaterialManager.SetNormalMat (doubleExpImg);
		} else {
			MaterialManager.SetGrayMat (doubleExpImg);
		}
		if (GameData.UnBeatableChance > 0) {
			MaterialManager.SetNormalMat (unbeatableChanceImg);
		} else {
			MaterialManager.SetGrayMat (unbeatableChanceImg);
		}
	}
}
}
