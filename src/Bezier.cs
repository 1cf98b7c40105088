/*
 * Evaluates quadratic and cubic Bezier curves and their first derivatives, using the Bernstein
 * weights of t and 1 − t. Both GetPoint overloads and the cubic derivative clamp t to [0, 1]. The
 * quadratic derivative uses t exactly as given.
 */
using UnityEngine;

public static class Bezier
{
    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float aux = 1f - t;
        // The weights sum to 1; at t = 0.5 they are 0.25, 0.5 and 0.25.
        return aux * aux * p0 + 2f * aux * t * p1 + t * t * p2;
    }
    public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
    }

    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float aux = 1f - t;
        // At t = 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125.
        return aux * aux * aux * p0 + 3f * aux * aux * t * p1 + 3f * aux * t * t * p2 + t * t * t * p3;
    }
    public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float aux = 1f - t;
        // At t = 0 this reduces to 3(p1 − p0), the tangent along the first control leg.
        return 3f * aux * aux * (p1 - p0) + 6f * aux * t * (p2 - p1) + 3f * t * t * (p3 - p2);
    }
}
