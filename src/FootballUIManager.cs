using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This class is responsible for updating the UI elements depending on the number of player and CPU goals
/// Also manages the logic of the buttons of the menu of the game (pause, resume, restart, menu)
/// </summary>
public class FootballUIManager : MonoBehaviour {

	enum Status { PLAY, PAUSE, GAMEOVER }

	internal bool isPaused;
	float savedTimeScale = 0;

	public Text playerGoalsTxt;	//Reference to the UI element that displays the number of player goals (in the play scene header)
	public Text cpuGoalsTxt; 	//Reference to the UI element that displays the number of CPU goals (in the play scene header)
	public Text timeTxt; 		//Reference to the UI element that displays the game time remaining (in the play scene header)

	public Image gameOverStateImg;
	public Image lightImg;
	public Image playerImg;
	public Image cpuImg;
	
	public Sprite winSprite, drawSprite, loseSprite;
	public Sprite drawLightSprite, unDrawLightSprite;
	
	public Text gameOverScore;

	public TweenPos playerTP;
	public TweenPos cpuTP;
	public GameObject playerSuccessLight;
	public TweenScale playerTS;
	public TweenScale cpuTS;
	public TweenRot playerTR;
	public TweenRot cpuTR;

	public EventSystem eventSystem;

	Status currentStatus;

	void Awake() {
		//set the game scale to normal
		isPaused = false;
		// Time.timeScale outlives scene loads, and UnPauseGame before a reload sets it to
		// savedTimeScale, which is still 0 if the game was never paused, so Awake resets it to 1.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;

		// SendMessage only reaches components on this same GameObject, so the ShowUIGroup receiver
		// must live here.
		SendMessage("ShowUIGroup", "Game");

		currentStatus = Status.PLAY;
	}

	#region Callback Functions
	/// <summary>
	/// Update this instance. Used to capture Menu button Keyboard press
	/// </summary>
	void Update() {

		// Keys only pause; resuming is done through the buttons.
		if((Input.GetKeyDown(KeyCode.P) || Input.GetKeyUp(KeyCode.Escape)) && currentStatus == Status.PLAY)
			PauseGame();
	}

	public void Btn_Pause() {
		// Once the match is over, pausing is ignored.
		if(currentStatus == Status.GAMEOVER)
			return;

		switch(currentStatus) {
			case Status.PLAY:
				PauseGame();
			break;
			case Status.PAUSE:
				UnPauseGame();
			break;
			default:
				currentStatus = Status.PLAY;
			break;
		}
	}

	/// <summary>
	/// Toggles between play and pause in the same way as Btn_Pause.
	/// </summary>
	public void Btn_Resume() {
		switch(currentStatus) {
			case Status.PLAY:
				PauseGame();
			break;
			case Status.PAUSE:
				UnPauseGame();
			break;
			default:
				currentStatus = Status.PLAY;
			break;
		}
	}

