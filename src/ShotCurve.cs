/*
 * Builds a Bezier shot whose points 0 and 3 are the start and end transforms' positions, and draws
 * it on a LineRenderer. Points 1 and 2 start a third and two-thirds of the way along the straight
 * line. They are then shifted along refTransform's right and up axes by amounts mapped from the
 * shot length, in a pattern set by the effect type. After SetPoint edits a point, automatic
 * placement stops for that instance. The init, end and reference transforms must be set before
 * CalculateCurve.
 */
using UnityEngine;

public class ShotCurve
{
    public delegate void CurveChangeEvent();

    /// <summary>
    /// Static, so RenderShot on any instance raises the same event.
    /// </summary>
    public static CurveChangeEvent onCurveChange;
    
    LineRenderer renderer;

    Transform endPoint;
    Transform initPoint;
    Transform bezGoalRef;
    Transform refTransform;
    BezierCurve curve;

    private Vector3[] points;
    Vector3 initPos;
    Vector3 ballToGoalDir;

    /// <summary>
    /// Defaults are 20 render steps, shot lengths 1 to 3 as the mapping range, and the CURVE
    /// effect.
    /// </summary>
    public ShotCurve(BezierCurve theCurve)
    {
        curve = theCurve;
        steps = 20;
        _hasChanged = false;
        minDistance = 1;
        maxDistance = 3;
        effectType = EFFECT_TYPE.CURVE;
    }

    /// <summary>
    /// Copies the curve but shares the start, goal-reference and reference transforms; endPoint and
    /// renderer stay unset, so SetEndPoint and SetRenderer must be called before CalculateCurve or
    /// RenderShot.
    /// </summary>
    public ShotCurve(ShotCurve other)
    {
        this.curve = new BezierCurve(other.curve);
        this.steps = other.steps;
        this.minDistance = other.minDistance;
        this.maxDistance = other.maxDistance;
        initPoint = other.initPoint;
        bezGoalRef = other.bezGoalRef;
        refTransform = other.refTransform;
        effectType = other.GetEffectType();
    }

    public void SetBezier(BezierCurve theCurve)
    {
        // Stores a copy, so later edits to theCurve leave this shot alone.
        this.curve = new BezierCurve(theCurve);
    }

    public void SetEffect(EFFECT_TYPE type)
    {
        this.effectType = type;
    }

    internal EFFECT_TYPE GetEffectType()
    {
        return effectType;
    }

    public Vector3 GetCurvePoint(float t)
    {
        return curve.GetPoint(t);
    }

    internal void SetAttributes(Vector3 attributes)
    {
        // Only read back by the getters and ToString; point placement ignores them.
        currentSide = attributes.x;
        currentHeight = attributes.y;
        currentEffect = attributes.z;
    }

    public Vector3 GetVelocity(float t)
    {
        return curve.GetVelocity(t);
    }

    public void SetReference(Transform t)
    {
        refTransform = t;
    }

    public void SetSteps(int steps)
    {
        this.steps = steps;
    }

    internal void SetRenderer(LineRenderer shotRenderer)
    {
        renderer = shotRenderer;
    }

    public void SetGoal(Transform realGoal, Transform bezRef)
    {
        this.bezGoalRef = bezRef;

        // Uses initPos as it stands at the time of the call, so SetInitPoint must come first.
        this.ballToGoalDir = realGoal.position - initPos;
    }

    internal void SetNewTarget(Transform target)
    {
        // Moves the endPoint transform itself, so anyone sharing it sees the new position.
        endPoint.position = target.position;
        curve.points[3] = endPoint.position;
    }

    public void SetEndPoint(Transform point)
    {
        endPoint = point;

        curve.points[3] = endPoint.position;
    }

    public void SetInitPoint(Transform point)
    {
        initPoint = point;

        initPos = initPoint.position;
        curve.points[0] = initPos;
    }

    public void ResetCurve()
    {
        initPos = initPoint.position;
        curve.points[0] = initPos;
        curve.points[3] = endPoint.position;
    }

    internal void RenderShot()
    {
        // The buffer is sized from steps, and sized again when SetSteps changes them.
        if (points == null || points.Length != steps + 1)
        {
            points = new Vector3[steps + 1];
        }

        renderer.positionCount = points.Length;
        // The ends come straight from the control points and only the interior is sampled, so 20
        // steps give 21 positions.
        points[0] = curve.points[0];

        for (int curveStep = 1; curveStep < steps; curveStep++)
        {
            points[curveStep] = curve.GetPoint((float) curveStep / steps);
        }


        points[steps] = curve.points[3];
        renderer.SetPositions(points);

        _hasChanged = false;
        renderer.enabled = true;
        
        if (onCurveChange != null)
        {
            onCurveChange();
        }
    }

    public float AngleDiffWithGoal()
    {
        // Angle in degrees, from 0 to 180, between the goal direction fixed in SetGoal and the
        // current direction to the goal reference.
        return Vector3.Angle(ballToGoalDir, bezGoalRef.position - initPos);
    }

    public void CalculateCurve(Transform init, Transform target)
    {

        endPoint.position = target.position;
        // Writes into the stored transforms, so passing other transforms moves initPoint and
        // endPoint.
        initPoint.position = init.position;
        curve.points[0] = initPoint.position;
        initPos = initPoint.position;
        curve.points[3] = endPoint.position;

        PositionEffectPoint();

        _hasChanged = true;
    }

