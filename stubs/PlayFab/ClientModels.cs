// Stand-in for the PlayFab client SDK (game server): the request and result models the game sends and reads.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// Only nine countries are listed here; PlayFab's CountryCode covers every ISO country code.
    /// </summary>
    public enum CountryCode { IN, ID, IQ, VN, PH, US, BR, PK, RU }
    public enum UserDataPermission { Private, Public }

    public class EmptyResult : PlayFabResultCommon { }

    public class PlayerProfileViewConstraints
    {
        public bool ShowAvatarUrl;
        public bool ShowDisplayName;
        public bool ShowLocations;
    }

    /// <summary>
    /// Only the country code is kept; PlayFab's LocationModel also has city, continent, latitude
    /// and longitude.
    /// </summary>
    public class LocationModel
    {
        public CountryCode? CountryCode;
    }

    public class PlayerProfileModel
    {
        public string PlayerId;
        public string DisplayName;
        public string AvatarUrl;
        public List<LocationModel> Locations;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
        public bool GetPlayerStatistics;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
    }

    /// <summary>
    /// PlayFab's LoginResult also carries the session ticket, entity token, last login time and
    /// settings, none of which exist here.
    /// </summary>
    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class LoginWithCustomIDRequest : PlayFabRequestCommon
    {
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDeviceId;
        public string AndroidDevice;
        public string OS;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithFacebookRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetTimeRequest : PlayFabRequestCommon { }
    public class GetTimeResult : PlayFabResultCommon { public DateTime Time; }

    public class GetTitleDataRequest : PlayFabRequestCommon { public List<string> Keys; }
    public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }

    public class UserDataRecord
    {
        public string Value;
        public UserDataPermission? Permission;
    }

    public class GetUserDataRequest : PlayFabRequestCommon
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }

    public class UpdateUserDataRequest : PlayFabRequestCommon
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult : PlayFabResultCommon { }

    public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

    public class UpdateAvatarUrlRequest : PlayFabRequestCommon { public string ImageUrl; }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
        public uint? Version;
    }

    public class UpdatePlayerStatisticsRequest : PlayFabRequestCommon { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardRequest : PlayFabRequestCommon
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
        public int? Version;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class GetLeaderboardAroundPlayerRequest : PlayFabRequestCommon
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public int? Version;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardAroundPlayerResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class FacebookPlayFabIdPair
    {
        public string FacebookId;
        public string PlayFabId;
    }

    public class GetPlayFabIDsFromFacebookIDsRequest : PlayFabRequestCommon { public List<string> FacebookIDs; }
    public class GetPlayFabIDsFromFacebookIDsResult : PlayFabResultCommon { public List<FacebookPlayFabIdPair> Data; }

    public class GetContentDownloadUrlRequest : PlayFabRequestCommon { public string Key; }
    public class GetContentDownloadUrlResult : PlayFabResultCommon { public string URL; }

    public class ExecuteCloudScriptRequest : PlayFabRequestCommon
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ScriptExecutionError { public string Message; }

    /// <summary>
    /// PlayFab's result also reports logs, execution time, API requests issued and revision, which
    /// this model leaves out.
    /// </summary>
    public class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public object FunctionResult;
        public ScriptExecutionError Error;
    }

    public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }

    public class ValidateIOSReceiptRequest : PlayFabRequestCommon
    {
        public string ReceiptData;
        public string CurrencyCode;
        public int PurchasePrice;
    }

    public class ValidateIOSReceiptResult : PlayFabResultCommon { }
}