	public void Btn_Restart() {
		// AudioListener.volume is global and survives the scene load, so it is restored before
		// leaving or the next scene would be silent.
		UnPauseGame();

		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Btn_Menu() {
		UnPauseGame();

		Application.LoadLevel("HeadSoccer_Menu");
	}

	/// <summary>
	/// Pause the game and displays the pause menu
	/// </summary>
	void PauseGame() {
		// Only reached from PLAY. A second call would cache a timeScale of 0, and UnPauseGame
		// would then leave the game frozen.
		print("Game is Paused...");
		isPaused = true;
		//caches the current timescale so it can be restored later
		savedTimeScale = Time.timeScale;
		//set the game scale to zero
		Time.timeScale = 0;
		//set the audio volume to zero
		AudioListener.volume = 0;

		SendMessage("ShowUIGroup", "Pause");

		currentStatus = Status.PAUSE;
	}

	/// <summary>
	/// Unpause the game and hides the pause menu
	/// </summary>
	void UnPauseGame() {
		print("Unpause");
		isPaused = false;
		//restore the timescale to it's previous value
		Time.timeScale = savedTimeScale;
		//restore the audio volume
		AudioListener.volume = 1;

		SendMessage("ShowUIGroup", "Game");

		currentStatus = Status.PLAY;
		// Clears the selected button so a later keyboard or gamepad submit does not fire it again.
		eventSystem.SetSelectedGameObject(null);
	}
	#endregion

	#region UI Methods
	public void UpdateGoals(int playerGoals, int cpuGoals) {
		playerGoalsTxt.text = playerGoals.ToString();
		cpuGoalsTxt.text = cpuGoals.ToString();
	}

	public void UpdateTime(int remainingTime) {
		timeTxt.text = remainingTime.ToString();
	}

	/// <summary>
	/// state 1 is a win, 0 is a draw, and any other value is a loss. With role 3 the path is
	/// "Players/Player-Head-03-c". The CPU avatar is offset by one to match the file numbering,
	/// while the player role is used as is.
	/// </summary>
	public void GameOver(int state) {
		if(state == 1) {
			gameOverStateImg.sprite = winSprite;
			lightImg.sprite = unDrawLightSprite;
			playerImg.sprite = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-c", PlayerPrefsManager.FootballPrefs.LoadCurrentRole()));
			cpuImg.sprite = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-f", CpuController.selectedCpuAvatar + 1));

			// The winner's head is drawn larger (0.9 against 0.65); in a draw both heads use 0.8.
			playerImg.transform.parent.localScale = Vector3.one * 0.9f;
			cpuImg.transform.parent.localScale = Vector3.one * 0.65f;

			// Only x is replaced, so the tween keeps its authored y and z.
			playerTP.to = new Vector3(-560, playerTP.to.y, playerTP.to.z);
			cpuTP.to = new Vector3(560, cpuTP.to.y, cpuTP.to.z);

			lightImg.transform.localScale = Vector3.one;

			// The winner gets the scale tween and the loser gets the rotation tween.
			playerSuccessLight.SetActive(true);
			playerTS.enabled = true;
			cpuTR.enabled = true;
		}
		else if(state == 0) {
			gameOverStateImg.sprite = drawSprite;
			lightImg.sprite = drawLightSprite;
			// Blinking only happens on a draw, and these loops run until this object is disabled
			// or destroyed.
			StartCoroutine(BlinkEyes(playerImg, Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-n", PlayerPrefsManager.FootballPrefs.LoadCurrentRole())), Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-c", PlayerPrefsManager.FootballPrefs.LoadCurrentRole()))));
			StartCoroutine(BlinkEyes(cpuImg, Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-n", CpuController.selectedCpuAvatar + 1)), Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-c", CpuController.selectedCpuAvatar + 1))));

			playerImg.transform.parent.localScale = Vector3.one * 0.8f;
			cpuImg.transform.parent.localScale = Vector3.one * 0.8f;

			playerTP.to = new Vector3(-500, playerTP.to.y, playerTP.to.z);
			cpuTP.to = new Vector3(500, cpuTP.to.y, cpuTP.to.z);

			lightImg.transform.localScale = Vector3.one;
		}
		else {
			gameOverStateImg.sprite = loseSprite;
			lightImg.sprite = unDrawLightSprite;
			playerImg.sprite = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-f", PlayerPrefsManager.FootballPrefs.LoadCurrentRole()));
			cpuImg.sprite = Resources.Load<Sprite>(string.Format("Players/Player-Head-0{0}-c", CpuController.selectedCpuAvatar + 1));

			playerImg.transform.parent.localScale = Vector3.one * 0.65f;
			cpuImg.transform.parent.localScale = Vector3.one * 0.9f;

			playerTP.to = new Vector3(-560, playerTP.to.y, playerTP.to.z);
			cpuTP.to = new Vector3(560, cpuTP.to.y, cpuTP.to.z);

			// Mirrors the light horizontally so it falls on the other side.
			lightImg.transform.localScale = new Vector3(-1, 1, 1);

			playerTR.enabled = true;
			cpuTS.enabled = true;
		}

		// The sprites were just swapped, so each image is resized to its new sprite.
		lightImg.SetNativeSize();
		playerImg.SetNativeSize();
		cpuImg.SetNativeSize();
		gameOverStateImg.SetNativeSize();

		// The score shown comes from GameController, not from any parameter.
		gameOverScore.text = string.Format("{0}:{1}", GameController.playerGoals, GameController.cpuGoals);

		SendMessage("ShowUIGroup", "GameOver");

		currentStatus = Status.GAMEOVER;
	}
	#endregion

	IEnumerator BlinkEyes(Image roleSprite, Sprite openEyes, Sprite closeEyes) {
		while(true) {
			roleSprite.sprite = openEyes;
			// Eyes stay open for 2–3 s and closed for 0.1–0.3 s. WaitForSeconds uses scaled time,
			// so blinking stops while timeScale is 0.
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
			roleSprite.sprite = closeEyes;
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
		}
	}
}
