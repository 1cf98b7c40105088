/*
 * Wraps the PlayFab client API in one static entry point. Each public method builds a request,
 * stores it in lastRequest and sends it with two callbacks: a private success handler for that
 * call and the shared OnPlayFabError. Each success handler passes the result on to a public Action
 * field, but only if a subscriber is set. Several handlers raise only the payload-free
 * onResponseReceived, and the three link handlers also raise onResultInfo. Init should run before
 * any request, because several requests copy PlayFabSettings.TitleId at the moment they are built.
 */
#region

using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using SharedModels = PlayFab.SharedModels;

#endregion

public static class PlayFabManager
{
    private static Action<LoginResult> loginSuccess;
    private static Action<PlayFabError> loginFail;

    private static Action<LoginResult> loginSuccessLink;
    private static Action<PlayFabError> loginFailLink;

    private static Action<PlayFab.ClientModels.LoginResult> loginSuccessVinculate;
    private static Action<PlayFab.PlayFabError> loginFailVinculate;

    private static Action<LoginResult> loginSuccessUnlink;
    private static Action<PlayFabError> loginFailUnlink;

    private static Action<UpdatePlayerStatisticsResult> playerStatisticsUpdated;
    private static Action<PlayFabError> updatePlayerStatisticsFailed;

    private static Action<GetPlayerStatisticsResult> getPlayerStatisticsSuccess;
    private static Action<PlayFabError> getPlayerStatisticsFailed;

    private static Action<GetPlayerStatisticVersionsResult> getStatisticVersionSuccess;
    private static Action<PlayFabError> getStatisticVersionFail;

    private static Action<GetLeaderboardResult> getLeaderboardSuccess;
    private static Action<PlayFabError> getLeaderboardFail;

    private static Action<GetLeaderboardAroundPlayerResult> getLeaderboardAroundPlayerSuccess;
    private static Action<PlayFabError> getLeaderboardAroundPlayerFail;

    private static Action<UpdateUserTitleDisplayNameResult> updateNameSuccess;
    private static Action<PlayFabError> updateNameFail;

    private static Action<GetTitleDataResult> getTitleDataSuccess;
    private static Action<PlayFabError> getTitleDataFail;

    private static Action<LinkFacebookAccountResult> linkFacebookAccountSuccess;
    private static Action<PlayFabError> linkFacebookAccountFail;

    private static Action<UnlinkFacebookAccountResult> unliknFacebookAccountSuccess;
    private static Action<PlayFabError> unliknFacebookAccountFail;

    private static Action<GetPhotonAuthenticationTokenResult> getPhotonAuthSuccess;
    private static Action<PlayFabError> getPhotonAuthFail;

    private static Action<UpdateUserDataResult> updateUserDataSuccess;
    private static Action<PlayFabError> updateUserDataFail;

    private static Action<GetUserDataResult> getPlayerDataSuccess;
    private static Action<PlayFabError> getPlayerDataFail;

    private static Action<LinkCustomIDResult> linkCustomIdSuccess;
    private static Action<PlayFabError> linkCustomIdFail;

    private static Action<UnlinkAndroidDeviceIDResult> unlinkAndroidDeviceIDSuccess;
    private static Action<PlayFabError> unlinkAndroidDeviceIDFail;

    private static Action<UnlinkIOSDeviceIDResult> unlinkIosDeviceIDSuccess;
    private static Action<PlayFabError> unlinkIosDeviceIDFail;

    private static Action<LinkAndroidDeviceIDResult> linkAndroidDeviceIDSuccess;
    private static Action<PlayFabError> linkAndroidDeviceIDFail;

    private static Action<LinkIOSDeviceIDResult> linkIosDeviceIDSuccess;
    private static Action<PlayFabError> linkIosDeviceIDFail;

    private static Action<GetPlayFabIDsFromFacebookIDsResult> getPlayFabIDFromFacebookIDSuccess;
    private static Action<PlayFabError> getPlayFabIDFromFacebookIDFail;

    private static Action<UnlinkCustomIDResult> unlinkCustomIdSuccess;
    private static Action<PlayFabError> unlinkCustomIdFail;

    /// <summary>
    /// Raised with no result by the unlink, user-data update and link handlers. A subscriber cannot
    /// tell from the call itself which of those requests has finished.
    /// </summary>
    public static Action onResponseReceived;

