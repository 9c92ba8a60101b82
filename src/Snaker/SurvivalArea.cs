/*
 * Gives a rectangle read from four marker transforms, recomputed on every access so it follows
 * them, and swaps between the normal sprite on enable and the fire sprite on SetFire.
 */
using UnityEngine;

namespace Snaker
{
    public class SurvivalArea : GameObjectCacher
    {
        public Transform leftTrans, rightTrans, upTrans, downTrans;

        public PublicDefinitions.Boundary boundary
        {
            get
            {
                return new PublicDefinitions.Boundary(leftTrans.position.x, rightTrans.position.x, downTrans.position.y, upTrans.position.y);
            }
        }

        void OnEnable()
        {
            spriteRenderer.sprite = Singleton<GameManager>.Instance.survivalNormalSprite;
        }

        public void SetFire()
        {
            spriteRenderer.sprite = Singleton<GameManager>.Instance.survivalFireSprite;
        }
    }
}
