using UnityEngine;

namespace DownHill
{
    /// <summary>
    /// Caches gameObject and transform after the first read; subclasses must go through these
    /// properties to get the cache.
    /// </summary>
    public abstract class GameObjectCacher : MonoBehaviour
    {

        private GameObject myObject;
        /// <summary>
        /// Declared without new, so it hides the base member and the compiler gives a warning.
        /// </summary>
        public GameObject gameObject
        {
            get
            {
                if (myObject == null)
                    myObject = base.gameObject;
                return myObject;
            }

        }

        private Transform myTransform;
        public new Transform transform
        {
            get
            {
                if (myTransform == null)
                    myTransform = base.transform;
                return myTransform;
            }
        }

    }
}