    public static Action<LoginResult> onLoginSuccess;
    /// <summary>
    /// One error callback serves every request type. A subscriber that must know which call failed
    /// has to inspect lastRequest or keep its own state.
    /// </summary>
    public static Action<PlayFabError> onPlayFabError;

    public static Action<UpdatePlayerStatisticsResult> onPlayerStatisticUpdated;
    public static Action<GetPlayerStatisticVersionsResult> onGetStatisticVersion;
    public static Action<GetPlayerStatisticsResult> onGetPlayerStatistics;

    public static Action<GetLeaderboardResult> onGetLeaderboard;
    public static Action<GetLeaderboardAroundPlayerResult> onGetLeaderboardAroundPlayer;
    public static Action<UpdateUserTitleDisplayNameResult> onNameUpdated;
    public static Action<GetTitleDataResult> onGetTitleData;
    public static Action<LinkFacebookAccountResult> onFacebookAccountLinked;
    public static Action<GetPhotonAuthenticationTokenResult> onPhotonAuth;
    public static Action<CurrentGamesResult> onGetCurrentGames;
    public static Action<GetUserDataResult> onGetPlayerData;
    public static Action<GetPlayFabIDsFromFacebookIDsResult> onGetPlayFabIdFromFacebook;
    /// <summary>
    /// Receives link results typed as the shared PlayFabResultCommon base, so subscribers must cast
    /// to the concrete result type.
    /// </summary>
    public static Action<SharedModels.PlayFabResultCommon> onResultInfo;

    /// <summary>
    /// Each public method overwrites this with its own request, so it holds only the most recent
    /// one. When calls overlap, it may not match the response or error being handled.
    /// </summary>
    public static SharedModels.PlayFabRequestCommon lastRequest;

    /// <summary>
    /// Sets the process-wide TitleId that the login requests below copy into their TitleId fields.
    /// </summary>
    public static void Init(string titleId)
    {
        PlayFabSettings.TitleId = titleId;
    }

