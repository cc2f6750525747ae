using UnityEngine;

/// <summary>
/// Points along a quadratic Bezier curve, for movers that step one point per frame.
/// </summary>
public static class Curve
{
    private const float PointsPerSecond = 60f;

    /// <summary>
    /// Samples the curve from p0 through control p1 to p2 into time * 60 points (at least 2), so
    /// one point per frame takes about that many seconds at 60 fps. The last point is p2.
    /// </summary>
    public static Vector3[] GetQuadraticBezierCurve(float time, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        int count = Mathf.Max(2, Mathf.RoundToInt(time * PointsPerSecond));
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            float t = (float)i / (count - 1);
            float u = 1f - t;
            points[i] = u * u * p0 + 2f * u * t * p1 + t * t * p2;
        }
        return points;
    }
}
