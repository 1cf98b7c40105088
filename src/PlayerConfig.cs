/*
 * Holds the player's audio, language and log-type preferences, and converts them to and from a
 * serializable mirror for saving. Setters raise static events, shared by every Settings instance,
 * so audio and localization listeners learn of changes. SerializableSettings copies each field out
 * through the getters and rebuilds a Settings through the matching constructor on load.
 */
using System;

public class Settings
{
    private int musicVolume;
    private int soundVolume;
    private bool muteMusic;
    private bool muteSound;
    private string GameLanguage;
    private int logType;

    public static Action onLocalizationUpdate;

    public static Action<int, bool> onSFXUpdate;
    public static Action<int, bool> onMusicUpdate;

    public Settings()
    {
        logType = Login.NoLog;
        musicVolume = 75;
        soundVolume = 75;
        muteMusic = false;
        muteSound = false;
        GameLanguage = UnityEngine.Application.systemLanguage.ToString();
    }

    public Settings(Settings other)
    {
        musicVolume = other.GetMusicVolume();
        soundVolume = other.GetSoundVolume();
        muteMusic = other.GetMuteMusic();
        muteSound = other.GetMuteSound();
        GameLanguage = other.GetLanguage();
        logType = other.GetLogType();
    }

    public Settings(SerializableSettings serializableSettings)
    {
        musicVolume = serializableSettings.musicVolume;
        soundVolume = serializableSettings.soundVolume;
        muteMusic = serializableSettings.muteMusic;
        muteSound = serializableSettings.muteSound;
        // A save without a language falls back to the device's system language, as a new player
        // gets.
        if(serializableSettings.gameLanguage != null)
            GameLanguage = serializableSettings.gameLanguage;
        else
            GameLanguage = UnityEngine.Application.systemLanguage.ToString();
        logType = serializableSettings.logType;
    }

    public override string ToString()
    {
        string s = "Music Volume: " + musicVolume;
             s += "\nSound Volume: " + soundVolume;
             s += "\nMuteMusic: " + muteMusic + ", MuteSound: " + muteSound;
             s += "Log type: " + logType;
        return s;    
    }

    public int GetMusicVolume() { return musicVolume; }
    public int GetSoundVolume() { return soundVolume; }
    public bool GetMuteMusic() { return muteMusic; }
    public bool GetMuteSound() { return muteSound; }

    public string GetLanguage() { return GameLanguage; }

    public int GetLogType() { return logType; }
    /// <summary>
    /// Volume and mute setters fire on every call, even with an unchanged value, and always pass
    /// that channel's current volume and mute together so listeners get the full state.
    /// </summary>
    public void SetMusicVolume(int v) {
        musicVolume = v;
        onMusicUpdate?.Invoke(musicVolume, muteMusic);
    }

    public void SetSoundVolume(int v) {
        soundVolume = v;
        onSFXUpdate?.Invoke(soundVolume, muteSound);
    }

    public void SetMuteMusic(bool b) {
        muteMusic = b;
        onMusicUpdate?.Invoke(musicVolume, muteMusic);
    }

    public void SetMuteSound(bool b) {
        muteSound = b;
        onSFXUpdate?.Invoke(soundVolume, muteSound);
    }

    public void SetLanguage(string lang)
    {
        // Localization listeners are notified only when the language actually changes; setting the
        // same value is silent.
        if (lang != GameLanguage)
        {
            GameLanguage = lang;
            onLocalizationUpdate?.Invoke();
        }
    }

    public void SetLogType(int type)
    {
        // Unlike the other setters, this raises no event.
        logType = type;
    }
}

// version of player settings for system serialize
[Serializable]
public class SerializableSettings
{
    public int musicVolume;
    public int soundVolume;
    public int logType;
    public bool muteMusic, muteSound;
    public string gameLanguage;

    /// <summary>
    /// ToSettings goes back through the Settings(SerializableSettings) constructor, so a round trip
    /// keeps all six values.
    /// </summary>
    public SerializableSettings(Settings settings)
    {
        musicVolume = settings.GetMusicVolume();
        soundVolume = settings.GetSoundVolume();
        muteMusic = settings.GetMuteMusic();
        muteSound = settings.GetMuteSound();
        gameLanguage = settings.GetLanguage();
        logType = settings.GetLogType();
    }

    public Settings ToSettings()
    {
        return new Settings(this);
    }

    public override string ToString()
    {
        return ToSettings().ToString();
    }
}
