/*
 * Swaps the first material's colour between transparentColor and defaultColor on every shot-begin
 * and shot-end event, so the object is see-through during a shot. The ball uses the "_TintColor"
 * property and other objects use "_Color". _faded flips on every event, so begin and end must
 * alternate for the object to be faded at the right time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransparentOnShoot : MonoBehaviour
{
    Material _mat;
    public Color transparentColor;
    public Color defaultColor;
    bool _faded;
    public bool _isBall;

    private void Awake()
    {
        _faded = false;
        // Renderer.materials returns instances, so recolouring the first one leaves other objects
        // that share the asset unchanged.
        _mat = GetComponent<Renderer>().materials[0];
    }

    private void OnEnable()
    {
        ShootManager.eventShootBegin += SwitchAlpha;
        ShootManager.eventShootEnd += SwitchAlpha;
    }

    private void OnDisable()
    {
        ShootManager.eventShootEnd -= SwitchAlpha;
        ShootManager.eventShootBegin -= SwitchAlpha;
    }

    private void SwitchAlpha()
    {
        if (!_faded)
        {
            if (!_isBall)
                _mat.SetColor("_Color", transparentColor);
            else
                _mat.SetColor("_TintColor", transparentColor);
        }
        else
        {
            if (!_isBall)
                _mat.SetColor("_Color", defaultColor);
            else
                _mat.SetColor("_TintColor", defaultColor);
        }

        _faded = !_faded;
    }
}
