// Replacement of the Dest.Math spline library: an interpolating Catmull-Rom cubic spline with arc-length parametrization, on the UnityEngine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dest.Math
{
    public struct PositionTangent
    {
        public Vector3 Position;
    }

    public class CubicSpline3 : MonoBehaviour
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        float[] lengths;
        int samplesPerSegment = 16;
        float total;

        public static CubicSpline3 Create() => new GameObject("CubicSpline3").AddComponent<CubicSpline3>();

        public void AddVertexLast(Vector3 v)
        {
            vertices.Add(v);
            lengths = null;
        }

        public float ParametrizeByArcLength(int pointsPerSegment)
        {
            samplesPerSegment = Mathf.Max(1, pointsPerSegment);
            int segs = Mathf.Max(0, vertices.Count - 1);
            lengths = new float[segs * samplesPerSegment + 1];
            Vector3 prev = Eval(0f);
            for (int j = 1; j < lengths.Length; j++)
            {
                Vector3 p = Eval((float)j / samplesPerSegment);
                lengths[j] = lengths[j - 1] + Vector3.Distance(prev, p);
                prev = p;
            }
            total = lengths[lengths.Length - 1];
            return total;
        }

        public void EvalPositionTangentParametrized(float s, out PositionTangent pt)
        {
            pt = new PositionTangent();
            if (vertices.Count == 0) return;
            if (lengths == null) ParametrizeByArcLength(samplesPerSegment);
            float u = 0f;
            if (lengths.Length > 1 && total > 0f)
            {
                s = Mathf.Clamp(s, 0f, total);
                int lo = 0, hi = lengths.Length - 1;
                while (hi - lo > 1) { int mid = (lo + hi) / 2; if (lengths[mid] <= s) lo = mid; else hi = mid; }
                float span = lengths[hi] - lengths[lo];
                float frac = span > 0f ? (s - lengths[lo]) / span : 0f;
                u = (lo + frac) / samplesPerSegment;
            }
            pt.Position = Eval(u);
        }

        Vector3 Eval(float u)
        {
            int n = vertices.Count;
            if (n == 0) return Vector3.zero;
            if (n == 1) return vertices[0];
            int seg = Mathf.Clamp(Mathf.FloorToInt(u), 0, n - 2);
            float t = Mathf.Clamp01(u - seg);
            Vector3 p0 = vertices[Mathf.Max(seg - 1, 0)], p1 = vertices[seg], p2 = vertices[seg + 1], p3 = vertices[Mathf.Min(seg + 2, n - 1)];
            Vector3 a = p1 * 2f, b = p2 - p0, c = p0 * 2f - p1 * 5f + p2 * 4f - p3, e = -p0 + p1 * 3f - p2 * 3f + p3;
            return (a + b * t + c * (t * t) + e * (t * t * t)) * 0.5f;
        }
    }
}
