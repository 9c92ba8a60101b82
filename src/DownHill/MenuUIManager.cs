/*
 * Hides every UI group on wake, plays menu music when enabled, shows named UI groups through
 * messages to its own object, and loads the "Game" level.
 */
using UnityEngine;

namespace DownHill {
	public class MenuUIManager :MonoBehaviour {

		void Awake(){
			SendMessage("HideAllUIGroup");
		}

		void OnEnable () {
			Singleton<AudioManager>.Instance.PlayMenuMusic();
		}

		public void LoadMainMenu () {
			SendMessage("ShowUIGroup","MainMenu");
		}

		public void LoadSelectPlayer () {
			SendMessage("ShowUIGroup","SelectPlayer");
		}

		public void StartGame () {
			Singleton<GameManager>.Instance.LoadLevel("Game");
		}
	}
}
