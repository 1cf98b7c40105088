/*
 * Animates one reward card from an opened bag: it fills the card from a `LootBolsa`, plays a click
 * animation, optional particles and sounds, then moves itself into a target layout slot and scales
 * in, and can later shrink and destroy itself. `SetNextParent` must be called before `OnClick` or
 * `Disappear`, since both coroutines reparent relative to `_nextParent`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CartaItemTienda : MonoBehaviour
{
    public TextMeshProUGUI quantity;
    public Image image;
    public TextMeshProUGUI bonusParadas;
    public TextMeshProUGUI bonusOro;
    public GameObject newLabel;
    private Animator anim;
    private RectTransform _myTransform;
    private Transform _nextParent;
    private bool _vfxActivated;
    private int _index;
    private ParticleSystem _particles;
    private TextMeshProUGUI _cantidadText;
    private int _cantidad;
    private SFX _sfx;
    private int _clipIndex;
    private int _clipVfx;
    public AnimationCurve layoutAppearScaleCurve;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        _myTransform = GetComponent<RectTransform>();
        // -1 means no particle sound; only `SetSFXForParticles` sets a real clip.
        _clipVfx = -1;
    }

    public void UpdateItem(LootBolsa item)
    {
        _vfxActivated = false;
        image.sprite = item.GetIcon();
        _cantidad = item.GetCantidad();
        // Item type values 7 to 10 get the bonus texts and new label; every other type gets only a
        // quantity such as "+1,500" (group separators follow the current culture).
        if ((int)item.GetTipoItem() > 6 && (int)item.GetTipoItem() < 11)
        {
            bonusParadas.text = item.GetBonusParada().ToString();
            bonusOro.text = item.GetBonusOro().ToString();
            if (!item.IsRepeated())
            {
                newLabel.SetActive(true);
            }
            else
            {
                newLabel.SetActive(false);
                _cantidad = item.GetCantidad();
            }
        }
        else
        {
            quantity.text = "+" + string.Format("{0:n0}",item.GetCantidad());
        }
    }

    public void SetVFX(ParticleSystem ps, TextMeshProUGUI text)
    {
        _particles = ps;
        _cantidadText = text;
        _vfxActivated = true;
    }

    public void SetSFX(SFX sfx, int clipToPlay)
    {
        _sfx = sfx;
        _clipIndex = clipToPlay;
    }

    /// <summary>
    /// Also replaces the SFX source set by `SetSFX`, so both clips play through the last one given.
    /// </summary>
    public void SetSFXForParticles(SFX sfx, int clipToPlay)
    {
        _clipVfx = clipToPlay;
        _sfx = sfx;
    }

    public void PlaySFX()
    {
        _sfx.PlaySFX(_clipIndex);
    }

    private void OnDisable()
    {
        // The card destroys itself whenever it is disabled, for example when its panel is closed,
        // so it cannot be reused.
        Destroy(gameObject);
    }

    public void OnClick()
    {
        if (_vfxActivated)
        {
            // The quantity text is hidden on click and is shown again only when the animator
            // reaches the "Fuera" state.
            _cantidadText.gameObject.SetActive(false);
            _cantidadText.text = "+ " + _cantidad.ToString() + "!";
        }
        anim.SetTrigger("Clicked");
        StartCoroutine(GoToTarget());
    }

    public void SetNextParent(Transform t, int index)
    {
        _nextParent = t;
        _index = index;
    }

    IEnumerator GoToTarget()
    {
        // Polls every frame until the animator's base layer is in the "Fuera" state.
        yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Fuera"));
        if (_vfxActivated)
        {
            if (_clipVfx != -1)
                _sfx.PlaySFX(_clipVfx);
            _cantidadText.text = "+" + _cantidad.ToString() + "!";
            _cantidadText.gameObject.SetActive(true);
            _particles.Play();
        }
        yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).normalizedTime>0.5f);
        // The animator is turned off before the manual scale loop, so it can no longer override
        // `localScale`.
        anim.enabled = false;
        _myTransform.SetParent(_nextParent);
        int index = _index;
        // Placeholders in the target are expected at even child indices: for `_index` 3 child 6 is
        // hidden and the card takes sibling index 3; for 0 both are 0.
        if (index != 0)
            index *= 2;
        _nextParent.GetChild(index).gameObject.SetActive(false);
        if (index != 0)
            _myTransform.SetSiblingIndex(index / 2);
        else
            _myTransform.SetSiblingIndex(index);
        CanvasGroup c = GetComponent<CanvasGroup>();
        float lerp = 0;
        do
        {
            _myTransform.localScale = Vector3.one * layoutAppearScaleCurve.Evaluate(lerp);
            // Unscaled time at 5 per second takes about 0.2 seconds to reach 1, so the pop-in also
            // runs while the game is paused.
            lerp += Time.unscaledDeltaTime * 5;
            c.alpha = lerp;
            yield return null;
        }
        while (lerp < 1);
        // After the loop the scale and alpha are snapped to their end values, because the last
        // step can overshoot 1.
        _myTransform.localScale = Vector3.one*layoutAppearScaleCurve.Evaluate(1);
        c.alpha = 1;
    }

    public void Disappear(float delay)
    {        
        StartCoroutine(DisappearCR(delay));
    }

    IEnumerator DisappearCR(float delay)
    {
        float lerp = 0;
        CanvasGroup c = GetComponent<CanvasGroup>();
        // Moves the card out of the layout slot into the slot's parent before it shrinks.
        _myTransform.SetParent(_nextParent.parent);
        // Realtime wait, so the delay also elapses with `timeScale` at zero.
        yield return new WaitForSecondsRealtime(delay);
        Vector3 orScale = _myTransform.localScale;
        do
        {
            _myTransform.localScale =orScale*(1-lerp);
            c.alpha = 1 - lerp;
            lerp += Time.unscaledDeltaTime * 5;
            yield return null;
        }
        while (lerp < 1);
        c.alpha = 0;
        // The object is destroyed 1.5 seconds after it has faded out.
        Destroy(gameObject, 1.5f);
    }


}
