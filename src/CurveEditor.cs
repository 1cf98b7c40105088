/*
 * Sends moves of two handle transforms into a ShotCurve's inner control points. SetCurve puts the
 * handles on the curve's points and records where they are. Update then compares the handles
 * against those records each frame.
 */
using UnityEngine;

public class CurveEditor : MonoBehaviour
{
    public Transform p1;
    public Transform p2;

    private Vector3 _lastP1;
    private Vector3 _lastP2;

    private ShotCurve curve;

    public void SetCurve(ShotCurve shot)
    {
        curve = shot;
        p1.position = shot.GetPositionP1();
        p2.position = shot.GetPositionP2();
        // Recording after placing the handles keeps the first Update from seeing a change.
        _lastP1 = p1.position;
        _lastP2 = p2.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (curve != null)
        {
            // At most one handle is sent per frame; if both moved, p2 follows on the next frame,
            // because its recorded position is still old.
            if (p1.position != _lastP1)
            {
                _lastP1 = p1.position;
                curve.SetPoint(1, _lastP1);
            }
            else if (p2.position != _lastP2)
            {
                _lastP2 = p2.position;
                curve.SetPoint(2, _lastP2);
            }
        }

    }

}
