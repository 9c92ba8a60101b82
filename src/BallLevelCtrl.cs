using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the ball puzzle's levels (one child object each) and remembers where every piece stood
/// before each move, so a move can be taken back and a level restarted.
/// </summary>
public class BallLevelCtrl : MonoBehaviour
{
    public GameObject[] levels;

    private class PieceState
    {
        public StillObject piece;
        public Vector3 position;
        public bool active;
    }

    private GameObject currentLevel;
    private Dictionary<GameObject, List<PieceState>> startStates = new Dictionary<GameObject, List<PieceState>>();
    private List<List<PieceState>> moveStates = new List<List<PieceState>>();
    private HashSet<MovingObject> stoppedPieces = new HashSet<MovingObject>();

    /// <summary>
    /// Shows the level (1-based) as it was laid out, and hides the others.
    /// </summary>
    public void ShowLevel(int level)
    {
        foreach (GameObject item in levels)
            item.SetActive(false);
        currentLevel = levels[level - 1];
        currentLevel.SetActive(true);
        if (startStates.ContainsKey(currentLevel))
            Restore(startStates[currentLevel]);
        else
            startStates[currentLevel] = Record();
        moveStates.Clear();
    }

    public void HideLevel()
    {
        if (currentLevel != null)
            currentLevel.SetActive(false);
    }

    /// <summary>
    /// Records the pieces as they stand before move index (0 for the first move).
    /// </summary>
    public void RecordMove(int index)
    {
        if (moveStates.Count > index)
            moveStates.RemoveRange(index, moveStates.Count - index);
        moveStates.Add(Record());
        stoppedPieces.Clear();
    }

    /// <summary>
    /// Puts the pieces back as they were before move index; false when that move is not recorded
    /// or a piece is still moving.
    /// </summary>
    public bool RevertToLastMove(int index)
    {
        if (index < 0 || index >= moveStates.Count || AnyPieceMoving())
            return false;
        Restore(moveStates[index]);
        moveStates.RemoveRange(index, moveStates.Count - index);
        return true;
    }

    public bool AnyPieceMoving()
    {
        foreach (MovingObject piece in currentLevel.GetComponentsInChildren<MovingObject>())
        {
            if (piece.isMoving)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether every piece has come to rest at least once since the last recorded move. On a
    /// tilted board a piece at rest soon rolls again, so the pieces are seldom all at rest at once.
    /// </summary>
    public bool AllPiecesStoppedOnce()
    {
        bool allStopped = true;
        foreach (MovingObject piece in currentLevel.GetComponentsInChildren<MovingObject>())
        {
            if (!piece.isMoving)
                stoppedPieces.Add(piece);
            else if (!stoppedPieces.Contains(piece))
                allStopped = false;
        }
        return allStopped;
    }

    public GameObject FindPiece(string pieceName)
    {
        Transform piece = currentLevel.transform.Find(pieceName);
        return piece != null ? piece.gameObject : null;
    }

    private List<PieceState> Record()
    {
        List<PieceState> states = new List<PieceState>();
        foreach (StillObject piece in currentLevel.GetComponentsInChildren<StillObject>(true))
            states.Add(new PieceState { piece = piece, position = piece.transform.position, active = piece.gameObject.activeSelf });
        return states;
    }

    private void Restore(List<PieceState> states)
    {
        foreach (PieceState state in states)
        {
            state.piece.gameObject.SetActive(state.active);
            state.piece.transform.position = state.position;
            MovingObject moving = state.piece as MovingObject;
            if (moving != null)
            {
                moving.isMoving = false;
                moving.posBeforeMove = state.position;
                moving.rigidbody.velocity = Vector3.zero;
                moving.rigidbody.isKinematic = false;
            }
        }
    }
}
