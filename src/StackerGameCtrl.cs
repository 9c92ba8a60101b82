using System.Collections;
using System.Collections.Generic;
using PublicDefinitions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stacker: a level (from StackerData) lays its fixed pieces, then hands the player each piece in
/// turn at the spawn point. The held piece moves left and right and drops on Submit. All pieces
/// dropped and still inside the boundary after the settling time passes the level; a piece
/// leaving the boundary fails it.
/// </summary>
public class StackerGameCtrl : Singleton<StackerGameCtrl>
{
    public GameStateClass gameState = new GameStateClass();
    public Stacker holdingStacker;
    public readonly Boundary cAlivingBoundary = new Boundary(-8, 8, -6, 12);
    public StackerData stackerData;
    public Stacker[] stackerPrefabs;
    public Transform stackerParent;
    public Text levelNameTxt;
    public float moveStep = 0.25f;
    public float nextStackerDelay = 1f;
    public float settleTime = 3f;

    private int currentLevel;
    private string[] stackerList;
    private string[] stackerSize;
    private string[] stackerEuler;
    private Vector2 spawnPos;
    private int nextStacker;

    void Start()
    {
        stackerData.Init();
        StartLevel();
    }

    private void StartLevel()
    {
        StopAllCoroutines();
        CancelInvoke();
        // The old pieces go out at once: destroyed only at the end of the frame, one left outside
        // the boundary would fail the new level.
        foreach (Transform old in stackerParent)
        {
            old.gameObject.SetActive(false);
            Destroy(old.gameObject);
        }
        currentLevel = PlayerPrefsManager.StackerPrefs.LoadCurrentLevel();
        levelNameTxt.text = stackerData.GetLevelNameByIndex(currentLevel);
        spawnPos = stackerData.GetLevelSpawnPosByIndex(currentLevel);
        string[] fixedList = stackerData.GetLevelFixedStackerByIndex(currentLevel).Split(';');
        string[] fixedSize = stackerData.GetLevelFixedStackerSizeByIndex(currentLevel).Split(';');
        string[] fixedEuler = stackerData.GetLevelFixedStackerEulerByIndex(currentLevel).Split(';');
        string[] fixedPos = stackerData.GetLevelFixedStackerPosByIndex(currentLevel).Split(';');
        for (int i = 0; i < fixedList.Length; i++)
        {
            Stacker piece = CreateStacker("Fixed" + (i + 1), fixedList[i], fixedSize[i], fixedEuler[i], true, ZHZUtilities.ConvertStringToVector2(fixedPos[i]));
            piece.rigidbody2D.isKinematic = true;
        }
        stackerList = stackerData.GetLevelStackerByIndex(currentLevel).Split(';');
        stackerSize = stackerData.GetLevelStackerSizeByIndex(currentLevel).Split(';');
        stackerEuler = stackerData.GetLevelStackerEulerByIndex(currentLevel).Split(';');
        nextStacker = 0;
        gameState.CurState = GameStateClass.GameState.cGameStateInGame;
        SendMessage("ShowUIGroup", "Game");
        Singleton<StackerAudioCtrl>.Instance.PlayGameMusic();
        SpawnNextStacker();
    }

    private Stacker CreateStacker(string pieceName, string kind, string size, string euler, bool isFixed, Vector2 pos)
    {
        Stacker prefab = System.Array.Find(stackerPrefabs, obj => obj.name == kind);
        Stacker piece = Instantiate(prefab.gameObject, stackerParent).GetComponent<Stacker>();
        piece.name = pieceName;
        piece.transform.position = pos;
        piece.Init(kind, ZHZUtilities.ConvertStringToVector2(size), float.Parse(euler, System.Globalization.CultureInfo.InvariantCulture), isFixed);
        return piece;
    }

    private void SpawnNextStacker()
    {
        holdingStacker = CreateStacker("Stacker" + (nextStacker + 1), stackerList[nextStacker], stackerSize[nextStacker], stackerEuler[nextStacker], false, spawnPos);
        holdingStacker.rigidbody2D.isKinematic = true;
        nextStacker++;
    }

    void Update()
    {
        if (gameState.CurState != GameStateClass.GameState.cGameStateInGame || holdingStacker == null)
            return;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            holdingStacker.transform.position += Vector3.left * moveStep;
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            holdingStacker.transform.position += Vector3.right * moveStep;
        else if (Input.GetButtonDown("Submit") || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown((KeyCode)10) || Input.GetButtonDown("Fire1"))
            DropStacker();
    }

    /// <summary>
    /// The dropped piece falls; the next comes after a moment, or the settling starts.
    /// </summary>
    private void DropStacker()
    {
        holdingStacker.rigidbody2D.isKinematic = false;
        holdingStacker = null;
        Singleton<StackerAudioCtrl>.Instance.PlayPlaceAudio();
        if (nextStacker < stackerList.Length)
            Invoke("SpawnNextStacker", nextStackerDelay);
        else
            StartCoroutine(SettleStackers());
    }

    private IEnumerator SettleStackers()
    {
        Singleton<StackerAudioCtrl>.Instance.PlayTickAudio(true);
        yield return new WaitForSeconds(settleTime);
        Singleton<StackerAudioCtrl>.Instance.PlayTickAudio(false);
        gameState.CurState = GameStateClass.GameState.Result;
        Singleton<StackerAudioCtrl>.Instance.PlayGameWin();
        if (currentLevel < stackerData.GetLevelCount() && currentLevel + 1 > PlayerPrefsManager.StackerPrefs.LoadCurrentLevel())
            PlayerPrefsManager.StackerPrefs.SaveCurrentLevel(currentLevel + 1);
        SendMessage("ShowUIGroup", "Win");
    }

    /// <summary>
    /// Once per level: a piece has left the boundary.
    /// </summary>
    public void GameFailed()
    {
        if (gameState.CurState != GameStateClass.GameState.cGameStateInGame)
            return;
        gameState.CurState = GameStateClass.GameState.Result;
        StopAllCoroutines();
        CancelInvoke();
        Singleton<StackerAudioCtrl>.Instance.PlayTickAudio(false);
        Singleton<StackerAudioCtrl>.Instance.PlayGameLose();
        SendMessage("ShowUIGroup", "Fail");
    }

    /// <summary>
    /// The result buttons: play the saved level (the next after a pass, the same after a fail).
    /// </summary>
    public void PlayLevel()
    {
        StartLevel();
    }
}
