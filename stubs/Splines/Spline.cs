// Replacement for the spline path component (Spline, SplineNode): a smooth Hermite curve through the node transforms, evaluated by arc length from 0 to 1.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    public enum ControlNodeMode
    {
        UseArray
    }

    // UseTangents: each node's tangent is half the chord between its neighbours (Catmull-Rom).
    public enum TangentMode
    {
        UseTangents
    }

    private const int SamplesPerSegment = 16;

    public ControlNodeMode nodeMode = ControlNodeMode.UseArray;
    public TangentMode tangentMode = TangentMode.UseTangents;
    public Transform[] splineNodesTransform = new Transform[0];

    public SplineNode[] splineNodes
    {
        get
        {
            List<SplineNode> nodes = new List<SplineNode>();
            foreach (Transform t in splineNodesTransform)
            {
                if (t != null)
                {
                    nodes.Add(new SplineNode(t));
                }
            }
            return nodes.ToArray();
        }
    }

    // World length of the curve.
    public float Length
    {
        get
        {
            float[] table;
            Vector3[] points = Points();
            return BuildTable(points, out table);
        }
    }

    // Point at fraction t (0..1) of the curve's length; Vector3.zero when the spline has no nodes.
    // Reaching 1 calls the requesting SplineAnimator's CompletePath.
    public Vector3 GetPositionOnSpline(float t, Component requester)
    {
        Vector3[] points = Points();
        if (points.Length == 0)
        {
            return Vector3.zero;
        }
        // The end of the path is reported to the animator that asked.
        if (t >= 1f && requester is SplineAnimator animator)
        {
            animator.CompletePath();
        }
        if (points.Length == 1)
        {
            return points[0];
        }
        float[] table;
        float length = BuildTable(points, out table);
        float target = Math.Clamp(t, 0f, 1f) * length;
        int i = Array.BinarySearch(table, target);
        if (i < 0)
        {
            i = ~i;
        }
        i = Math.Clamp(i, 1, table.Length - 1);
        float span = table[i] - table[i - 1];
        float s = (i - 1 + (span > 0f ? (target - table[i - 1]) / span : 0f)) / SamplesPerSegment;
        int segment = Math.Min((int)s, points.Length - 2);
        return Evaluate(points, segment, s - segment);
    }

    // Vector from point to the nearest point of the curve: a coarse scan, then 'iterations' halvings around the best sample.
    public Vector3 GetShortestConnection(Vector3 point, int iterations)
    {
        Vector3[] points = Points();
        if (points.Length < 2)
        {
            return points.Length == 0 ? Vector3.zero : points[0] - point;
        }
        int segments = points.Length - 1;
        int samples = segments * SamplesPerSegment;
        float best = 0f, bestDist = float.MaxValue;
        for (int k = 0; k <= samples; k++)
        {
            float d = (At(points, (float)k / samples) - point).sqrMagnitude;
            if (d < bestDist)
            {
                bestDist = d;
                best = (float)k / samples;
            }
        }
        float step = 1f / samples;
        for (int n = 0; n < iterations; n++)
        {
            step /= 2f;
            foreach (float c in new[] { best - step, best + step })
            {
                float u = Math.Clamp(c, 0f, 1f);
                float d = (At(points, u) - point).sqrMagnitude;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = u;
                }
            }
        }
        return At(points, best) - point;
    }

    private Vector3[] Points()
    {
        List<Vector3> points = new List<Vector3>();
        foreach (Transform t in splineNodesTransform)
        {
            if (t != null)
            {
                points.Add(t.position);
            }
        }
        return points.ToArray();
    }

    // Cumulative lengths at each sample (SamplesPerSegment per segment); returns the total.
    private static float BuildTable(Vector3[] points, out float[] table)
    {
        int samples = Math.Max(points.Length - 1, 0) * SamplesPerSegment;
        table = new float[samples + 1];
        if (samples == 0)
        {
            return 0f;
        }
        Vector3 previous = points[0];
        for (int k = 1; k <= samples; k++)
        {
            Vector3 p = Evaluate(points, Math.Min((k - 1) / SamplesPerSegment, points.Length - 2), (float)((k - 1) % SamplesPerSegment + 1) / SamplesPerSegment);
            table[k] = table[k - 1] + (p - previous).magnitude;
            previous = p;
        }
        return table[samples];
    }

    // Point at a uniform parameter u (0..1 over all segments).
    private static Vector3 At(Vector3[] points, float u)
    {
        float s = u * (points.Length - 1);
        int segment = Math.Min((int)s, points.Length - 2);
        return Evaluate(points, segment, s - segment);
    }

    private static Vector3 Evaluate(Vector3[] points, int segment, float u)
    {
        Vector3 p0 = points[segment], p1 = points[segment + 1];
        Vector3 m0 = Tangent(points, segment), m1 = Tangent(points, segment + 1);
        float u2 = u * u, u3 = u2 * u;
        return (2f * u3 - 3f * u2 + 1f) * p0 + (u3 - 2f * u2 + u) * m0 + (-2f * u3 + 3f * u2) * p1 + (u3 - u2) * m1;
    }

    private static Vector3 Tangent(Vector3[] points, int i)
    {
        int last = points.Length - 1;
        if (i == 0)
        {
            return points[1] - points[0];
        }
        if (i == last)
        {
            return points[last] - points[last - 1];
        }
        return (points[i + 1] - points[i - 1]) * 0.5f;
    }
}

public class SplineNode
{
    private readonly Transform m_transform;

    public SplineNode(Transform transform)
    {
        m_transform = transform;
    }

    public Vector3 Position
    {
        get { return m_transform.position; }
    }
}
