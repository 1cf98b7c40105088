/*
 * Keeps one music player alive across scene loads, picks its clip from the loaded scene's build
 * index, and swaps clips with a short fade out and fade in. Settings give the volume as a
 * percentage of the AudioSource's inspector volume, and every fade returns to that scaled level.
 * Awake must run first on the surviving instance, because it caches the source and the baseline
 * volume and subscribes to events. Later duplicates destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class MusicSource : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy is destroyed in Awake, so only this one
    /// receives the events.
    /// </summary>
    private static MusicSource instance;
    public static MusicSource Instance
    {
        get { return instance; }
    }

    public AudioClip menuMusic;
    public AudioClip trainingMusic;
    public AudioClip matchMusic;

    public bool playOnAwake;
    
    private AudioSource _myAudioSource;
    private AudioClip _clipToSwitch;
    /// <summary>
    /// Inspector volume, read once in Awake; a setting of 100 plays at exactly this level.
    /// </summary>
    private float _defaultVolume;

    /// <summary>
    /// Level that fades return to; updated on every settings or custom volume change.
    /// </summary>
    private float _preFadeVolume;

    private void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            _myAudioSource = GetComponent<AudioSource>();
            _defaultVolume = _myAudioSource.volume;
            DontDestroyOnLoad(gameObject);
            Settings.onMusicUpdate += UpdateMusicVolume;
            SceneManager.sceneLoaded += ChangeMusicOnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDisable()
    {
        Settings.onMusicUpdate -= UpdateMusicVolume;
        SceneManager.sceneLoaded -= ChangeMusicOnSceneLoaded;
    }

    private void Start()
    {
        UpdateMusicVolume(GameManager.Instance.settings.GetMusicVolume(),
            GameManager.Instance.settings.GetMuteMusic());
        if (playOnAwake)
        {
            PlayMusic();
        }
    }

    private void UpdateMusicVolume(int volume, bool isMuted)
    {
        _myAudioSource.mute = isMuted;
        // A baseline of 0.8 with a setting of 50 gives 0.4.
        _myAudioSource.volume = (_defaultVolume * volume) / 100;
        _preFadeVolume = _myAudioSource.volume;
    }

    public void PlayMusic()
    {
        _myAudioSource.Play();
        _myAudioSource.loop = true;
    }

    public void FadeOutSource(float time)
    {
        StartCoroutine(FadeTo(_preFadeVolume, 0, time));
    }

    public void FadeInSource(float time)
    {
        StartCoroutine(FadeTo(0, _preFadeVolume, time));
    }

    private System.Collections.IEnumerator FadeTo(float from, float to, float time)
    {
        float lerp = 0;
        do
        {
            // Each frame adds its share of time: a 0.25 s fade at 60 fps takes about 15 frames.
            // The do-while runs at least once, and the final assignment snaps to the exact target.
            lerp += Time.deltaTime / time;
            _myAudioSource.volume = Mathf.Lerp(from, to, lerp);
            yield return null;
        } while (lerp < 1);

        _myAudioSource.volume = to;
    }

    public void PlayDefaultMusic()
    {
        ChangeMusicOnSceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
    }

    internal void SetCustomVolume(float v)
    {
        // v is a fraction rather than a percentage: 0.5 with a baseline of 0.8 gives 0.4.
        _myAudioSource.volume = _defaultVolume * v;
        _preFadeVolume = _myAudioSource.volume;
    }


    private void ChangeMusicOnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Indices 0 to 3 use the menu clip, 4 the training clip and anything higher the match
        // clip.
        if (scene.buildIndex <= 3)
        {
            _clipToSwitch = menuMusic;
        }
        else if (scene.buildIndex == 4)
        {
            _clipToSwitch = trainingMusic;
        }
        else
        {
            _clipToSwitch = matchMusic;
        }

        // Skipped when the clip already matches, so music carries on uninterrupted between scenes
        // that share it.
        if (_myAudioSource.clip != _clipToSwitch)
        {
            StartCoroutine(ChangeSceneFadeMusic());
        }
    }

    private System.Collections.IEnumerator ChangeSceneFadeMusic()
    {
        yield return FadeTo(_preFadeVolume, 0, .25f);
        _myAudioSource.clip = _clipToSwitch;
        // Assigning a clip stops playback, so Play comes before the fade back in.
        _myAudioSource.Play();
        yield return FadeTo(0, _preFadeVolume, .25f);
    }

    public void PlaySpecificBG(AudioClip newBg)
    {
        // There is no same-clip check here, so passing the playing clip restarts it with a fade.
        _clipToSwitch = newBg;
        StartCoroutine(ChangeBGMusic());
    }

    private System.Collections.IEnumerator ChangeBGMusic()
    {
        yield return FadeTo(_preFadeVolume, 0, .25f);
        _myAudioSource.clip = _clipToSwitch;
        _myAudioSource.Play();
        yield return FadeTo(0, _preFadeVolume, .25f);
    }

    internal void FadeToVolume(float v)
    {
        // Leaves _preFadeVolume unchanged, so later fades return to the settings level, not to v.
        StartCoroutine(FadeTo(_myAudioSource.volume, v, .1f));
    }
}