    private void PositionEffectPoint()
    {
        // After a manual SetPoint, the inner points are kept as edited.
        if (_modified)
        {
            return;
        }
        
        Vector3 distVec = endPoint.position - initPos;
        Vector3 dir = distVec.normalized;
        float distance = distVec.magnitude;
        // From the origin to (0, 0, 30), P1 lands at z 9.9 and P2 at z 19.8 before offsets.
        Vector3 defaultP1 = initPos + (dir * distance * 0.33f);
        Vector3 defaultP2 = initPos + (dir * distance * 0.66f);

        switch (effectType)
        {
            case EFFECT_TYPE.CURVE:
                // CURVE shifts both inner points by the same right and up offset.
                Vector3 offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance, 0, 5);
                Vector3 offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, 0, 2);
                defaultP1 += offset + offset2;
                defaultP2 += offset + offset2;
                break;
            case EFFECT_TYPE.DRIVEN:
                offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance, 0, 5);
                offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, 0, 4);
                // DRIVEN first moves P1 to the 66 percent mark, so both inner points start
                // together; then it shifts them left and up.
                defaultP1 =  initPos + (dir * distance * 0.66f);
                offset *= -1;
                defaultP1 += offset + offset2;
                defaultP2 += offset + offset2;
                break;
            case EFFECT_TYPE.TOPSPIN:
                offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance, 0, 1);
                // TOPSPIN uses a small leftward range, 0 to 1, and a higher upward range, 1 to 3.
                offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, 1, 3);
                offset *= -1;
                defaultP1 += offset + offset2;
                defaultP2 += offset + offset2;
                break;
            case EFFECT_TYPE.ROBERTOCARLOS:
                offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance, 1, 2);
                offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, 0, 3);
                // P1 at 90 percent lies beyond P2 at 66 percent, so the bend comes late.
                defaultP1 = initPos + (dir * distance * 0.9f);
                offset *= -1;
                defaultP1 += offset + offset2;
                defaultP2 += offset + offset2;
                break;
            case EFFECT_TYPE.TRIVELA:
                offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance, 0, 2.5f);
                offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, 0, 2);
                offset *= -1;
                defaultP1 += offset + offset2;
                defaultP2 += offset + offset2;
                break;
                case EFFECT_TYPE.KNUCKLE:
                    offset = refTransform.right * Utils.MapInterval(distance, minDistance, maxDistance,.4f, 2.4f);
                    offset2 = refTransform.up * Utils.MapInterval(distance, minDistance, maxDistance, .6f, 3f);
                    defaultP1 = initPos + (dir * distance * 0.9f);
                    offset *= -1;
                    defaultP1 += offset + offset2;
                    // P2 takes the opposite sideways offset to P1, so the inner points straddle
                    // the straight line.
                    defaultP2 += -offset + offset2;
                    break;
            default:
            // Any other effect keeps the inner points on the straight line.
            break;
        }

        curve.points[1] = defaultP1;
        curve.points[2] = defaultP2;
    }

    internal void SetEndCurvePoint(Vector3 point)
    {
        curve.points[3] = point;
        endPoint.position = point;
    }

    internal void ModifyCurveByAccuracy(float deviation)
    {
        // Shifts only the curve's end x and leaves endPoint unchanged; ResetCurve or
        // CalculateCurve restores the end from the transform.
        curve.points[3].x += deviation;
    }

    public bool HasChanged()
    {
        return _hasChanged;
    }
    
    public Vector3 GetPoint(int index)
    {
        return curve.points[index];
    }

    public int GetCurveLength()
    {
        return curve.points.Length;
    }

    public int GetRendererLength()
    {
        return renderer.positionCount;
    }

    public Vector3 GetRendererPoint(int index)
    {
        return renderer.GetPosition(index);
    }

    internal float GetCurrentSide()
    {
        return currentSide;
    }

    internal float GetCurrentEffect()
    {
        return currentEffect;
    }

    internal float GetCurrentHeight()
    {
        return currentHeight;
    }

    internal Vector3 GetPositionP1()
    {
        return curve.points[1];
    }

    internal Vector3 GetPositionP2()
    {
        return curve.points[2];
    }

    internal void SetPoint(int index, Vector3 position)
    {
        // Nothing in this class clears _modified, so automatic placement stays off; the following
        // CalculateCurve only refreshes the ends.
        _modified = true;
        curve.points[index] = position;
        CalculateCurve(initPoint, endPoint);
        RenderShot();
    }

    public override string ToString()
    {
                    return "side: " + currentSide + ", height: " + currentHeight + ", effect: " + currentEffect;
    }

    private float maxEffect;
    private float angle;

    private float currentSide;
    private float currentHeight;
    private float currentEffect;

    /// <summary>
    /// Range of shot lengths that each effect maps onto its offset range.
    /// </summary>
    float minDistance;
    float maxDistance;

    /// <summary>
    /// Set by CalculateCurve and cleared by RenderShot, so HasChanged shows whether the drawn line
    /// is out of date.
    /// </summary>
    private bool _hasChanged;
    private bool _modified;

    private int steps;

    private string id;
    private EFFECT_TYPE effectType;
}
