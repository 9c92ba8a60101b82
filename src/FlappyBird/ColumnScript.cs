/*
 * Adds a point through GameControlScript.current whenever any 2D collider enters this column's
 * trigger.
 */
using UnityEngine;

namespace FlappyBird
{
    public class ColumnScript : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            GameControlScript.current.BirdScored();
        }
    }
}
