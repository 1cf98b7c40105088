/*
 * Every frame copies the inspector slider values into the referenced TextMeshPro material's shader
 * properties, so edits show live on each text drawn with that material.
 */
using UnityEngine;

public class ModifyTextMeshProMat : MonoBehaviour
{
    public Material textMeshMat;

    [Range(0, 1)]
    public float softness;
    [Range(-1, 1)]
    public float dilate;
    [Range(0, 1)]
    public float outlineThickness;
    /// <summary>
    /// Each slider range bounds the value written to its shader property; the underlay defaults
    /// give an offset, slightly shrunk, fully soft shadow.
    /// </summary>
    [Range(-1, 1)]
    public float underlayOffsetX = -.5f;
    [Range(-1, 1)]
    public float underlayOffsetY = -.5f;
    [Range(-1, 1)]
    public float underlayDilate = -.5f;
    [Range(0, 1)]
    public float underlaySoftness = 1;

    void Update()
    {
        textMeshMat.SetFloat("_OutlineSoftness", softness);
        textMeshMat.SetFloat("_FaceDilate", dilate);
        textMeshMat.SetFloat("_OutlineWidth", outlineThickness);
        textMeshMat.SetFloat("_UnderlayOffsetX", underlayOffsetX);
        textMeshMat.SetFloat("_UnderlayOffsetY", underlayOffsetY);
        textMeshMat.SetFloat("_UnderlayDilate", underlayDilate);
        textMeshMat.SetFloat("_UnderlaySoftness", underlaySoftness);
    }
}
