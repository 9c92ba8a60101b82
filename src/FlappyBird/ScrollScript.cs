using UnityEngine;

namespace FlappyBird
{
    public class ScrollScript : MonoBehaviour
    {
        /// <summary>
        /// Scenery tagged "Scenery" that enters this trigger is moved ahead by this many units on
        /// x, so the same pieces are reused.
        /// </summary>
        public float amount = 54.6f;

        // Occurs when a collider attached to another object is made to overlap with this object
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Scenery")
            {
                Vector3 pos = other.transform.position;
                pos.x = pos.x + amount;
                other.transform.position = pos;
            }
        }
    }
}
