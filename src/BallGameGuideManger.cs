using UnityEngine;

/// <summary>
/// The guide overlay of the first level; its arrow goes once the player has acted.
/// </summary>
public class BallGameGuideManger : MonoBehaviour
{
    public Transform guideArrow;
}
