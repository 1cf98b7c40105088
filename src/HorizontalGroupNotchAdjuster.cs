/*
 * Caches the required `HorizontalLayoutGroup` at start; `paddingAdjustment` defaults to 10.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class HorizontalGroupNotchAdjuster : MonoBehaviour
{
    private HorizontalLayoutGroup horizontalGroup;
    public int paddingAdjustment = 10;
    private void Start()
    {
        horizontalGroup = GetComponent<HorizontalLayoutGroup>();
    }
}
