/*
 * Moves its object from its starting position to Destination over about 1/speed seconds, with
 * optional grow, shrink, fade and pulse effects. At the end it destroys the object or plays the
 * object's Animation. OnDestroy clears the static animationPlaying flags and notifies the level
 * selector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MoveObjectTo : MonoBehaviour {

    public GameObject Destination;
    public float speed;
    public bool shrink;
    public bool scaleAndShrink;
    private Animation animationToWait;

    public bool destroy = true;
    public Material tempMaterial;
    public LevelSelectorUI partiaso;
    public bool lvSelectUIController;
    public bool botbarControl;

    private Vector3 maxScaleBolsa = new Vector3(6, 6, 6);
    private Vector3 minScaleBolsa = new Vector3(1, 1, 1);

    public bool scale = true;

    private void Start()
    {
        if (scaleAndShrink)
        {
            if (GameObject.Find("Entrenamiento") != null) animationToWait = GameObject.Find("Entrenamiento").GetComponent<Animation>();
        }
        StartCoroutine(MoveObject());
    }


    private void OnDestroy()
    {
        
        if (partiaso != null)
        {
            partiaso.GuanteDestroyed();
        }
        if (lvSelectUIController)
        {
            LevelSelectUIController.animationPlaying = false;
        }
        if (botbarControl)
        {
            BotBarControl.animationPlaying = false;
        }
    }

    IEnumerator MoveObject()
    {
        // Destination can be set through SetDestination after Start, and the move waits until it
        // is.
        yield return new WaitUntil(() => Destination != null);
        if (scaleAndShrink && animationToWait != null)
        {
            // The move starts only after the "Entrenamiento" animation has begun and then stopped.
            yield return new WaitUntil(() => animationToWait.isPlaying);
            yield return new WaitWhile(() => animationToWait.isPlaying);
        }
        
        float lerp = 0;
        Vector3 startingPosition = transform.position;
        do
        {
            // With speed 2 the move takes about half a second. Vector3.Lerp clamps its t to 1, so
            // the last overshooting step still lands exactly on Destination.
            lerp += Time.deltaTime*speed;
            transform.position = Vector3.Lerp(startingPosition, Destination.transform.position, lerp);
            if (scale)
            {
                // Grows by 0.05 per frame until x reaches 2, so the growth depends on frame rate.
                // This branch needs a RectTransform.
                if (GetComponent<RectTransform>().localScale.x < 2)
                {
                    (GetComponent<RectTransform>()).localScale += new Vector3(0.05f, 0.05f, 0);
                }
            }
            // Scale goes from 1.5 toward 0.5. The final frame can push lerp past 1 and leave the
            // object slightly smaller.
            if (shrink) transform.localScale = new Vector3(1.5f - lerp, 1.5f - lerp, 1.5f - lerp);
            if (tempMaterial != null) tempMaterial.SetFloat("_EffectAmount", 1 - lerp);
            if (scaleAndShrink)
            {
                if (lerp < .5f)
                {
                    // The pulse rises from 1 to 6 over the first half and falls back over the
                    // second. At lerp 0.25 the scale is 3.5.
                    transform.localScale = Vector3.Lerp(minScaleBolsa, maxScaleBolsa, lerp * 2);
                }
                else
                {
                    transform.localScale = Vector3.Lerp(maxScaleBolsa, minScaleBolsa, (lerp-.5f) * 2);
                }
            }
            yield return null;
        }
        while (lerp < 1);

        if (destroy)
        {
            Destroy(gameObject);
        }
        else if (GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().Play();
        }
    }
    
    public void SetDestination(GameObject dest)
    {
        Destination = dest;
    }

    private void OnDisable()
    {
        // Disabling the object ends it too, and OnDestroy then runs its notifications.
        if (destroy) Destroy(gameObject);
    }
}
