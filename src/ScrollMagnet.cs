/*
 * Drives a paged horizontal carousel and a vertical shop scroll. currentPosition is the page
 * index, and pages sit ofertaWidth apart. GoToCurrentPosition animates target's x to the selected
 * page in a coroutine, then refreshes the page dots. The index changes one step at a time through
 * GoToNextPosition, or by snapping to the magnet reference nearest to the magnet through
 * UpdatePosition. Vertical moves open the shop and slide scrollContent so that the chosen section
 * reference reaches the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ScrollMagnet : MonoBehaviour
{
    public RectTransform magnet;
    public RectTransform target;
    public RectTransform[] magnetReferences;
    /// <summary>
    /// Indexes magnetReferences and puntos, so puntos needs an entry for every reachable page.
    /// </summary>
    private int currentPosition;
    private float gestureTime;
    public Image[] puntos;
    public Sprite puntoOff, puntoOn;
    public GameObject shop;
    public float ofertaWidth = 290f;
    public float lerpSpeed = 1f;

    [Header("Vertical Scroll References")]
    public RectTransform scrollContent;
    public RectTransform livesReference;
    public RectTransform diamondsReference;
    public RectTransform coinsReference;
    public RectTransform fireballsReference;

    private Coroutine positionRoutine;


    public void GoToNextPosition(bool right)
    {
        if( right )
        {
            // Clamped at both ends: with three references, "right" from page 2 stays on page 2.
            if( currentPosition < magnetReferences.Length -1)
            { currentPosition++; }
        }
        else
        {
            if (currentPosition > 0 )
            { currentPosition--; }
        }

        GoToCurrentPosition();
    }

    void Start()
    {
        currentPosition = 0;
        UpdatePuntos();
        GoToCurrentPosition();
    }

    void UpdatePuntos()
    {
        for (int i = 0; i < puntos.Length; i++)
        {
            puntos[i].sprite = puntoOff;
        }

        puntos[currentPosition].sprite = puntoOn;
    }

    public void GoToCurrentPosition()
    {
        // Stopping the previous glide keeps two coroutines from writing target at once.
        if (positionRoutine != null)
            this.StopCoroutine(positionRoutine);
        Vector3 position = target.localPosition;
        // Page 2 with a width of 290 slides to x = −580.
        position.x = -(ofertaWidth * currentPosition );
        positionRoutine = this.StartCoroutine(GoToPosition(position));
    }

    public void GoToVerticalPosition( int position )
    {
        if (!shop.activeInHierarchy)
            shop.SetActive(true);

        // 1 maps to coins and 2 to diamonds; any value other than 0, 1 or 2 goes to fireballs.
        switch (position)
        {
            case 0: StartCoroutine(GoToVerticalPosition(livesReference.localPosition)); break;
            case 1: StartCoroutine(GoToVerticalPosition(coinsReference.localPosition)); break;
            case 2: StartCoroutine(GoToVerticalPosition(diamondsReference.localPosition)); break;
            default: StartCoroutine(GoToVerticalPosition(fireballsReference.localPosition)); break;
        }
    }

    private IEnumerator GoToVerticalPosition(Vector3 position)
    {
        // Negating the reference's y lifts the content by that amount; x and z stay as they are.
        Vector3 fixedPosition = new Vector3(scrollContent.localPosition.x, -position.y, scrollContent.localPosition.z);

        float lerp = 0f;

        // The start point is captured once, so the motion is a straight lerp. Vector3.Lerp clamps
        // t, so an overshoot on the last frame still ends exactly on the target.
        Vector3 currentPosition = scrollContent.localPosition;
        do
        {
            // The glide lasts about 1/lerpSpeed seconds; at speed 1 and 60 fps that is about 60
            // frames.
            lerp += Time.deltaTime * lerpSpeed;
            scrollContent.localPosition = Vector3.Lerp(currentPosition, fixedPosition, lerp);
            yield return null;
        } while (lerp < 1f);
    }

    private IEnumerator GoToPosition(Vector3 position)
    {
        float lerp = 0f;

        Vector3 currentPosition = target.localPosition;
        do
        {
            lerp += Time.deltaTime * lerpSpeed;
            target.localPosition = Vector3.Lerp(currentPosition, position, lerp);
            yield return null;
        } while (lerp < 1f);

        // The dots change only when a glide finishes; a glide stopped by a newer one leaves the
        // update to its replacement.
        UpdatePuntos();
    }

    public void CheckNearestReference()
    {
        // The comparison uses squared world distance, so a reference more than 1000 units away
        // never beats this start value. An empty array leaves index at 0.
        float min = 1000000f;
        int index = 0;

        for (int i = 0; i < magnetReferences.Length; i++)
        {
            if (( magnetReferences[i].position - magnet.position).sqrMagnitude < min)
            {
                min = (magnetReferences[i].position - magnet.position).sqrMagnitude;
                index = i;
            }
        }

        currentPosition = index;
    }

    public void UpdatePosition()
    {
        CheckNearestReference();
        GoToCurrentPosition();
    }
}
