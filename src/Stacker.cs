/*
 * Base for shaped stackers. Init scales, rotates and marks the body as fixed or free. While the
 * game is in play, each free stacker refreshes overlapCenter every frame, and once released it
 * reports failure when it leaves the living boundary.
 */
using UnityEngine;

public class Stacker : GameObjectCacher {

    public const float cOverlapRadius = 0.2f;
    public const float cMassMultiplier = 5f;
    /// <summary>
    /// Scales Init's size into local scale: 40x40 becomes 0.4x0.4.
    /// </summary>
    public const float cSizeMultiplier = 0.01f;
    public const float cRemoveFaceOnAspectRatio = 2f;

    public const float cRemoveFaceOnCircleRadius = 30f;
    
    StackerGameCtrl gameCtrl;

    public SpriteRenderer stackerRenderer;

    public bool isFixedStack;
    

    public Vector2 overlapOffset = Vector2.zero;

    public Vector2 overlapCenter;

    public Sprite[] faces;

    void Awake()
    {
        gameCtrl = Singleton<StackerGameCtrl>.Instance;
    }

	public virtual void Init(string stacker, Vector2 size, float euler, bool isFixed){
        transform.localScale = size * cSizeMultiplier;
        // The angle is applied as -euler degrees about z.
        transform.eulerAngles = -Vector3.forward * euler;
        isFixedStack = isFixed;
    }

    // Update is called once per frame
    void Update ()
    {

        // Fixed stackers skip every check below, so their overlapCenter is never refreshed.
        if (isFixedStack) return;

        if (gameCtrl.gameState.CurState != PublicDefinitions.GameStateClass.GameState.cGameStateInGame)
        {
            return;
        }

        overlapCenter = (Vector2)transform.position + overlapOffset;

        // The held stacker is exempt; a released stacker outside the boundary calls GameFailed on
        // every frame it stays out.
        if (gameCtrl.holdingStacker != this)
        {
            if (!gameCtrl.cAlivingBoundary.Contains(transform.position))
            {
                gameCtrl.GameFailed();
            }
        }
    }
    
}
