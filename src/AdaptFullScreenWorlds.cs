/*
 * Sizes a strip to five blocks, each as wide as the canvas plus the container, and slides it left
 * so the block holding the current world or level shows; the width is read in Awake, the strip is
 * widened in Start, and the first move waits a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdaptFullScreenWorlds : MonoBehaviour
{
    public RectTransform canvasTransform;
    public RectTransform contenedor;
    RectTransform me;
    float bloqueSizeDelta;

    // Measured in Awake, as WorldUIController.Start may move the strip before this Start runs.
    void Awake()
    {
        me = GetComponent<RectTransform>();
        bloqueSizeDelta = canvasTransform.sizeDelta.x + contenedor.sizeDelta.x;
    }

    void Start()
    {
        me.sizeDelta = new Vector2(bloqueSizeDelta * 5, me.sizeDelta.y);
        StartCoroutine(GoToCurrentWorldCR());

    }

    IEnumerator GoToCurrentWorldCR()
    {
        yield return null;
        // Integer division puts four worlds in each block: world 6 gives (6-1)/4 = 1, so the strip
        // moves one block width left.
        me.anchoredPosition = new Vector2((-(((GameManager.Instance.player.GetCurrentWorld() - 1) / 4) * bloqueSizeDelta)), 0);

    }

    public void GoToGameManagerCurrentLevel()
    {
        // Twenty levels per block: level 21 gives 20/20 = 1.
        me.anchoredPosition = new Vector2((-(((GameManager.Instance.currentLevel - 1) / 20) * bloqueSizeDelta)), 0);
    }

    public void GoToCurrentWorld()
    {
        me.anchoredPosition = new Vector2((-(((GameManager.Instance.player.GetCurrentWorld() - 1) / 4) * bloqueSizeDelta)), 0);
    }
}
