/*
 * Holds tuning constants for ball motion and small formulas that turn shot time into length,
 * deceleration and gravity.
 */
using UnityEngine;

public static class MyPhysics
{
    public const float worldScale = 1;
    public const float maximumBallVelocity = 45f;
    public const float minimumBallVelocity = 30f;
    public const float simulationStep = 0.01f;
    public const float gravityModifier = 0.75f;

    //returns the real distance of the curve
    public static float CurveDistance(ref Vector3[] points)
    {
        float dist = 0;
        // With fewer than two points the loop never runs and the length is 0.
        for (int i = 0; i < points.Length-1; i++)
        {
            // The sum is the length of the polyline through the points.
            dist += (points[i + 1] - points[i]).magnitude;
        }
        return dist * worldScale;
    }

    //returns desacceleration value
    public static float GetDecelerationRate(float time)
    {
        // Falls off with the fourth power: 0.5 gives 0.9375 and 1 gives 0. Inputs above 1 give a
        // negative result.
        return 1 - (time * time * time * time);
    }

    public static float GetGravityYForce(float time)
    {
        // Linear in time, e.g. 2 gives 1.5.
        return gravityModifier * time;
    }

}
