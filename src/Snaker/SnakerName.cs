/*
 * Keeps a name label on a target. Each frame it matches its parent's active state and moves to the
 * target's position plus offset, drawing at sorting order 152.
 */
using UnityEngine;

namespace Snaker
{
    public class SnakerName : GameObjectCacher
    {
        public MeshRenderer mr;
        public Transform target;
        public Vector2 offset = new Vector2(0, 1);

        void OnEnable()
        {
            mr.sortingOrder = 152;
        }

        void Update()
        {
            gameObject.SetActive(transform.parent.gameObject.activeSelf);
            transform.position = target.position + new Vector3(offset.x, offset.y, 0);
        }
    }
}
