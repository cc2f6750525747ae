// Stand-in for the PlayFab client API (game server): accounts, user data, display names, statistics and leaderboards kept in memory for this run, the cloud scripts the jobs wait on; answers are delivered on the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
    // Stand-in only: what the stand-in server holds that the game cannot send itself.
    public static class PlayFabStandInServer
    {
        // Title data answered by GetTitleData; a test or the start fills it. Empty by default.
        public static readonly Dictionary<string, string> TitleData = new Dictionary<string, string>();
    }

    public static class PlayFabClientAPI
    {
        private class Account
        {
            public string Id;
            public string DisplayName;
            public string AvatarUrl;
            public readonly Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
            public readonly Dictionary<string, long> StatOrder = new Dictionary<string, long>();
        }

        private static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private static Account current;
        private static long statCounter;
        private static List<Action> pending = new List<Action>();
        private static bool hooked;

        public static bool IsClientLoggedIn()
        {
            return current != null;
        }

        private static void Deliver(Action answer)
        {
            if (!hooked)
            {
                hooked = true;
                UnityEngine.FrameLoop.Tick += Pump;
                UnityEngine.FrameLoop.Resetting += () => { pending.Clear(); current = null; }; // a new world is a new client: signed out
            }
            pending.Add(answer);
        }

        private static void Pump()
        {
            if (pending.Count == 0) return;
            List<Action> now = pending;
            pending = new List<Action>();
            foreach (Action a in now)
            {
                try { a(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        private static void Reply<T>(T result, Action<T> ok, object customData) where T : PlayFabResultCommon
        {
            result.CustomData = customData;
            Deliver(() => { if (ok != null) ok(result); });
        }

        private static void Fail(PlayFabErrorCode code, string message, Action<PlayFabError> err)
        {
            PlayFabError e = new PlayFabError { Error = code, ErrorMessage = message };
            Deliver(() => { if (err != null) err(e); });
        }

        private static bool Authed(Action<PlayFabError> err)
        {
            if (current != null) return true;
            Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", err);
            return false;
        }

        #region Login
        private static void Login(string kind, string id, bool? create, GetPlayerCombinedInfoRequestParams info, Action<LoginResult> ok, Action<PlayFabError> err, object customData)
        {
            if (string.IsNullOrEmpty(id))
            {
                Fail(PlayFabErrorCode.InvalidParams, kind + " id is missing", err);
                return;
            }
            string playFabId;
            using (SHA1 sha = SHA1.Create())
                playFabId = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(PlayFabSettings.TitleId + "/" + kind + "/" + id))).Substring(0, 16);
            Account acc;
            bool isNew = !accounts.TryGetValue(playFabId, out acc);
            if (isNew && create != true)
            {
                Fail(PlayFabErrorCode.AccountNotFound, "User not found", err);
                return;
            }
            if (isNew) accounts[playFabId] = acc = new Account { Id = playFabId };
            LoginResult result = new LoginResult { PlayFabId = playFabId, NewlyCreated = isNew, CustomData = customData };
            if (info != null)
            {
                result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload();
                // Only the profile is filled in; GetPlayerStatistics is not answered, while
                // PlayFab also returns the player's statistics in the payload when asked.
                if (info.GetPlayerProfile) result.InfoResultPayload.PlayerProfile = Profile(acc, info.ProfileConstraints);
            }
            Deliver(() =>
            {
                current = acc;
                if (ok != null) ok(result);
            });
        }

        // No location is known for a player here, so Locations stays null.
        private static PlayerProfileModel Profile(Account acc, PlayerProfileViewConstraints c)
        {
            return new PlayerProfileModel
            {
                PlayerId = acc.Id,
                DisplayName = c == null || c.ShowDisplayName ? acc.DisplayName : null,
                AvatarUrl = c != null && c.ShowAvatarUrl ? acc.AvatarUrl : null
            };
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Login("custom", request.CustomId, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Login("android", request.AndroidDeviceId, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The access token text itself keys the account here, so a new token for the same
            // Facebook user is another account; PlayFab checks the token with Facebook and maps
            // the Facebook user.
            Login("facebook", request.AccessToken, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }
        #endregion

        #region Title data, time, content
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Reply(new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, customData);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Dictionary<string, string> data = PlayFabStandInServer.TitleData
                .Where(kv => request.Keys == null || request.Keys.Contains(kv.Key))
                .ToDictionary(kv => kv.Key, kv => kv.Value);
            Reply(new GetTitleDataResult { Data = data }, resultCallback, customData);
        }

        // No content is stored on this server.
        public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Fail(PlayFabErrorCode.ContentNotFound, "Content not found: " + request.Key, errorCallback);
        }

        // The title's server scripts that a job waits on, answered from what was sent this run: the statistic updates
        // (each parameter is a statistic of the caller), the PvP season from the clock (seasons of one hour of UTC
        // time: n the season, r its seconds left) and another player's uploaded DataSync. Any other script answers
        // with no function result.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            JObject param = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
            object functionResult = null;
            string name = request.FunctionName ?? "";
            if (name == "UpdatePlayerInfo" || (name.StartsWith("Update") && name.EndsWith("_LeaderBoard")))
            {
                foreach (KeyValuePair<string, JToken> p in param)
                    if (p.Value.Type == JTokenType.Integer)
                    {
                        current.Stats[p.Key] = p.Value.Value<int>();
                        current.StatOrder[p.Key] = ++statCounter;
                    }
            }
            else if (name == "GetSessionInfo")
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                functionResult = new JObject { ["n"] = now / 3600, ["r"] = 3600 - now % 3600 };
            }
            else if (name == "GetPlayerInfo")
            {
                string pid = (string)param["PID"];
                if (pid != null && accounts.TryGetValue(pid, out Account acc) && acc.Data.TryGetValue("DataSync", out UserDataRecord sync))
                    functionResult = JObject.Parse(sync.Value);
            }
            Reply(new ExecuteCloudScriptResult { FunctionResult = functionResult }, resultCallback, customData);
        }
        #endregion

        #region Player data and profile
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Account acc = current;
            if (!string.IsNullOrEmpty(request.PlayFabId) && !accounts.TryGetValue(request.PlayFabId, out acc))
            {
                Fail(PlayFabErrorCode.AccountNotFound, "User not found", errorCallback);
                return;
            }
            // Other players' private records are not readable.
            Dictionary<string, UserDataRecord> data = acc.Data
                .Where(kv => (request.Keys == null || request.Keys.Contains(kv.Key)) && (acc == current || kv.Value.Permission == UserDataPermission.Public))
                .ToDictionary(kv => kv.Key, kv => new UserDataRecord { Value = kv.Value.Value, Permission = kv.Value.Permission });
            Reply(new GetUserDataResult { Data = data }, resultCallback, customData);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            if (request.Data != null)
                foreach (KeyValuePair<string, string> kv in request.Data)
                    current.Data[kv.Key] = new UserDataRecord { Value = kv.Value, Permission = request.Permission ?? UserDataPermission.Private };
            Reply(new UpdateUserDataResult(), resultCallback, customData);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            string name = request.DisplayName;
            if (name == null || name.Length < 3 || name.Length > 25)
            {
                Fail(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters", errorCallback);
                return;
            }
            // Uniqueness is not checked here: two accounts may share a name, which PlayFab refuses
            // as not available.
            current.DisplayName = name;
            Reply(new UpdateUserTitleDisplayNameResult { DisplayName = name }, resultCallback, customData);
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            current.AvatarUrl = request.ImageUrl;
            Reply(new EmptyResult(), resultCallback, customData);
        }

        // No Facebook id is linked to an account on this server, so every pair comes back without a PlayFab id.
        public static void GetPlayFabIDsFromFacebookIDs(GetPlayFabIDsFromFacebookIDsRequest request, Action<GetPlayFabIDsFromFacebookIDsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            List<FacebookPlayFabIdPair> pairs = (request.FacebookIDs ?? new List<string>()).Select(f => new FacebookPlayFabIdPair { FacebookId = f }).ToList();
            Reply(new GetPlayFabIDsFromFacebookIDsResult { Data = pairs }, resultCallback, customData);
        }
        #endregion

        #region Statistics and leaderboards
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            if (request.Statistics != null)
                foreach (StatisticUpdate s in request.Statistics)
                {
                    // Version is ignored and any statistic name is taken; PlayFab checks the
                    // version against the statistic's current one.
                    current.Stats[s.StatisticName] = s.Value;
                    current.StatOrder[s.StatisticName] = ++statCounter;
                }
            Reply(new UpdatePlayerStatisticsResult(), resultCallback, customData);
        }

        // Highest value first; equal values keep the order in which they were reached.
        private static List<PlayerLeaderboardEntry> Ranking(string statistic, PlayerProfileViewConstraints c, bool withCurrent)
        {
            List<Account> ranked = accounts.Values.Where(a => a.Stats.ContainsKey(statistic))
                .OrderByDescending(a => a.Stats[statistic]).ThenBy(a => a.StatOrder[statistic]).ToList();
            if (withCurrent && !ranked.Contains(current)) ranked.Add(current);
            return ranked.Select((a, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = a.Id,
                DisplayName = a.DisplayName,
                Position = i,
                StatValue = a.Stats.TryGetValue(statistic, out int v) ? v : 0,
                Profile = Profile(a, c)
            }).ToList();
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            List<PlayerLeaderboardEntry> page = Ranking(request.StatisticName, request.ProfileConstraints, false)
                .Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList();
            Reply(new GetLeaderboardResult { Leaderboard = page }, resultCallback, customData);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            List<PlayerLeaderboardEntry> all = Ranking(request.StatisticName, request.ProfileConstraints, true);
            // As in GetLeaderboard, Version is ignored and only a count below 1 is raised to 1,
            // with no cap at 100.
            int count = Math.Max(1, request.MaxResultsCount ?? 10);
            int me = all.FindIndex(e => e.PlayFabId == current.Id);
            int start = Math.Max(0, Math.Min(me - (count - 1) / 2, all.Count - count));
            Reply(new GetLeaderboardAroundPlayerResult { Leaderboard = all.Skip(start).Take(count).ToList() }, resultCallback, customData);
        }
        #endregion

        #region Receipts
        // Billing never pays: no receipt is valid here.
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Fail(PlayFabErrorCode.InvalidReceipt, "Receipt is not valid", errorCallback);
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (!Authed(errorCallback)) return;
            Fail(PlayFabErrorCode.InvalidReceipt, "Receipt is not valid", errorCallback);
        }
        #endregion
    }
}
