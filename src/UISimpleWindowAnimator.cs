using UnityEngine;

/// <summary>
/// A window that opens on demand (HallController's connection warning).
/// </summary>
public class UISimpleWindowAnimator : MonoBehaviour
{
    public void PlayOpening()
    {
        gameObject.SetActive(true);
    }
}
