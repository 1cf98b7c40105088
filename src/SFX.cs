/*
 * Plays sound effects from sfxList on this object's AudioSource and loops clips on a separate
 * audioLoopSource, keeping the volume in step with the game's sound settings. Awake records the
 * inspector volume as the base. The settings event and Start then scale that base as a percentage
 * and store the result, which the fade coroutines use as their full level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SFX : MonoBehaviour
{
    private AudioSource _myAudioSource;

    public AudioSource audioLoopSource;
    public AudioClip[] sfxList;

    private float _defaultVolume;
    private float _preFadeVolume;

    private void Awake()
    {
        _myAudioSource = GetComponent<AudioSource>();
        _defaultVolume = _myAudioSource.volume;

    }

    private void Start()
    {
        UpdateSFXSettings(GameManager.Instance.settings.GetSoundVolume(), GameManager.Instance.settings.GetMuteSound());
    }

    private void OnEnable()
    {
        Settings.onSFXUpdate += UpdateSFXSettings;
    }

    private void OnDisable()
    {
        Settings.onSFXUpdate -= UpdateSFXSettings;
    }

    private void UpdateSFXSettings(int volume, bool isMuted)
    {
        _myAudioSource.mute = isMuted;
        // Example: inspector volume 0.8 and setting 50 give 0.8 * 50 / 100 = 0.4.
        _myAudioSource.volume = _defaultVolume * volume / 100;
        _preFadeVolume = _myAudioSource.volume;
    }

    public void PlaySFX(int index)
    {
        // Covers calls made before Awake has cached the source.
        if (_myAudioSource == null)
        {
            _myAudioSource = GetComponent<AudioSource>();
            _defaultVolume = _myAudioSource.volume;
        }
        _myAudioSource.PlayOneShot(sfxList[index]);
    }

    public void PlayOnLoop(int index)
    {
        audioLoopSource.clip = sfxList[index];
        audioLoopSource.volume = _defaultVolume * GameManager.Instance.settings.GetSoundVolume() / 100;
        audioLoopSource.mute = GameManager.Instance.settings.GetMuteSound();
        audioLoopSource.loop = true;

        audioLoopSource.Play();
    }

    public void StopLoop()
    {
        audioLoopSource.Stop();
    }

    public void ModifyPitch(float newPitch, bool isLoopSource = false)
    {
        if (!isLoopSource)
        {
            _myAudioSource.pitch = newPitch;
        }
        else
        {
            audioLoopSource.pitch = newPitch;
        }

    }

    public void ModifyVolume(float newVolume)
    {
        // Here the argument is a 0–1 factor of the base volume, not a percentage, and the stored
        // fade level is left unchanged.
        _myAudioSource.volume = _defaultVolume * newVolume;
    }

    public void Stop()
    {
        _myAudioSource.Stop();
    }

    public void FadeOutSource(float time)
    {
        StartCoroutine(FadeTo(_preFadeVolume, 0, time));
    }

    public void FadeInSource(float time)
    {
        StartCoroutine(FadeTo(0, _preFadeVolume, time));
    }

    IEnumerator FadeTo(float from, float to, float time)
    {
        float lerp = 0;
        while (lerp < 1)
        {
            // The fade covers `time` seconds; Mathf.Lerp clamps, and the last assignment lands
            // exactly on the target.
            lerp += Time.deltaTime / time;
            _myAudioSource.volume = Mathf.Lerp(from, to, lerp);
            yield return null;
        }
        _myAudioSource.volume = to;
    }


}
