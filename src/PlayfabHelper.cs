/*
 * Wraps the PlayFab client API for the game: logging in by custom id, Android device id or
 * Facebook token; calling named cloud script functions; reading and writing leaderboards; saving
 * and restoring the player's data blob; and validating store purchases. Most public calls check
 * isLoggedIn and, when there is no session, first run LoginPlayfab, which picks Facebook or device
 * login, and then send their request from the login callback. All login paths store PlayFabId and
 * CountryCode as shared static state, and sync-from-cloud reads that PlayFabId. So a login must
 * succeed before data is fetched, and SetServerType must run before any login so the right TitleId
 * is used.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;
using PlayFab.Json.Internal;
using SkyForce;

public class PlayfabHelper
{
    static System.Action<LoginResult> _successLoginWithCustomIdAction;
    static System.Action<UpdateUserDataResult> _successUploadDataAction;
    static System.Action<PlayFabError> _errorUploadDataAction;

    static System.Action<LoginResult> _successLoginWithIosIdAction;
    static System.Action<PlayFabError> _errorLoginWithIosIdAction;

    static System.Action<GetUserDataResult> _successSyncMyDataAction;
    static System.Action<PlayFabError> _errorSyncMyDataAction;

    static System.Action<GetUserDataResult> _successSyncMyDataAction1;
    static System.Action<PlayFabError> _errorSyncMyDataAction1;
    static System.Action _finishSyncMyDataAction;

    static System.Action<LoginResult> _successLoginWithFacebook;
    static System.Action<PlayFabError> _errorLoginWithFacebook;

    static System.Action<UpdateUserDataResult> successSaveData;
    static System.Action<PlayFabError> errorSaveData;
    static System.Action<bool> finishSaveData;

    static System.Action<PlayFabError> errorSyncData;
    static System.Action<LoginResult> successSyncData;

    static System.Action<UpdateUserDataResult> successSyncData1;
    static System.Action<PlayFabError> errorSyncData1;

    static System.Action finishSyncData1;

    /// <summary>
    /// Set by each of the three login success callbacks before the caller's callback runs.
    /// SysncDataFromCloud uses it as the owner id of the user data it fetches.
    /// </summary>
    public static string PlayFabId;
    /// <summary>
    /// LoginPlayFabByFB reads this flag only when the Facebook account already existed, and clears
    /// it before showing the sync prompt. The prompt therefore appears once each time the flag is
    /// set to true.
    /// </summary>
    public static bool isJustLoginFacebook;

    #region Function Name
    /// <summary>
    /// Cloud script function names, passed as ExecuteCloudScriptRequest.FunctionName. The server
    /// script must define a handler with exactly each name.
    /// </summary>
    const string Func_SavePlayInfo = "SavePlayInfo";
    const string Func_LoadCompetitor = "LoadCompetitor";
    const string Func_UpdatePlayerInfo = "UpdatePlayerInfo";
    const string Func_LoadCompetitorF = "LoadCompetitorF2";
    const string Func_SavePlayInfoF = "SavePlayInfoF";
    const string Func_GetSessionInfo = "GetSessionInfo";
    const string Func_GetPlayerInfo = "GetPlayerInfo";
    #endregion

    #region Param Name
    /// <summary>
    /// Keys of the FunctionParameter dictionaries sent to cloud script. Param_PvpPoint also serves
    /// as the statistic name for the PvP leaderboard queries.
    /// </summary>
    const string Param_Level = "Level";
    const string Param_Mode = "Mode";
    const string Param_LevelShip = "LevelShip";
    const string Param_Version = "Version";
    const string Param_PlayInfo = "PlayInfo";
    const string Param_Avatar = "Avatar";
    const string Param_Name = "Name";
    const string Param_PvpPoint = "PvpPoint";
    const string Param_PID = "PID";

    #endregion

    /// <summary>
    /// Target type when GetSessionInfo deserializes the function result JSON. Its two fields are
    /// handed to the caller's done callback in the order n, r.
    /// </summary>
    class SessionInfo
    {
        public int n;
        public int r;
    }
    #region PlaFab API
    /// <summary>
    /// Lazily backed by PlayerPrefs so the last known country survives restarts. The getter reads
    /// the stored value only while the backing field is null or empty, falling back to "unknown"
    /// when nothing was ever saved. The setter writes through on every assignment. For example, a
    /// fresh install reads "unknown", and after a login that reports a US location, this and later
    /// launches read "us".
    /// </summary>
    public static string CountryCode
    {
        get
        {
            if (string.IsNullOrEmpty(_countryCode))
            {
                _countryCode = PlayerPrefs.GetString("CountryCode", "unknown");
            }
            return _countryCode;
        }
        set
        {
            _countryCode = value;
            PlayerPrefs.SetString("CountryCode", _countryCode);
        }
    }

    /// <summary>
    /// Runs the LoadCompetitor cloud function with ship level, version, level and mode as integer
    /// parameters. The server's reply is passed untouched to resultAction. No login check is done,
    /// so a session must already exist.
    /// </summary>
    public static void LoadCompetitor(int version, int levelShip, int level, int mode, Action<ExecuteCloudScriptResult> resultAction, Action<PlayFabError> errorAction)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = Func_LoadCompetitor;
        Dictionary<string, object> param = new Dictionary<string, object>();

        param[Param_LevelShip] = levelShip;
        param[Param_Version] = version;
        param[Param_Level] = level;
        param[Param_Mode] = mode;

        request.FunctionParameter = param;

        PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
    }

    /// <summary>
    /// Sends the same four integers as LoadCompetitor plus the level info. The level info is
    /// serialized with Newtonsoft.Json into a string first, so the cloud script receives PlayInfo
    /// as JSON text, not as a nested object, and must parse it itself.
    /// </summary>
    public static void SavePlayInfo(int version, int levelShip, int level, int mode, LevelInfo levelInfo, Action<ExecuteCloudScriptResult> resultAction, Action<PlayFabError> errorAction)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = Func_SavePlayInfo;
        Dictionary<string, object> param = new Dictionary<string, object>();

        param[Param_Version] = version;
        param[Param_LevelShip] = levelShip;
        param[Param_Level] = level;
        param[Param_Mode] = mode;
        // LevelInfo is turned into a JSON string here rather than put in the dictionary as an
        // object, so the PlayFab serializer does not have to handle the game type.
        param[Param_PlayInfo] = JsonConvert.SerializeObject(levelInfo);
        request.FunctionParameter = param;

        PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
    }

    /// <summary>
    /// Same parameters and flow as LoadCompetitor but targets the LoadCompetitorF2 function.
    /// Callers choose between the two only by which method they call.
    /// </summary>
    public static void LoadCompetitorF(int version, int levelShip, int level, int mode, Action<ExecuteCloudScriptResult> resultAction, Action<PlayFabError> errorAction)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = Func_LoadCompetitorF;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param[Param_LevelShip] = levelShip;
        param[Param_Version] = version;
        param[Param_Level] = level;
        param[Param_Mode] = mode;
        request.FunctionParameter = param;
        PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
    }

    /// <summary>
    /// Sends only the JSON-serialized level info to the SavePlayInfoF function, with no version,
    /// ship or mode values.
    /// </summary>
    public static void SavePlayInfoF(LevelInfo levelInfo, Action<ExecuteCloudScriptResult> resultAction, Action<PlayFabError> errorAction)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = Func_SavePlayInfoF;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param[Param_PlayInfo] = JsonConvert.SerializeObject(levelInfo);
        request.FunctionParameter = param;
        PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
    }


    /// <summary>
    /// Both callbacks are optional. Several sync and save paths call this without callbacks, firing
    /// it alongside other requests and not waiting on the outcome.
    /// </summary>
    public static void UpdateDisplayName(string name, System.Action<UpdateUserTitleDisplayNameResult> resultAction = null, System.Action<PlayFabError> errorAction = null)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = name
        }, resultAction, errorAction);
    }

    public static void UpdateAvatarUrl(string url, Action<EmptyResult> resultAction = null, Action<PlayFabError> errorAction = null)
    {
        PlayFabClientAPI.UpdateAvatarUrl(new UpdateAvatarUrlRequest()
        {
            ImageUrl = url
        }, resultAction, errorAction);
    }

    /// <summary>
    /// Reports a PvP point value through the UpdatePlayerInfo cloud function, not by writing the
    /// statistic from the client.
    /// </summary>
    public static void UpdatePvpPoint(int pvpPoint, Action<ExecuteCloudScriptResult> resultAction = null, Action<PlayFabError> errorAction = null)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = Func_UpdatePlayerInfo;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param[Param_PvpPoint] = pvpPoint;
        request.FunctionParameter = param;
        PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
    }

    /// <summary>
    /// Logs in by a caller-supplied id and asks PlayFab to return the player profile with
    /// locations, so the country can be read from the login reply. createAccount decides whether an
    /// unknown id makes a new account or fails.
    /// </summary>
    public static void LoginPlayfabWithCustomId(string customId, bool createAccount, Action<LoginResult> resultAction, Action<PlayFabError> errorAction)
    {
        var request = new LoginWithCustomIDRequest()
        {
            CustomId = customId,
            CreateAccount = createAccount,
            InfoRequestParameters = new PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints()
                {
                    ShowLocations = true
                }
            }
        };

        // PlayFabId is stored before anything else so later code and the caller's callback can
        // rely on it.
        PlayFabClientAPI.LoginWithCustomID(request, (LoginResult result) =>
        {
            PlayFabId = result.PlayFabId;
            Analytics.SetUserProperty("PlayFabId", PlayFabId);
            try
            {
                // Takes the first profile location's country, lowercased. For example, a country
                // value of US becomes "us". The "unknown" flag is cached too, so a fallback image
                // is ready for players without a country.
                CountryCode = result.InfoResultPayload.PlayerProfile.Locations[0].CountryCode.ToString().ToLower();
                FlagLoader.CacheFlag(CountryCode);
                FlagLoader.CacheFlag("unknown");
            }
            catch (NullReferenceException e)
            {
                CountryCode = "unknown";
                FlagLoader.CacheFlag(CountryCode);
            }
            finally
            {
                if (resultAction != null)
                {
                    resultAction(result);
                }
            }

        }, errorAction);
    }

    /// <summary>
    /// Logs in using Unity's device unique identifier through the Android device id request, always
    /// creating an account if none exists. Profile locations are requested the same way as in the
    /// custom-id login.
    /// </summary>
    public static void LoginWithUniqueDeviceId(Action<LoginResult> resultAction, Action<PlayFabError> errorAction)
    {
        var request = new LoginWithAndroidDeviceIDRequest()
        {
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            AndroidDevice = SystemInfo.deviceModel,
            CreateAccount = true,
            InfoRequestParameters = new PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints()
                {
                    ShowLocations = true
                }
            }
        };

        PlayFabClientAPI.LoginWithAndroidDeviceID(request, (LoginResult result) =>
        {
            PlayFabId = result.PlayFabId;
            Analytics.SetUserProperty("PlayFabId", PlayFabId);
            // The id is also copied into the game profile, so the profile and the PlayFab session
            // agree on the player id.
            Singleton<GameManager>.Instance.profileUser.idPlayer = PlayFabId;

            // Only an existing account can have cloud data to restore. When the stored first-login
            // flag is still set, it is cleared and GameManager is told to sync, so this happens
            // once per device. A newly created account leaves the flag untouched.
            if (!result.NewlyCreated && Singleton<PlayerDataManager>.Instance.IsFirstLoginPlayfabDeviceID())
            {
                Singleton<PlayerDataManager>.Instance.SaveFirstLoginPlayFabDeviceID(false);
                Singleton<GameManager>.Instance.isSyncFirstLogin = true;
            }

            try
            {
                CountryCode = result.InfoResultPayload.PlayerProfile.Locations[0].CountryCode.ToString().ToLower();
                FlagLoader.CacheFlag(CountryCode);
                FlagLoader.CacheFlag("unknown");
            }
            catch (NullReferenceException e)
            {
                CountryCode = "unknown";
                FlagLoader.CacheFlag(CountryCode);
            }
            finally
            {
                if (resultAction != null)
                {
                    resultAction(result);
                }
            }

        }, errorAction);
    }

    /// <summary>
    /// Logs in with the current Facebook access token, so a Facebook session must already exist:
    /// CurrentAccessToken is read while the request is built. Besides the profile locations it asks
    /// for statistics, avatar URL and display name.
    /// </summary>
    public static void LoginPlayFabByFB(Action<LoginResult> resultAction = null, Action<PlayFabError> errorAction = null)
    {
        LoginWithFacebookRequest request = new LoginWithFacebookRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CreateAccount = true,
            AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,
            InfoRequestParameters = new PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerStatistics = true,
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints()
                {
                    ShowAvatarUrl = true,
                    ShowDisplayName = true,
                    ShowLocations = true
                }
            }
        };

        PlayFabClientAPI.LoginWithFacebook(request,
            (LoginResult result) =>
            {
                PlayFabId = result.PlayFabId;
                Analytics.SetUserProperty("PlayFabId", PlayFabId);
                Singleton<GameManager>.Instance.profileUser.idPlayer = PlayFabId;

                // A new account has nothing in the cloud. An existing one may hold a save that
                // differs from the local one, so the user is asked whether to pull it.
                if (result.NewlyCreated)
                {
                    DebugCustom.LogEditor("(new account)");
                }
                else
                {

                    if (isJustLoginFacebook)
                    {
                        isJustLoginFacebook = false;
                        // The callback given to the dialog runs SysncDataFromCloud, and the second
                        // callback slot is null. The dialog does not block, so the country
                        // handling and resultAction below still run straight away.
                        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Warning, TypeContentPopup.Sync, () =>
                        {
                            SysncDataFromCloud();
                        }, null, Localization.Get("btn_sync"), Localization.Get("btn_keep"), TypeButtonPopup.Orange, TypeButtonPopup.Blue);
                    }
                }

                try
                {
                    CountryCode = result.InfoResultPayload.PlayerProfile.Locations[0].CountryCode.ToString().ToLower();
                    FlagLoader.CacheFlag(CountryCode);
                    FlagLoader.CacheFlag("unknown");
                }
                catch (NullReferenceException e)
                {
                    CountryCode = "unknown";
                    FlagLoader.CacheFlag(CountryCode);
                }
                finally
                {
                    if (resultAction != null)
                    {
                        resultAction(result);
                    }
                }


            }, (PlayFabError error) =>
            {
                if (errorAction != null)
                {
                    errorAction(error);
                }
            });
    }
    /// <summary>
    /// Fetches the PvpPoint leaderboard slice centred on the current player, including display
    /// name, avatar and location for each entry. Without a session it logs in first, then builds an
    /// identical request inside the login callback. A login failure is forwarded by calling
    /// errorAction directly, so callers must supply one.
    /// </summary>
    public static void GetPvpPointLeaderBoardAroundPlayer(int maxResultCount, System.Action<GetLeaderboardAroundPlayerResult> resultAction, Action<PlayFabError> errorAction)
    {
        if (isLoggedIn())
        {
            GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest();
            request.StatisticName = Param_PvpPoint;
            request.MaxResultsCount = maxResultCount;
            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;
            PlayFabClientAPI.GetLeaderboardAroundPlayer(request, resultAction, errorAction);
        }
        else
        {
            LoginPlayfab((LoginResult result) =>
            {
                GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest();
                request.StatisticName = Param_PvpPoint;
                request.MaxResultsCount = maxResultCount;
                request.ProfileConstraints = new PlayerProfileViewConstraints();
                request.ProfileConstraints.ShowDisplayName = true;
                request.ProfileConstraints.ShowAvatarUrl = true;
                request.ProfileConstraints.ShowLocations = true;
                PlayFabClientAPI.GetLeaderboardAroundPlayer(request, resultAction, errorAction);

            }, (PlayFabError error) =>
            {
                errorAction(error);
            });
        }

    }

    /// <summary>
    /// Reads up to maxResultCount PvpPoint entries starting at startPosition. It follows the same
    /// log-in-if-needed pattern as the around-player query, and errorAction is again invoked
    /// directly on login failure.
    /// </summary>
    public static void GetPvpPointLeaderBoard(int startPosition, int maxResultCount, System.Action<GetLeaderboardResult> resultAction, Action<PlayFabError> errorAction)
    {
        if (isLoggedIn())
        {
            GetLeaderboardRequest request = new GetLeaderboardRequest();
            request.StatisticName = Param_PvpPoint;
            request.StartPosition = startPosition;
            request.MaxResultsCount = maxResultCount;
            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;
            PlayFabClientAPI.GetLeaderboard(request, resultAction, errorAction);
        }
        else
        {
            LoginPlayfab((LoginResult result) =>
            {
                GetLeaderboardRequest request = new GetLeaderboardRequest();
                request.StatisticName = Param_PvpPoint;
                request.StartPosition = startPosition;
                request.MaxResultsCount = maxResultCount;
                request.ProfileConstraints = new PlayerProfileViewConstraints();
                request.ProfileConstraints.ShowDisplayName = true;
                request.ProfileConstraints.ShowAvatarUrl = true;
                request.ProfileConstraints.ShowLocations = true;
                PlayFabClientAPI.GetLeaderboard(request, resultAction, errorAction);

            }, (PlayFabError error) =>
            {
                errorAction(error);
            });
        }

    }

    /// <summary>
    /// Runs the parameterless GetSessionInfo cloud function. It converts the function result to a
    /// JSON string and deserializes it into SessionInfo, then calls done with its two integers. An
    /// empty function result calls errorAction with null instead of a PlayFabError, so error
    /// handlers must accept null.
    /// </summary>
    public static void GetSessionInfo(System.Action<int, int> done, System.Action<PlayFabError> errorAction)
    {
        if (isLoggedIn())
        {
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
            {
                FunctionName = Func_GetSessionInfo
            }, result =>
            {
                if (result.FunctionResult == null)
                {
                    if (errorAction != null)
                        errorAction(null);
                }
                else
                {
                    SessionInfo info = JsonConvert.DeserializeObject<SessionInfo>(result.FunctionResult.ToString());

                    if (done != null)
                        done(info.n, info.r);
                }


            }, errorAction);
        }
        else
        {
            // Without a session it logs in first and then runs the same request. The inner reply
            // is named result2 so it does not shadow the login result.
            LoginPlayfab((LoginResult result) =>
            {
                PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
                {
                    FunctionName = Func_GetSessionInfo
                }, result2 =>
                {
                    if (result2.FunctionResult == null)
                    {
                        if (errorAction != null)
                            errorAction(null);
                    }
                    else
                    {
                        SessionInfo info = JsonConvert.DeserializeObject<SessionInfo>(result2.FunctionResult.ToString());

                        if (done != null)
                            done(info.n, info.r);
                    }

                }, errorAction);

            }, (PlayFabError error) =>
            {
                errorAction(error);
            });
        }
    }

    /// <summary>
    /// Gets the server time from PlayFab. done must not be null because it is called without a
    /// check. err is optional and receives no error details.
    /// </summary>
    public static void GetTime(System.Action<DateTime> done, System.Action err = null)
    {
        PlayFab.ClientModels.GetTimeRequest getTimeRequest = new PlayFab.ClientModels.GetTimeRequest();
        PlayFabClientAPI.GetTime(getTimeRequest, resultCallback =>
        {
            done(resultCallback.Time);
        }, error =>
        {
            if (err != null)
            {
                err();
            }
        });
    }

    /// <summary>
    /// Used as the gate in front of every log-in-if-needed method here.
    /// </summary>
    public static bool isLoggedIn()
    {
        return PlayFabClientAPI.IsClientLoggedIn();
    }
    /// <summary>
    /// Runs the GetPlayerInfo cloud function for the given player id and deserializes its result
    /// into a DataSyncClient. A null function result calls errorAction with null. There is no login
    /// check, so a session must already exist.
    /// </summary>
    public static void GetPlayerInfo(string PID, System.Action<DataSyncClient> doneAction,
        System.Action<PlayFab.PlayFabError> errorAction)
    {
        PlayFab.ClientModels.ExecuteCloudScriptRequest request = new PlayFab.ClientModels.ExecuteCloudScriptRequest();
        request.FunctionName = Func_GetPlayerInfo;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param[Param_PID] = PID;
        request.FunctionParameter = param;
        PlayFabClientAPI.ExecuteCloudScript(request, result =>
        {
            if (result.FunctionResult == null)
            {
                if (errorAction != null)
                    errorAction(null);
            }
            else
            {
                DataSyncClient player = JsonConvert.DeserializeObject<DataSyncClient>(result.FunctionResult.ToString());

                if (doneAction != null)
                    doneAction(player);
            }


        }, errorAction);
    }

    /// <summary>
    /// With a session, it uploads the data blob without callbacks, so the outcome is only logged by
    /// HandleUpdatSuccess and HandleUpdateError. Without a session it logs in and then only pushes
    /// the display name, with no data upload in that call.
    /// </summary>
    public static void SyncDataToCloud()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            SyncData();
            SyncDataBigEvent();
        }
        else
        {
            DebugCustom.LogErrorEditor("Chua Login");
            LoginPlayfab((LoginResult result) =>
            {
                PlayfabHelper.UpdateDisplayName(Singleton<GameManager>.Instance.profileUser.username);
            }, null);
        }
    }

    /// <summary>
    /// The user-facing save. It shows the waiting canvas, fires the display name update, then
    /// uploads the data blob. Success hides the canvas and shows the save-success dialog. An upload
    /// error only hides the canvas.
    /// </summary>
    public static void SaveData()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);
            PlayfabHelper.UpdateDisplayName(Singleton<GameManager>.Instance.profileUser.username);
            SyncDataBigEvent();
            SyncData(success =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Save_Success, TypeButtonPopup.Blue);
            }, error =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            });
        }
        else
        {
            // Without a session the same steps run after login. A login failure shows the network
            // error dialog, and the waiting canvas is never shown on that path.
            LoginPlayfab((LoginResult result) =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);
                PlayfabHelper.UpdateDisplayName(Singleton<GameManager>.Instance.profileUser.username);
                SyncDataBigEvent();

                SyncData(success =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Save_Success, TypeButtonPopup.Blue);

                }, error =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                });

            }, error =>
            {
                SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.Network, TypeButtonPopup.Blue);

            });

        }
    }

    /// <summary>
    /// Pulls the DataSync and BigEventData keys for PlayFabId and hands the reply to
    /// HandleSyncMyDataSucess, which replaces local data and reloads. Without a session it logs in
    /// first and also pushes the display name before fetching.
    /// </summary>
    public static void SysncDataFromCloud()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            GetUserDataRequest getRequest = new GetUserDataRequest()
            {
                PlayFabId = PlayFabId,
                Keys = new List<string>()
                {
                    "DataSync",
                    "BigEventData",
                }
            };
            // The waiting canvas is shown before the request, so the success and error handlers
            // can hide it. The callback given with 10f hides the canvas and shows the network
            // dialog.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, delegate ()
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
            }, 10f);
            PlayFabClientAPI.GetUserData(getRequest, HandleSyncMyDataSucess, HandleSyncMyDataError);
        }
        else
        {
            DebugCustom.LogEditor("Chua Login");
            LoginPlayfab((LoginResult result) =>
            {
                DebugCustom.LogEditor("Login playfab success");
                GetUserDataRequest getRequest = new GetUserDataRequest()
                {
                    PlayFabId = PlayFabId,
                    Keys = new List<string>()
                    {
                        "DataSync",
                        "BigEventData",
                    }
                };
                SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, delegate ()
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
                }, 10f);
                UpdateDisplayName(Singleton<GameManager>.Instance.profileUser.username);
                PlayFabClientAPI.GetUserData(getRequest, HandleSyncMyDataSucess, HandleSyncMyDataError);

            }, (PlayFabError error) =>
            {
                DebugCustom.LogEditor("Login playfab fail");
                SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
            });
        }
    }

    /// <summary>
    /// The shared login used by the log-in-if-needed methods. An active Facebook login selects the
    /// Facebook path, and otherwise the device id path is used. Both paths set PlayFabId and
    /// CountryCode before calling resultAction.
    /// </summary>
    public static void LoginPlayfab(System.Action<LoginResult> resultAction, System.Action<PlayFabError> errorAction)
    {
        if (Singleton<GameManager>.Instance.facebookController.IsLogin())
        {
            LoginPlayFabByFB(resultAction, errorAction);
        }
        else
        {
            LoginWithUniqueDeviceId(resultAction, errorAction);
        }

    }

    /// <summary>
    /// Expects the reply to contain the DataSync key, which the indexer requires. The JSON stored
    /// under that key is deserialized into a DataSyncClient, and SynData is called on it before the
    /// current profile is replaced with a fresh Profile. It then hides the waiting canvas, resets
    /// the lobby mode to None and asks LoadingManager to load level 1.
    /// </summary>
    private static void HandleSyncMyDataSucess(GetUserDataResult obj)
    {
        string dataSyncStr = obj.Data["DataSync"].Value;
        DataSyncClient dataSync = JsonConvert.DeserializeObject<DataSyncClient>(dataSyncStr);

        dataSync.SynData();

        Singleton<GameManager>.Instance.profileUser = new Profile();
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.None;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, true);
    }

    /// <summary>
    /// Hides the waiting canvas and logs the PlayFab error message. No dialog is shown to the user.
    /// </summary>
    private static void HandleSyncMyDataError(PlayFabError obj)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        DebugCustom.LogEditor(obj.ErrorMessage);
    }

    /// <summary>
    /// Default callbacks for the parameterless SyncData, which only log the outcome.
    /// </summary>
    private static void HandleUpdatSuccess(UpdateUserDataResult obj)
    {
        DebugCustom.LogEditor("Sync success");
    }
    private static void HandleUpdateError(PlayFabError obj)
    {
        DebugCustom.LogEditor(obj.ErrorMessage);
    }
    /// <summary>
    /// Builds the upload from a new DataSyncClient, after its Init call, serialized to JSON under
    /// the DataSync key. HandleSyncMyDataSucess reads back this same key.
    /// </summary>
    private static void SyncData()
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest();

        System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
        DataSyncClient dataSync = new DataSyncClient();
        dataSync.Init();
        data.Add("DataSync", JsonConvert.SerializeObject(dataSync));
        request.Data = data;
        request.Permission = PlayFab.ClientModels.UserDataPermission.Private;
        PlayFabClientAPI.UpdateUserData(request, HandleUpdatSuccess, HandleUpdateError);
    }

    /// <summary>
    /// Same upload as the parameterless overload, but it reports to the caller's callbacks so
    /// SaveData can update its UI.
    /// </summary>
    private static void SyncData(System.Action<UpdateUserDataResult> actionSuccess, System.Action<PlayFabError> actionError)
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest();

        System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
        DataSyncClient dataSync = new DataSyncClient();
        dataSync.Init();
        data.Add("DataSync", JsonConvert.SerializeObject(dataSync));

        request.Data = data;
        request.Permission = PlayFab.ClientModels.UserDataPermission.Private;
        PlayFabClientAPI.UpdateUserData(request, actionSuccess, actionError);
    }
    #endregion

    /// <summary>
    /// Sets the title id that later PlayFab requests use, so it has to run before any login. The
    /// switch covers both ServerType values and has no default branch.
    /// </summary>
    public static void SetServerType(ServerType type)
    {
        switch (type)
        {
            case ServerType.SERVER_TEST:
                PlayFabSettings.TitleId = "TEST_TITLE_ID";
                break;
            case ServerType.SERVER_LIVE:
                PlayFabSettings.TitleId = "LIVE_TITLE_ID";
                break;
        }
    }

    public enum ServerType
    {
        SERVER_TEST,
        SERVER_LIVE
    }

    /// <summary>
    /// Asks PlayFab to validate a Google Play receipt and signature. On success okAction runs with
    /// the result discarded, so it must not be null. Failures go to errorAction.
    /// </summary>
    public static void VerifyGooglePlayPurchase(string ReceiptJson, string Signature, System.Action okAction, System.Action<PlayFabError> errorAction)
    {
        PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest()
        {
            ReceiptJson = ReceiptJson,
            Signature = Signature
        }, (ValidateGooglePlayPurchaseResult result) =>
        {
            okAction();

        }, errorAction);
    }

    /// <summary>
    /// Validates an iOS receipt with the currency code and the integer purchase price. Success runs
    /// okAction, which must not be null, and the result content is not passed on.
    /// </summary>
    public static void VerifyIosPurchase(string CurrencyCode, int PurchasePrice, string ReceiptData, System.Action okAction, System.Action<PlayFabError> errorAction)
    {
        PlayFabClientAPI.ValidateIOSReceipt(new ValidateIOSReceiptRequest()
        {
            CurrencyCode = CurrencyCode,
            PurchasePrice = PurchasePrice,
            ReceiptData = ReceiptData
        }, (ValidateIOSReceiptResult result) =>
        {
            okAction();

        }, errorAction);
    }

    /// <summary>
    /// Makes sure a session exists, then starts server time tracking and a remote config load
    /// before running action. Any exception from these steps is caught and dropped, so action is
    /// skipped if an earlier step throws. A login failure is ignored too, so action never runs on
    /// that path.
    /// </summary>
    public static void CheckLogin(System.Action action)
    {
        if (isLoggedIn())
        {
            try
            {
                Singleton<ServerTime>.Instance.LogginPlayFab();
                ServerConfigManager.Instance.loadRemoteConfig(success => { });
                action();
            }
            catch (Exception e)
            {

            }
        }
        else
        {
            PlayfabHelper.LoginPlayfab((LoginResult result) =>
            {
                try
                {
                    Singleton<ServerTime>.Instance.LogginPlayFab();
                    ServerConfigManager.Instance.loadRemoteConfig(success => { });
                    action();
                }
                catch (Exception e)
                {

                }
            }, (PlayFabError error) =>
            {

            });
        }
    }

    /// <summary>
    /// Called by SaveData, SyncDataToCloud and SyncEventDataToCloud. Its body is empty, so these
    /// calls send nothing.
    /// </summary>
    private static void SyncDataBigEvent()
    {

    }

    /// <summary>
    /// Follows the same pattern as SyncDataToCloud: with a session it calls SyncDataBigEvent, and
    /// without one it logs in and only pushes the display name.
    /// </summary>
    public static void SyncEventDataToCloud()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            SyncDataBigEvent();
        }
        else
        {
            DebugCustom.LogErrorEditor("Chua Login");
            LoginPlayfab((LoginResult result) =>
            {
                PlayfabHelper.UpdateDisplayName(Singleton<GameManager>.Instance.profileUser.username);
            }, null);
        }
    }

 

    /// <summary>
    /// Starts empty, so the first CountryCode read goes to PlayerPrefs.
    /// </summary>
    private static string _countryCode = string.Empty;

    /// <summary>
    /// Generic form of the PvP leaderboard query for any statistic name. Version is pinned to 1, so
    /// only that version of the statistic is read. A login failure invokes errorAction directly, so
    /// it must not be null.
    /// </summary>
    public static void GetPointLeaderBoard(string statisticName, int startPosition, int maxResultCount,
        Action<PlayFab.ClientModels.GetLeaderboardResult> resultAction, Action<PlayFab.PlayFabError> errorAction)
    {
        if (isLoggedIn())
        {
            var request = new GetLeaderboardRequest();
            request.StatisticName = statisticName;
            request.StartPosition = startPosition;
            request.MaxResultsCount = maxResultCount;
            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;
            request.Version = 1;
            PlayFabClientAPI.GetLeaderboard(request, resultAction, errorAction);
        }
        else
        {
            LoginPlayfab((LoginResult result) =>
            {
                var request = new GetLeaderboardRequest();
                request.StatisticName = statisticName;
                request.StartPosition = startPosition;
                request.MaxResultsCount = maxResultCount;
                request.ProfileConstraints = new PlayerProfileViewConstraints();
                request.ProfileConstraints.ShowDisplayName = true;
                request.ProfileConstraints.ShowAvatarUrl = true;
                request.ProfileConstraints.ShowLocations = true;
                request.Version = 1;
                PlayFabClientAPI.GetLeaderboard(request, resultAction, errorAction);
            }, (PlayFabError error) =>
            {
                errorAction(error);
            });
        }
    }

    /// <summary>
    /// Sends the point to a caller-named cloud function, keyed by the statistic name. For example,
    /// statisticName "Score" with point 50 sends {"Score": 50}. Without a session nothing is sent
    /// and neither callback is called.
    /// </summary>
    public static void UpdatePointLeaderBoard(string functionName, string statisticName, int point,
        Action<PlayFab.ClientModels.ExecuteCloudScriptResult> resultAction = null, Action<PlayFab.PlayFabError> errorAction = null)
    {
        if (isLoggedIn())
        {
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
            request.FunctionName = functionName;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param[statisticName] = point;
            request.FunctionParameter = param;
            PlayFabClientAPI.ExecuteCloudScript(request, resultAction, errorAction);
        }
    }

    /// <summary>
    /// Writes the statistic directly with UpdatePlayerStatistics at version 1. It has no login
    /// check and relies on an existing session.
    /// </summary>
    public static void UpdatePointLeaderBoard_(string statisticName, int point,
        Action<PlayFab.ClientModels.UpdatePlayerStatisticsResult> resultAction, Action<PlayFab.PlayFabError> errorAction)
    {
        PlayFabClientAPI.UpdatePlayerStatistics(new PlayFab.ClientModels.UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate
                {
                    StatisticName = statisticName,
                    Value = point,
                    Version = 1
                }
            }
        }, resultAction, errorAction);
    }

    /// <summary>
    /// Around-player form of GetPointLeaderBoard: it reads any named statistic at version 1,
    /// centred on the current player. It uses the same log-in-if-needed pattern, and errorAction is
    /// called directly on login failure.
    /// </summary>
    public static void GetPointLeaderBoardAroundPlayer(string statisticName, int maxResultCount,
        System.Action<PlayFab.ClientModels.GetLeaderboardAroundPlayerResult> resultAction,
        Action<PlayFab.PlayFabError> errorAction)
    {
        if (isLoggedIn())
        {
            var request = new GetLeaderboardAroundPlayerRequest();
            request.StatisticName = statisticName;
            request.MaxResultsCount = maxResultCount;
            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;
            request.Version = 1;
            PlayFabClientAPI.GetLeaderboardAroundPlayer(request, resultAction, errorAction);
        }
        else
        {
            LoginPlayfab((LoginResult result) =>
            {
                var request = new GetLeaderboardAroundPlayerRequest();
                request.StatisticName = statisticName;
                request.MaxResultsCount = maxResultCount;
                request.ProfileConstraints = new PlayerProfileViewConstraints();
                request.ProfileConstraints.ShowDisplayName = true;
                request.ProfileConstraints.ShowAvatarUrl = true;
                request.ProfileConstraints.ShowLocations = true;
                request.Version = 1;
                PlayFabClientAPI.GetLeaderboardAroundPlayer(request, resultAction, errorAction);
            }, (PlayFabError error) =>
            {
                errorAction(error);
            });
        }
    }
}
