/*
 * Every fifth frame, stretches a two-point LineRenderer between two transforms, point 0 at
 * lineSourcePoint and point 1 at lineHitPoint, so the line lags moving ends by up to four frames.
 */
using UnityEngine;

namespace Snaker
{
    public class BorderLine : MonoBehaviour
    {
        public Transform lineSourcePoint;
        public Transform lineHitPoint;
        LineRenderer lr;
        void Start()
        {
            lr = GetComponent<LineRenderer>();
        }
        void Update()
        {
            if (Time.frameCount % 5 == 0)
            {
                lr.SetPosition(1, new Vector3(lineHitPoint.position.x, lineHitPoint.position.y, lineHitPoint.position.z));
                lr.SetPosition(0, new Vector3(lineSourcePoint.position.x, lineSourcePoint.position.y, lineSourcePoint.position.z));
            }
        }
    }
}
