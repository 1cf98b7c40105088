/*
 * Keeps one object alive across scene loads that owns the saved player data and settings, the
 * level list and the state of the level being played. The first instance sets up the save encoder,
 * cancels pending notifications and loads both save files; any later copy destroys itself. Scenes
 * read and write per-level state through the getters and setters: the active power-ups, stars, bag
 * and pass result. On pause it schedules local notifications for energy and the daily reward, and
 * SaveData writes both files and, when a Facebook user is logged in, pushes the player data to
 * PlayFab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using BayatGames.SaveGameFree;
using BayatGames.SaveGameFree.Types;


/// <summary>
/// Singleton class that manages things between scenes and holds all player data that should be saved.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and null before it runs, so Instance must not be read earlier.
    /// </summary>
    private static GameManager _instance;

    public static GameManager Instance
    {
        get { return _instance; }
    }

    
    public IAPManager iap;
    
    public PlayerData player;
    
    /// <summary>
    /// Cleared in Awake and again when LoadFromCloud adopts cloud data.
    /// </summary>
    public PlayerData cloudData;
    
    public Settings settings;
    
    [Header("Levels Data")]
    public List<LevelInfo> levelData;
    /// <summary>
    /// Index into levelData, read by GetLevelInfo and GetCurrentLevelInfo.
    /// </summary>
    public int currentLevel;
    
    
    public TiendaSettings precios;
    
    private bool _userGotBagFromLevel;

    private bool _userPassedLevel;
    
    private bool _firstSession;

    private bool _newPlayFabAccount;

    private bool _conflictPlayFab;

    
    /// <summary>
    /// The Power Ups below are the ones ACTIVE on the CURRENT LEVEL
    /// </summary>
    private bool usePrem, useQuesito, usePorDos, useEscarcha;

    /// <summary>
    /// Starts true, so the worlds screen shows until a caller turns it off.
    /// </summary>
    private bool showWorldsScreen = true;
    
    private bool _arcadeMode;

    private int _equipacionOponente;
    
    private int starsAchieved = 0;

    /// <summary>
    /// Reads through player, which LoadData assigns during Awake.
    /// </summary>
    public bool AdsOff
    {
        get { return player.GetNoAds(); }
    }

    public string GameLanguage
    {
        get { return settings.GetLanguage(); }
    }




    void Awake()
    {
        // Only the first instance initializes; the encoder is configured before LoadData so the
        // load reads files written with the same encoding.
        if (_instance == null)
        {
            Localization.Initialize();
            _conflictPlayFab = false;
            iap = new IAPManager();
            _userGotBagFromLevel = false;
            
            _instance = this;
            
            // Keeps this object, and the data it holds, through scene changes.
            DontDestroyOnLoad(gameObject);
            
            SaveGame.Encode = true;
            
            SaveGame.Encoder  = new BayatGames.SaveGameFree.Encoders.SaveGameSimpleEncoder();
            
            SaveGame.OnSaved += DebugThing;
            SaveGame.OnLoaded += DebugThing;

            cloudData = null;
            // Clears notifications left over from the last session, as a resume does in
            // OnApplicationPause.
            NotificationManager.CancelAll();
            
            LoadData();
        }
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// An index past the end gives a default LevelInfo instead of throwing; with 10 levels, index
    /// 10 returns new LevelInfo(). A negative index still throws from the List indexer.
    /// </summary>
    public LevelInfo GetLevelInfo(int index)
    {
        if (index < levelData.Count) return levelData[index];
        return new LevelInfo();
    }

    #region Getters
    
    public bool GetUserGotBag() { return _userGotBagFromLevel; }
    
    public int GetStarsAchieved() { return starsAchieved; }

    /// <summary>
    /// Goes through GetLevelInfo, so a currentLevel past the list reads the default LevelInfo's
    /// hasBag.
    /// </summary>
    public bool GetPassedLevelHasBag() { return GetLevelInfo(currentLevel).hasBag; }

    public bool IsFirstSession() { return _firstSession; }

    /// <summary>
    /// Indexes the list directly, so unlike GetLevelInfo it throws when currentLevel is out of
    /// range.
    /// </summary>
    internal LevelInfo GetCurrentLevelInfo()
    {
        return levelData[currentLevel];
    }

    //Estos devuelven la info del power up en concreto del nivel ACTUAL. Para setearlo ya existen los otros de abajo
    public bool GetUsePrem() { return usePrem; }

    public bool GetUseQuesito() { return useQuesito; }

    public bool GetUsePorDos() { return usePorDos; }
    
    public bool GetShowWorldsScreen() { return showWorldsScreen; } 
    
    public bool GetUseEscarcha() { return useEscarcha; }

    /// <summary>
    /// Counts the active flags, from 0 to 4; with Escarcha and Quesito on, the result is 2.
    /// </summary>
    public int GetTotalPowerUpsUsed()
    {
        int powerUps = 0;
        if (GetUseEscarcha()) powerUps ++;
        if (GetUsePorDos()) powerUps ++;
        if (GetUsePrem()) powerUps ++;
        if (GetUseQuesito()) powerUps ++;
        return powerUps;
    }

    internal int GetEquipacionOponente()
    {
        return _equipacionOponente;
    }
    
    internal bool GetUserPassedLevel() { return _userPassedLevel; }

    #endregion

    #region Setters

    internal void SetEquipacionOponente(int i)
    {
        _equipacionOponente = i;
    }
    public void SetUsePrem(bool b)
    {
        usePrem = b;
    }
    public void SetUseQuesito(bool b)
    {
        useQuesito = b;
    }
    public void SetUsePorDos(bool b)
    {
        usePorDos = b;
    }
    public void SetUseEscarcha(bool b)
    {
        useEscarcha = b;
    }

    /// <summary>
    /// The chained assignment clears all four active power-ups in one step.
    /// </summary>
    public void DisableAllPowerUps() { usePrem = useQuesito = usePorDos = useEscarcha = false; }

    public void SetArcadeMode(bool v)
    {
        _arcadeMode = v;
    }

    public bool IsArcadeMode()
    {
        return _arcadeMode;
    }

    public void SetShowWorldsScreen(bool b)
    {
        showWorldsScreen = b;
    }
    
    public void SetUserPassedLevel(bool b) { _userPassedLevel = b; }

    internal void SetUserGotBag(bool b) { _userGotBagFromLevel = b; }

    /// <summary>
    /// Negative input is clamped, so SetStarsAchieved(-3) stores 0.
    /// </summary>
    internal void SetStarsAchieved(int n)
    {
        if (n >= 0) starsAchieved = n;
        else starsAchieved = 0;
    }

    /// <summary>
    /// Applies no clamp, unlike SetStarsAchieved, so a count of 0 becomes -1.
    /// </summary>
    internal void DecreaseStarsAchieved()
    {
        starsAchieved--;
    }

    #endregion

    /// <summary>
    /// On resume it checks the connection and cancels pending notifications; on pause it schedules
    /// new ones.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            //Notifications can activate callbacks, so we check if there's internet connection when application comes back.
            StartCoroutine(Utils.CheckInternetConnection(() =>
            {
                
            }, () =>
            {
                Debug.Log("Sin conexion");
            }));
            //Remove pending notifications
            NotificationManager.CancelAll();
        }
        //Set notifications for energy and daily reward
        else
        {
            // The energy notification is scheduled only while energy is recharging, with a delay
            // equal to the time left to full charge.
            if (player.GetEnergy().IsRecharging())
                NotificationManager.SendWithAppIcon(player.GetEnergy().GetTimeToFullCharge(),
                                    Localization.GetString(GameLanguage, "Notification.EnergyTitle"),
                                    Localization.GetString(GameLanguage, "Notification.EnergyDesc"),
                                    Color.yellow,
                                    NotificationIcon.Icon);

            // The next daily reward is due one day after the last date; the delay runs from now,
            // on the network clock that the daily check uses.
            DateTime dailyR = player.GetLastDate().AddDays(1);
            // The first GetOnlineDateTime call of the session asks an NTP server and can wait up
            // to its receive timeout.
            NotificationManager.SendWithAppIcon(dailyR - GlobalDateTime.GetOnlineDateTime(),
                                                Localization.GetString(GameLanguage, "Notification.DailyRewardTitle"),
                                                Localization.GetString(GameLanguage, "Notification.DailyRewardDesc"),
                                                Color.green,
                                                NotificationIcon.Icon);
        }
    }

    /// <summary>
    /// A missing file or a load that returns null both count as a first session with fresh
    /// PlayerData; for the settings file they give fresh Settings.
    /// </summary>
    public void LoadData()
    {
        //Player stuff

        if (SaveGame.Exists("PlayerData"))
        {
            var save = SaveGame.Load<SerializablePlayerData>("PlayerData");

            if (save != null)
            {
                player = save.ToPlayerData();
                // Only a successful load clears the first-session flag.
                _firstSession = false;
            }
            else
            {
                player = new PlayerData();
                _firstSession = true;
            }
        }
        else
        {
            player = new PlayerData();
            _firstSession = true;
        }
        if (SaveGame.Exists("Settings"))
        {
            // As with PlayerData, a load that returns null gives fresh Settings.
            var savedSettings = SaveGame.Load<SerializableSettings>("Settings");
            settings = savedSettings != null ? savedSettings.ToSettings() : new Settings();
        }
        else
        {
            settings = new Settings();
        }
    }

    /// <summary>
    /// Writes both local files first, then the cloud copy, so the local save happens even when no
    /// user is logged in.
    /// </summary>
    public void SaveData()
    {
        var serializablePlayerData = new SerializablePlayerData(player);
        SaveGame.Save("PlayerData", serializablePlayerData);
        
        var s = new SerializableSettings(settings);
        SaveGame.Save("Settings", s);
        if (FacebookManager.Instance.IsUserLogged())
        {
            Dictionary<string, string> publicData = new Dictionary<string, string>();
            {
                // The three keys Data, Progress and UnlockedEquip each carry a JSON string built
                // from the current player.
                publicData.Add("Data", JsonUtility.ToJson(new PlayFabPlayerData(player)));
                publicData.Add("Progress", JsonUtility.ToJson(new PlayFabProgressData(player)));
                publicData.Add("UnlockedEquip", JsonUtility.ToJson(new PlayFabUnlockedData(player.GetUnlockedEquipations())));
            }
            PlayFabManager.UpdatePublicPlayerData(publicData);
        }
    }

    public void DebugThing (object obj, string identifier, bool encode,
        string password,BayatGames.SaveGameFree.Serializers.ISaveGameSerializer serializer, 
        BayatGames.SaveGameFree.Encoders.ISaveGameEncoder encoder,
        System.Text.Encoding encoding, SaveGamePath path)
    {
    }

    
    /// <summary>
    /// Replaces the player with the cloud copy without writing to disk; SaveData is needed to
    /// persist it.
    /// </summary>
    public void LoadFromCloud(PlayerData data)
    {
        player = data;
        _firstSession = false;
        cloudData = null;
    }

    internal void SetNewPlayFabAccount(bool v)
    {
        _newPlayFabAccount = v;
    }

    /// <summary>
    /// Only ever sets the flag to true; Awake is where it is reset to false.
    /// </summary>
    internal void SetConflict()
    {
        _conflictPlayFab = true;
    }

    internal bool IsNewPlayFabAccount()
    {
        return _newPlayFabAccount;
    }

    internal bool IsPlayFabConflict()
    {
        return _conflictPlayFab;
    }
}
