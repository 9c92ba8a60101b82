using UnityEngine;

namespace FlappyBird
{
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;                //..the object the camera follows.

        public float xOffset;                   //..distance of camera from the birdObj.

        // Update is called once per frame
        void Update()
        {
            // Only x follows the target, so the bird's vertical motion never moves the view.
            transform.position = new Vector3(target.position.x + xOffset, transform.position.y, transform.position.z);
        }
    }
}
