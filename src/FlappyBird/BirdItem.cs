/*
 * Refreshes one slot of a bird selection list. It names the object after its 1-based index and
 * picks the matching animator, shows a lock and darkens the sprite when the index is above the
 * saved unlock count, and raises and enlarges the slot when it is the currently selected bird.
 */
using UnityEngine;

namespace FlappyBird
{
    public class BirdItem : MonoBehaviour
    {
        public RuntimeAnimatorController[] birdAnims;
        
        public Animator animator;
        public SpriteRenderer spriteRender;
        public GameObject locker;
        public void UpdateBird(int birdIndex)
        {
            name = birdIndex.ToString();
            // Bird indices start at 1 while birdAnims starts at 0, so bird 1 uses birdAnims[0].
            animator.runtimeAnimatorController = birdAnims[birdIndex - 1];
            if (birdIndex <= PlayerPrefsManager.FlappyBirdPrefs.LoadUnlockBird())
            {
                locker.SetActive(false);
                spriteRender.color = new Color(255, 255, 255, 255) / 255f;
            }
            else
            {
                locker.SetActive(true);
                // Channels are given on a 0 to 255 scale and divided by 255; 62/255 is about 0.24,
                // which dims a locked bird.
                spriteRender.color = new Color(62, 62, 62, 255) / 255f;
            }
            if (birdIndex == Singleton<MenuUIManager>.Instance.currentSelectBird)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -0.73f, transform.localPosition.z);
                transform.localScale = Vector3.one * 0.95f;
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -1.34f, transform.localPosition.z);
                transform.localScale = Vector3.one * 0.7f;
            }
        }
    }
}
