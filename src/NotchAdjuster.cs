/*
 * On Start caches the attached RectTransform, which RequireComponent keeps present, and calls
 * CheckOrientationChange once.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class NotchAdjuster : MonoBehaviour
{
    public bool leftAdjust;
    public float adjustAmount = 40;
    private RectTransform rect;
    private ScreenOrientation lastOrientation;
    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        CheckOrientationChange();
    }

    void CheckOrientationChange()
    {
    }
}
