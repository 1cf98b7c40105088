/*
 * Holds the four control points of one cubic curve and passes evaluation on to Bezier. Default
 * construction and Reset both put the points at x = 1, 2, 3 and 4 on the x-axis, which gives a
 * straight line.
 */
using UnityEngine;

public class BezierCurve
{
    public Vector3[] points;

    public BezierCurve()
    {
        points = new Vector3[] {new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0) };
    }

    public BezierCurve(BezierCurve other)
    {
        // Vector3 is a struct, so the copy owns its values. Any array in other with at least four
        // points is accepted.
        points = new Vector3[] { other.points[0], other.points[1], other.points[2], other.points[3] };
    }

    public void Reset()
    {
        points = new Vector3[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0) };
    }

    public Vector3 GetPoint(float t)
    {
        return Bezier.GetPoint(points[0], points[1], points[2], points[3], t);
    }

    public Vector3 GetVelocity(float t)
    {
        return Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t);
    }

    public Vector3 GetDirection(float t)
    {
        // Where the derivative is zero, normalizing yields the zero vector.
        return GetVelocity(t).normalized;
    }


}