    public static void LoginWithCustomIDRequest(string customId)
    {
        // With CreateAccount set to true, an unknown custom ID creates a new account instead of
        // failing. The info parameters ask for the player profile and account info to come back
        // inside the LoginResult.
        var request = new LoginWithCustomIDRequest
        {
            CustomId = customId,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                { GetPlayerProfile = true, GetUserAccountInfo = true }
        };
        lastRequest = request;
        // All four login methods share OnLoginSuccess, so onLoginSuccess receives the result
        // without knowing which method produced it.
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnPlayFabError);
    }

    public static void LoginWithAndroidDeviceID()
    {
        // The device model, unique identifier and OS come from Unity's SystemInfo. The same
        // identifier is used by the device link and unlink methods below, which lets them target
        // the same device record.
        string deviceModel = SystemInfo.deviceModel;
        string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        string operatingSystem = SystemInfo.operatingSystem;

        var request = new LoginWithAndroidDeviceIDRequest
        {
            AndroidDevice = deviceModel,
            AndroidDeviceId = deviceUniqueIdentifier,
            CreateAccount = true,
            OS = operatingSystem,
            TitleId = PlayFabSettings.TitleId,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                { GetPlayerProfile = true, GetUserAccountInfo = true }
        };
        lastRequest = request;
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnPlayFabError);
    }

    public static void LoginWithIOSDeviceID()
    {
        var request = new LoginWithIOSDeviceIDRequest
        {
            CreateAccount = true,
            DeviceId = SystemInfo.deviceUniqueIdentifier,
            DeviceModel = SystemInfo.deviceModel,
            OS = SystemInfo.operatingSystem,
            TitleId = PlayFabSettings.TitleId,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                { GetPlayerProfile = true, GetUserAccountInfo = true }
        };
        lastRequest = request;
        PlayFabClientAPI.LoginWithIOSDeviceID(request, OnLoginSuccess, OnPlayFabError);
    }

    public static void LoginWithFacebook(string accessToken, bool createAccount = false)
    {
        // createAccount defaults to false here, unlike the other logins. An unknown Facebook token
        // therefore ends in OnPlayFabError instead of creating a new account.
        var request = new LoginWithFacebookRequest
        {
            AccessToken = accessToken,
            CreateAccount = createAccount,
            TitleId = PlayFabSettings.TitleId,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                { GetPlayerProfile = true, GetUserAccountInfo = true }
        };
        lastRequest = request;
        PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnPlayFabError);
    }

    public static void UpdatePlayerStatistic(string statisticsName, int value)
    {
        // Always sends a list with exactly one statistic, so updating several statistics takes
        // several calls and several callbacks.
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = statisticsName, Value = value } }
        };
        lastRequest = request;
        PlayFabClientAPI.UpdatePlayerStatistics(request, OnPlayerStatisticUpdated, OnPlayFabError);
    }

    public static void GetPlayerStatistics(params string[] statisticsNames)
    {
        // Copies the params array into a list. Calling with no names gives an empty list, while
        // passing an explicit null array makes the List constructor throw ArgumentNullException
        // before anything is sent.
        var request = new GetPlayerStatisticsRequest { StatisticNames = new List<string>(statisticsNames) };
        lastRequest = request;
        PlayFabClientAPI.GetPlayerStatistics(request, OnGetPlayerStatistics, OnPlayFabError);
    }

    public static void GetStatisticVersion(string statisticName)
    {
        var request = new GetPlayerStatisticVersionsRequest { StatisticName = statisticName };
        PlayFabClientAPI.GetPlayerStatisticVersions(request, OnGetStatisticVersion, OnPlayFabError);
        // Unlike the other methods, this stores lastRequest after the send call rather than before
        // it.
        lastRequest = request;
    }

    public static void GetLeaderboard(string statisticName, int startPosition = 0, int maxCount = 10,
        bool aroundPlayer = false)
    {
        // The flag chooses both the request type and the event that receives the result.
        // GetLeaderboard("score", 20, 10) asks for up to 10 entries starting at position 20 and
        // reports them on onGetLeaderboard. With aroundPlayer set to true, startPosition is
        // ignored and the result goes to onGetLeaderboardAroundPlayer.
        if (!aroundPlayer)
        {
            var request = new GetLeaderboardRequest
                { StatisticName = statisticName, StartPosition = startPosition, MaxResultsCount = maxCount };
            lastRequest = request;
            PlayFabClientAPI.GetLeaderboard(request, OnGetLeaderboard, OnPlayFabError);
        }
        else
        {
            var request = new GetLeaderboardAroundPlayerRequest
                { StatisticName = statisticName, MaxResultsCount = maxCount };
            lastRequest = request;
            PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnGetLeaderboardAroundPlayer, OnPlayFabError);
        }
    }

    public static void UpdatePlayerName(string newName)
    {
        var request = new UpdateUserTitleDisplayNameRequest { DisplayName = newName };
        lastRequest = request;
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnNameUpdated, OnPlayFabError);
    }

    public static void GetTitleData(string key)
    {
        // Asks for exactly one key; the returned values arrive through onGetTitleData.
        var request = new GetTitleDataRequest { Keys = new List<string> { key } };

        lastRequest = request;
        PlayFabClientAPI.GetTitleData(request, OnGetTitleData, OnPlayFabError);
    }

    public static void LinkFacebookAccount(string accessToken, bool forceLink)
    {
        // forceLink is passed straight into the request's ForceLink. On success,
        // onFacebookAccountLinked is raised.
        var request = new LinkFacebookAccountRequest { AccessToken = accessToken, ForceLink = forceLink };
        lastRequest = request;
        PlayFabClientAPI.LinkFacebookAccount(request, OnFacebookAccountLinked, OnPlayFabError);
    }

    internal static void UnlinkFacebookAccount()
    {
        // The request has no fields, so it acts on the logged-in player. Success raises only
        // onResponseReceived and does not pass the result on.
        var request = new UnlinkFacebookAccountRequest { };
        lastRequest = request;
        PlayFabClientAPI.UnlinkFacebookAccount(request, OnUnlinkFacebookAccount, OnPlayFabError);
    }

    public static void GetPhotonAuthToken(string photonAppId)
    {
        var request = new GetPhotonAuthenticationTokenRequest { PhotonApplicationId = photonAppId };
        lastRequest = request;
        PlayFabClientAPI.GetPhotonAuthenticationToken(request, OnPhotonAuth, OnPlayFabError);
    }

    public static void UpdatePublicPlayerData(Dictionary<string, string> data)
    {
        // Writes the values with Public permission, which lets GetPublicPlayerData read them for
        // this player from another account.
        var request = new UpdateUserDataRequest { Data = data, Permission = UserDataPermission.Public };
        lastRequest = request;
        PlayFabClientAPI.UpdateUserData(request, OnUpdateUserData, OnPlayFabError);
    }

    public static void GetPublicPlayerData(List<string> keys, string userID)
    {
        // userID selects whose data is read, and keys limits which entries come back through
        // onGetPlayerData.
        var request = new GetUserDataRequest { Keys = keys, PlayFabId = userID };
        lastRequest = request;
        PlayFabClientAPI.GetUserData(request, OnGetPlayerData, OnPlayFabError);
    }

    internal static void LinkCustomID()
    {
        // Links this device's unique identifier as a custom ID with ForceLink set, so a later
        // LoginWithCustomIDRequest given that same identifier reaches this account.
        var request = new LinkCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, ForceLink = true };
        lastRequest = request;
        PlayFabClientAPI.LinkCustomID(request, OnCustomIDLinked, OnPlayFabError);
    }

    public static void UnlinkAndroidDevice()
    {
        // Unlinks only the current device's identifier, matching the ID that
        // LoginWithAndroidDeviceID and LinkAndroidDevice send.
        var request = new UnlinkAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier };
        lastRequest = request;
        PlayFabClientAPI.UnlinkAndroidDeviceID(request, OnAndroidDeviceUnlinked, OnPlayFabError);
    }

    public static void UnlinkIosDevice()
    {
        var request = new UnlinkIOSDeviceIDRequest { DeviceId = SystemInfo.deviceUniqueIdentifier };
        lastRequest = request;
        PlayFabClientAPI.UnlinkIOSDeviceID(request, OnIOSDeviceUnlinked, OnPlayFabError);
    }

    public static void LinkAndroidDevice()
    {
        // Uses the same SystemInfo values as LoginWithAndroidDeviceID, so a later device login
        // from this device resolves to the account linked here.
        var request = new LinkAndroidDeviceIDRequest
        {
            AndroidDevice = SystemInfo.deviceModel, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            OS = SystemInfo.operatingSystem, ForceLink = true
        };
        lastRequest = request;
        PlayFabClientAPI.LinkAndroidDeviceID(request, OnAndroidDeviceLinked, OnPlayFabError);
    }

    public static void LinkIosDevice()
    {
        var request = new LinkIOSDeviceIDRequest
        {
            DeviceId = SystemInfo.deviceUniqueIdentifier, DeviceModel = SystemInfo.deviceModel,
            OS = SystemInfo.operatingSystem, ForceLink = true
        };
        lastRequest = request;
        PlayFabClientAPI.LinkIOSDeviceID(request, OnIosDeviceLinked, OnPlayFabError);
    }

    public static void GetPlayFabIdFromFacebook(string facebookId)
    {
        // Wraps the single Facebook ID in a list. The mapping arrives through
        // onGetPlayFabIdFromFacebook.
        var request = new GetPlayFabIDsFromFacebookIDsRequest { FacebookIDs = new List<string> { facebookId } };
        lastRequest = request;
        PlayFabClientAPI.GetPlayFabIDsFromFacebookIDs(request, OnGetPlayFabIdFromFacebook, OnPlayFabError);
    }

    public static void UnlinkCustomID(string id)
    {
        // Takes the custom ID explicitly instead of reading SystemInfo, so it can also remove IDs
        // that do not belong to this device.
        var request = new UnlinkCustomIDRequest { CustomId = id };
        lastRequest = request;
        PlayFabClientAPI.UnlinkCustomID(request, OnCustomIDUnlinked, OnPlayFabError);
    }

    #region MyRegion

    /// <summary>
    /// Each handler below checks its event for null first, because invoking a null delegate throws.
    /// A result that arrives with no subscriber is simply dropped.
    /// </summary>
    private static void OnLoginSuccess(LoginResult loginResult)
    {
        if (onLoginSuccess != null) onLoginSuccess(loginResult);
    }

    private static void OnPlayFabError(PlayFabError playFabError)
    {
        // Logs before forwarding, so every failure reaches the Unity console even when nobody has
        // subscribed to onPlayFabError.
        LogPlayFabError(playFabError);
        if (onPlayFabError != null) onPlayFabError(playFabError);
    }

    private static void OnPlayerStatisticUpdated(UpdatePlayerStatisticsResult updateStatsResult)
    {
        if (onPlayerStatisticUpdated != null) onPlayerStatisticUpdated(updateStatsResult);
    }

    private static void OnGetPlayerStatistics(GetPlayerStatisticsResult getStatsResult)
    {
        if (onGetPlayerStatistics != null) onGetPlayerStatistics(getStatsResult);
    }

    private static void OnGetStatisticVersion(GetPlayerStatisticVersionsResult getVersionResult)
    {
        if (onGetStatisticVersion != null) onGetStatisticVersion(getVersionResult);
    }

    private static void OnGetLeaderboard(GetLeaderboardResult obj)
    {
        if (onGetLeaderboard != null) onGetLeaderboard(obj);
    }

    private static void OnGetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerResult obj)
    {
        if (onGetLeaderboardAroundPlayer != null) onGetLeaderboardAroundPlayer(obj);
    }

    private static void OnNameUpdated(UpdateUserTitleDisplayNameResult result)
    {
        if (onNameUpdated != null) onNameUpdated(result);
    }

    private static void OnGetTitleData(GetTitleDataResult result)
    {
        if (onGetTitleData != null) onGetTitleData(result);
    }

    private static void OnFacebookAccountLinked(LinkFacebookAccountResult result)
    {
        if (onFacebookAccountLinked != null) onFacebookAccountLinked(result);
    }

    private static void OnPhotonAuth(GetPhotonAuthenticationTokenResult result)
    {
        if (onPhotonAuth != null) onPhotonAuth(result);
    }

    private static void OnGetCurrentGames(CurrentGamesResult result)
    {
        if (onGetCurrentGames != null) onGetCurrentGames(result);
    }

    private static void OnGetPlayerData(GetUserDataResult result)
    {
        if (onGetPlayerData != null) onGetPlayerData(result);
    }

    private static void OnGetPlayFabIdFromFacebook(GetPlayFabIDsFromFacebookIDsResult result)
    {
        if (onGetPlayFabIdFromFacebook != null) onGetPlayFabIdFromFacebook(result);
    }

    private static void OnUnlinkFacebookAccount(UnlinkFacebookAccountResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();
    }

    private static void OnUpdateUserData(UpdateUserDataResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();
    }

    #endregion

    /// <summary>
    /// onResponseReceived runs before onResultInfo, so a subscriber to the first cannot yet rely on
    /// anything the second subscriber does with the result.
    /// </summary>
    private static void OnCustomIDLinked(LinkCustomIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();

        if (onResultInfo != null)
            onResultInfo(obj);
    }

    private static void OnAndroidDeviceUnlinked(UnlinkAndroidDeviceIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();
    }

    private static void OnIOSDeviceUnlinked(UnlinkIOSDeviceIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();
    }

    private static void OnCustomIDUnlinked(UnlinkCustomIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();
    }

    /// <summary>
    /// Follows the same order as OnCustomIDLinked: the payload-free notification runs first, then
    /// the result is passed on as PlayFabResultCommon.
    /// </summary>
    private static void OnAndroidDeviceLinked(LinkAndroidDeviceIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();

        if (onResultInfo != null)
            onResultInfo(obj);
    }

    private static void OnIosDeviceLinked(LinkIOSDeviceIDResult obj)
    {
        if (onResponseReceived != null)
            onResponseReceived();

        if (onResultInfo != null)
            onResultInfo(obj);
    }

    /// <summary>
    /// Wraps the message in an Exception so that Debug.LogException records it as an exception
    /// entry.
    /// </summary>
    private static void LogNotImplementedException()
    {
        Debug.LogException(new Exception("NOT YET IMPLEMENTED"));
    }

    /// <summary>
    /// GenerateErrorReport turns the PlayFab error into readable text, which is logged at error
    /// level.
    /// </summary>
    private static void LogPlayFabError(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());
    }
}
