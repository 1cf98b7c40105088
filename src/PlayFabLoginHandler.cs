/*
 * Starts the PlayFab session and, once login succeeds, decides whether cloud save data must be
 * loaded before the login is announced. Start initializes PlayFabManager with titleId.
 * PlayFabLogin picks Facebook login when FacebookManager reports a logged user and the Android
 * device ID otherwise. On success the PlayFab id is stored. For a Facebook user a public player
 * data request for three keys follows, and OnGetPlayerData parses them into
 * GameManager.Instance.cloudData before raising onPlayFabLogin; a device-ID user gets
 * onPlayFabLogin straight away. PlayFabManager errors are forwarded as onPlayFabError.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
public class PlayFabLoginHandler : MonoBehaviour
{
    public string titleId;
    private string playFabId;
    /// <summary>
    /// Raised with the stored PlayFab id only after the whole login path, including any cloud-data
    /// request, has finished.
    /// </summary>
    public static System.Action<string> onPlayFabLogin;
    public static System.Action onPlayFabError;
    /// <summary>
    /// Cleared at every login attempt and set to true only when a player data reply contains the
    /// "Data" key.
    /// </summary>
    private bool _hasCloudData;
    private bool _isLoggedToPlayfab;
    private void OnEnable()
    {
        PlayFabManager.onLoginSuccess += OnLoginSuccess;
        PlayFabManager.onGetPlayerData += OnGetPlayerData;
        PlayFabManager.onPlayFabError += OnLoginError;
    }

    private void OnDisable()
    {
        PlayFabManager.onLoginSuccess -= OnLoginSuccess;
        PlayFabManager.onPlayFabError -= OnLoginError;
        PlayFabManager.onGetPlayerData -= OnGetPlayerData;
    }

    // Use this for initialization
    void Start()
    {
        _isLoggedToPlayfab = false;
        PlayFabManager.Init(titleId);
    }

    public void PlayFabLogin()
    {
        // Reset here so a result from an earlier session isn't reported while the new request is
        // pending.
        _hasCloudData = false;
        if (FacebookManager.Instance.IsUserLogged())
        {
            Debug.Log("Login to playfab with facebook");
            PlayFabManager.LoginWithFacebook(FacebookManager.Instance.GetCurrentAccessToken(), true);
        }
        else
        {
            PlayFabManager.LoginWithAndroidDeviceID();
        }
    }

    private void OnLoginSuccess(LoginResult result)
    {
        _isLoggedToPlayfab = true;
        playFabId = result.PlayFabId;
        // The Facebook check runs again at success time rather than reusing the branch chosen in
        // PlayFabLogin.
        if (FacebookManager.Instance.IsUserLogged())
        {
            GameManager.Instance.SetNewPlayFabAccount(result.NewlyCreated);
            GetDataFromCloud();
        }
        else if (onPlayFabLogin != null)
        {
            onPlayFabLogin(playFabId);
        }
    }

    /// <summary>
    /// These key names must match the ones OnGetPlayerData reads back.
    /// </summary>
    internal void GetDataFromCloud()
    {
      List<string> list = new List<string>();
      list.Add("Data");
      list.Add("Progress");
      list.Add("UnlockedEquip");
      PlayFabManager.GetPublicPlayerData(list, playFabId);
    }

    private void OnFacebookAccountLinked(LinkFacebookAccountResult result)
    {
        if (onPlayFabLogin != null)
        {
            onPlayFabLogin(playFabId);
        }
    }

    private void OnLoginError(PlayFabError error)
    {
        if (onPlayFabError != null)
        {
            onPlayFabError();
        }
    }
    private void OnGetPlayerData(GetUserDataResult result)
    {
        // Only the presence of "Data" chooses the branch; when it is present, "Progress" and
        // "UnlockedEquip" are read as well.
        if (result.Data.ContainsKey("Data"))
        {
            _hasCloudData = true;
            PlayFabPlayerData playerData = JsonUtility.FromJson<PlayFabPlayerData>(result.Data["Data"].Value);
            PlayFabProgressData progressData = JsonUtility.FromJson<PlayFabProgressData>(result.Data["Progress"].Value);
            PlayFabUnlockedData unlockedData = JsonUtility.FromJson<PlayFabUnlockedData>(result.Data["UnlockedEquip"].Value);
            // A fresh PlayerData replaces any earlier cloudData before the three parsed parts are
            // applied.
            GameManager.Instance.cloudData = new PlayerData();
            GameManager.Instance.cloudData.SetData(playerData);
            GameManager.Instance.cloudData.SetProgress(progressData);
            GameManager.Instance.cloudData.SetUnlockedEquipation(unlockedData);
            if (onPlayFabLogin != null)
            {
                onPlayFabLogin(playFabId);
            }
        }
        else
        {
            // Both branches raise onPlayFabLogin, so each player data reply produces exactly one
            // login callback.
            _hasCloudData = false;
            if (onPlayFabLogin != null)
            {
                onPlayFabLogin(playFabId);
            }
        }
    }
    public bool HasCloudData()
    {
        return _hasCloudData;
    }

    /// <summary>
    /// Returns the GameManager field that OnGetPlayerData fills.
    /// </summary>
    public PlayerData GetCloudData()
    {
        return GameManager.Instance.cloudData;
    }

    public bool IsLoggedIn()
    {
        return _isLoggedToPlayfab;
    }
}
