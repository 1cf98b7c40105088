/*
 * While this object exists, the goalkeeper found by the name GameplayGoalkeeper uses this object's
 * animator. On destroy, RestoreAnimation is called if that keeper still exists.
 */
using UnityEngine;

public class OverrideGKAnimation : MonoBehaviour
{
    public Animator myAnim;

    private void Start()
    {
        GameObject.Find("GameplayGoalkeeper").GetComponent<GKAnimationManager>().OverrideAnimator(myAnim);
    }

    void OnDestroy()
    {
        GameObject gk = GameObject.Find("GameplayGoalkeeper");
        if (gk != null)
            gk.GetComponent<GKAnimationManager>().RestoreAnimation();
    }
}
