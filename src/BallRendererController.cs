using UnityEngine;

/// <summary>
/// Sits on the ball "Pelota": shows or hides it and its trails, and the looks of the Quesito
/// (timing-coloured trail, for one shot) and Escarcha (frost) power-ups.
/// </summary>
public class BallRendererController : MonoBehaviour
{
    public Renderer ballRenderer;
    public TrailRenderer trail;
    public TrailRenderer feedbackTrail;
    public GameObject escarcha;

    void OnEnable()
    {
        ShootManager.eventShootEnd += HideTrailFeedback;
    }

    void OnDisable()
    {
        ShootManager.eventShootEnd -= HideTrailFeedback;
    }

    public void ShowBall() { ballRenderer.enabled = true; }
    public void HideBall() { ballRenderer.enabled = false; }
    public void ShowTrail() { trail.enabled = true; }
    public void HideTrail() { trail.enabled = false; }
    public void ActivateTrailFeedback() { feedbackTrail.enabled = true; }
    public void ActivateEscarcha() { escarcha.SetActive(true); }
    public void DeactivateEscarcha() { escarcha.SetActive(false); }

    // Nothing turns the Quesito trail off, so it ends with the shot.
    void HideTrailFeedback() { feedbackTrail.enabled = false; }
}
