using UnityEngine;

/// <summary>
/// A quadratic Bezier curve from p0 through the pull of p1 to p2.
/// </summary>
public class SGBezier
{
    private Vector3 p0;
    private Vector3 p1;
    private Vector3 p2;

    public SGBezier(Vector3 _p0, Vector3 _p1, Vector3 _p2)
    {
        p0 = _p0;
        p1 = _p1;
        p2 = _p2;
    }

    public Vector3 getPointAtTime(float t)
    {
        float u = 1 - t;
        return u * u * p0 + 2 * u * t * p1 + t * t * p2;
    }
}
