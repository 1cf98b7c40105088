// Stand-in for PlayFab.PlayFabClientAPI: answers each call from the local store on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Sign-in is only this id, held for the life of the process; unlike the SDK there is no
        /// session ticket, so a sign-in never expires here.
        /// </summary>
        private static string _playFabId;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithCustomID", resultCallback, errorCallback,
                store => Login(store, a => a.CustomIds, request.CustomId, request.CreateAccount));
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithAndroidDeviceID", resultCallback, errorCallback,
                store => Login(store, a => a.AndroidDeviceIds, request.AndroidDeviceId, request.CreateAccount));
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithIOSDeviceID", resultCallback, errorCallback,
                store => Login(store, a => a.IOSDeviceIds, request.DeviceId, request.CreateAccount));
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithFacebook", resultCallback, errorCallback,
                store => Login(store, a => a.FacebookIds, FacebookId(request.AccessToken), request.CreateAccount));
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdatePlayerStatistics", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                foreach (StatisticUpdate update in request.Statistics)
                {
                    // Each update replaces the stored value, whereas the service combines values
                    // by the aggregation method (Last, Sum, Max or Min) set for the statistic.
                    account.Statistics[update.StatisticName] = update.Value;
                }
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayerStatistics", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                bool all = request.StatisticNames == null || request.StatisticNames.Count == 0;
                return new GetPlayerStatisticsResult
                {
                    Statistics = account.Statistics.Where(s => all || request.StatisticNames.Contains(s.Key))
                        .Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList()
                };
            });
        }

        public static void GetPlayerStatisticVersions(GetPlayerStatisticVersionsRequest request, Action<GetPlayerStatisticVersionsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayerStatisticVersions", resultCallback, errorCallback, store =>
            {
                Current(store);
                var versions = new List<PlayerStatisticVersion>();
                // Statistics are never reset here, so at most one entry, version 0, comes back;
                // the service lists every version of the statistic with its activation times.
                if (store.Accounts.Any(a => a.Statistics.ContainsKey(request.StatisticName)))
                {
                    versions.Add(new PlayerStatisticVersion { StatisticName = request.StatisticName, Version = 0 });
                }
                return new GetPlayerStatisticVersionsResult { StatisticVersions = versions };
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboard", resultCallback, errorCallback, store =>
            {
                Current(store);
                List<PlayerLeaderboardEntry> ranked = Ranked(store, request.StatisticName);
                // No upper bound is put on MaxResultsCount here, whereas the service rejects
                // leaderboard requests for more than 100 entries.
                return new GetLeaderboardResult { Leaderboard = ranked.Skip(request.StartPosition).Take(request.MaxResultsCount).ToList() };
            });
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboardAroundPlayer", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                List<PlayerLeaderboardEntry> ranked = Ranked(store, request.StatisticName);
                int index = ranked.FindIndex(e => e.PlayFabId == account.PlayFabId);
                int start = Math.Max(0, Math.Min(index - request.MaxResultsCount / 2, ranked.Count - request.MaxResultsCount));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = ranked.Skip(start).Take(request.MaxResultsCount).ToList() };
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserTitleDisplayName", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                // Only the length is checked; the service also refuses a name another player of
                // the title already has, which is accepted here.
                if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
                {
                    throw new PlayFabStoreException(PlayFabErrorCode.InvalidParams, "Display names have 3 to 25 characters");
                }
                account.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = account.DisplayName };
            });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetTitleData", resultCallback, errorCallback, store =>
            {
                Current(store);
                Dictionary<string, string> data = PlayFabStore.LoadTitleData();
                bool all = request.Keys == null || request.Keys.Count == 0;
                return new GetTitleDataResult { Data = data.Where(d => all || request.Keys.Contains(d.Key)).ToDictionary(d => d.Key, d => d.Value) };
            });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LinkFacebookAccount", resultCallback, errorCallback, store =>
            {
                string facebookId = FacebookId(request.AccessToken);
                List<string> linked = Current(store).FacebookIds;
                if (linked.Count > 0 && linked[0] != facebookId)
                {
                    throw new PlayFabStoreException(PlayFabErrorCode.AccountAlreadyLinked, "This player already has a Facebook account linked");
                }
                Link(store, a => a.FacebookIds, facebookId, request.ForceLink);
                return new LinkFacebookAccountResult { Request = request };
            });
        }

        public static void UnlinkFacebookAccount(UnlinkFacebookAccountRequest request, Action<UnlinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UnlinkFacebookAccount", resultCallback, errorCallback, store =>
            {
                Unlink(store, a => a.FacebookIds, null);
                return new UnlinkFacebookAccountResult { Request = request };
            });
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LinkCustomID", resultCallback, errorCallback, store =>
            {
                // A further custom ID is added beside any already linked, while the service lets a
                // player have only one custom ID.
                Link(store, a => a.CustomIds, request.CustomId, request.ForceLink);
                return new LinkCustomIDResult { Request = request };
            });
        }

        public static void UnlinkCustomID(UnlinkCustomIDRequest request, Action<UnlinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UnlinkCustomID", resultCallback, errorCallback, store =>
            {
                Unlink(store, a => a.CustomIds, request.CustomId);
                return new UnlinkCustomIDResult { Request = request };
            });
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LinkAndroidDeviceID", resultCallback, errorCallback, store =>
            {
                Link(store, a => a.AndroidDeviceIds, request.AndroidDeviceId, request.ForceLink);
                return new LinkAndroidDeviceIDResult { Request = request };
            });
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UnlinkAndroidDeviceID", resultCallback, errorCallback, store =>
            {
                Unlink(store, a => a.AndroidDeviceIds, request.AndroidDeviceId);
                return new UnlinkAndroidDeviceIDResult { Request = request };
            });
        }

        public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest request, Action<LinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LinkIOSDeviceID", resultCallback, errorCallback, store =>
            {
                Link(store, a => a.IOSDeviceIds, request.DeviceId, request.ForceLink);
                return new LinkIOSDeviceIDResult { Request = request };
            });
        }

        public static void UnlinkIOSDeviceID(UnlinkIOSDeviceIDRequest request, Action<UnlinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UnlinkIOSDeviceID", resultCallback, errorCallback, store =>
            {
                Unlink(store, a => a.IOSDeviceIds, request.DeviceId);
                return new UnlinkIOSDeviceIDResult { Request = request };
            });
        }

        public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPhotonAuthenticationToken", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                // The token is made up locally from the player id, the application id and a random
                // GUID; the service issues its own opaque token instead.
                string token = account.PlayFabId + ":" + request.PhotonApplicationId + ":" + Guid.NewGuid().ToString("N");
                return new GetPhotonAuthenticationTokenResult { PhotonCustomAuthenticationToken = token };
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserData", resultCallback, errorCallback, store =>
            {
                PlayFabAccount account = Current(store);
                foreach (KeyValuePair<string, string> entry in request.Data)
                {
                    if (entry.Value == null)
                    {
                        account.Data.Remove(entry.Key);
                        continue;
                    }
                    account.Data[entry.Key] = new UserDataRecord
                    {
                        Value = entry.Value,
                        Permission = request.Permission ?? UserDataPermission.Private,
                        LastUpdated = DateTime.UtcNow
                    };
                }
                return new UpdateUserDataResult();
            });
        }

        /// Another player's data comes back only where its permission is Public.
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetUserData", resultCallback, errorCallback, store =>
            {
                PlayFabAccount current = Current(store);
                PlayFabAccount target = string.IsNullOrEmpty(request.PlayFabId) ? current : store.Find(request.PlayFabId);
                if (target == null)
                {
                    throw new PlayFabStoreException(PlayFabErrorCode.AccountNotFound, "No player has the id " + request.PlayFabId);
                }
                bool all = request.Keys == null || request.Keys.Count == 0;
                return new GetUserDataResult
                {
                    Data = target.Data
                        .Where(d => (all || request.Keys.Contains(d.Key)) && (target == current || d.Value.Permission == UserDataPermission.Public))
                        .ToDictionary(d => d.Key, d => d.Value)
                };
            });
        }

        public static void GetPlayFabIDsFromFacebookIDs(GetPlayFabIDsFromFacebookIDsRequest request, Action<GetPlayFabIDsFromFacebookIDsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayFabIDsFromFacebookIDs", resultCallback, errorCallback, store =>
            {
                Current(store);
                return new GetPlayFabIDsFromFacebookIDsResult
                {
                    Data = request.FacebookIDs.Select(id => new FacebookPlayFabIdPair
                    {
                        FacebookId = id,
                        PlayFabId = store.Accounts.Where(a => a.FacebookIds.Contains(id)).Select(a => a.PlayFabId).FirstOrDefault()
                    }).ToList()
                };
            });
        }

        /// The work runs on the next frame against the stored copy; then one of the callbacks runs.
        private static void Answer<T>(string api, Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<PlayFabStore, T> work)
        {
            // No request leaves the device, so unlike the SDK no connection or timeout error can
            // reach errorCallback; only the stub's own rule failures do.
            Engine.Post(() =>
            {
                PlayFabStore store = PlayFabStore.Load();
                T result;
                try
                {
                    result = work(store);
                }
                catch (PlayFabStoreException e)
                {
                    var error = new PlayFabError { ApiEndpoint = "/Client/" + api, HttpCode = 400, Error = e.Code, ErrorMessage = e.Message };
                    if (errorCallback != null) errorCallback(error);
                    return;
                }
                store.Save();
                if (resultCallback != null) resultCallback(result);
            });
        }

        private static PlayFabAccount Current(PlayFabStore store)
        {
            PlayFabAccount account = _playFabId == null ? null : store.Find(_playFabId);
            if (account == null)
            {
                throw new PlayFabStoreException(PlayFabErrorCode.NotAuthenticated, "No player is signed in");
            }
            return account;
        }

        private static LoginResult Login(PlayFabStore store, Func<PlayFabAccount, List<string>> ids, string id, bool createAccount)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new PlayFabStoreException(PlayFabErrorCode.InvalidParams, "No sign-in id was given");
            }
            PlayFabAccount account = store.Accounts.Find(a => ids(a).Contains(id));
            bool created = account == null;
            if (created)
            {
                if (!createAccount)
                {
                    throw new PlayFabStoreException(PlayFabErrorCode.AccountNotFound, "User not found");
                }
                account = store.Create();
                ids(account).Add(id);
            }
            _playFabId = account.PlayFabId;
            return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
        }

        private static void Link(PlayFabStore store, Func<PlayFabAccount, List<string>> ids, string id, bool forceLink)
        {
            PlayFabAccount current = Current(store);
            if (string.IsNullOrEmpty(id))
            {
                throw new PlayFabStoreException(PlayFabErrorCode.InvalidParams, "No id to link was given");
            }
            PlayFabAccount other = store.Accounts.Find(a => ids(a).Contains(id));
            if (other == current)
            {
                return;
            }
            if (other != null)
            {
                if (!forceLink)
                {
                    throw new PlayFabStoreException(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "The id is linked to another player");
                }
                ids(other).Remove(id);
            }
            ids(current).Add(id);
        }

        /// With no id, whichever id of that kind is linked goes.
        private static void Unlink(PlayFabStore store, Func<PlayFabAccount, List<string>> ids, string id)
        {
            List<string> linked = ids(Current(store));
            bool removed = id == null ? linked.RemoveAll(i => true) > 0 : linked.Remove(id);
            if (!removed)
            {
                throw new PlayFabStoreException(PlayFabErrorCode.AccountNotLinked, "The id is not linked to this player");
            }
        }

        private static string FacebookId(string accessToken)
        {
            string id = AccessToken.UserIdOf(accessToken);
            if (id == null)
            {
                throw new PlayFabStoreException(PlayFabErrorCode.InvalidFacebookToken, "The Facebook access token is not valid");
            }
            return id;
        }

        private static List<PlayerLeaderboardEntry> Ranked(PlayFabStore store, string statisticName)
        {
            return store.Accounts.Where(a => a.Statistics.ContainsKey(statisticName))
                .OrderByDescending(a => a.Statistics[statisticName]).ThenBy(a => a.PlayFabId)
                .Select((a, i) => new PlayerLeaderboardEntry
                {
                    PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics[statisticName], Position = i
                }).ToList();
        }
    }
}
