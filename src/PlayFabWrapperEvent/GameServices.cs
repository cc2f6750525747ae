/*
 * Connects the game to Facebook, Firebase and PlayFab. It logs the player into PlayFab with the
 * Facebook token when a Facebook session exists and with a device identity otherwise, copies typed
 * PlayerPrefs entries to and from PlayFab user data, and collects friends' public level scores.
 * Start wires the FBManager callbacks and its init observable, and OnInitFB then picks the
 * Facebook or device path. Each login stores the PlayFab ID that later requests use, sets the
 * display name to the form "Name#nnnn" and publishes a LoginEvent on a PlayFabWrapper stream.
 * Cloud sync runs on the shared SyncDataFromCloud flag, a call counter and the UpdateDone flag
 * that upload batches wait on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AOT;
using Facebook.Unity;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;
using PlayFab;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using PlayFabWrapperEvent;
using UniRx;
using Object = System.Object;
using IOFile = System.IO.File;

public partial class GameServices : Singleton<GameServices>
{
    /// <summary>
    /// Keyed by Facebook ID, holding the name and avatar URL from the friend list plus the player's
    /// own entry; HandleGetUserDataSuccess looks up each result here, so an ID missing from it
    /// throws there.
    /// </summary>
    private readonly Dictionary<string, FacebookInfo> friendDictionary = new Dictionary<string, FacebookInfo>();
    public List<string> friends = new List<string>();
    private string PlayFabId;
    public List<JSONNode> listNode;
    private bool SyncDataFromCloud;
    private string advertisingId;
    private string PlayerID;
    private bool UpdateDone;
    public PlayerProfileModel CurrentUserPlayfabProfile { get; private set; }
    public bool First_Facebook_Login { get; private set; }
    public string FbName { get; set; }
    public string AvatarLink { get; set; }
    public bool IsSyncCloudFirstTime { get; set; }
    /// <summary>
    /// Keyed by Facebook ID and filled by HandleGetUserDataSuccess; GetUserData reads only from
    /// this dictionary.
    /// </summary>
    public Dictionary<string, FriendData> dicFriendData = new Dictionary<string, FriendData>();

    /// <summary>
    /// Loads the texture from Resources on every access; the `as` cast yields null if the asset is
    /// missing or is not a Texture2D.
    /// </summary>
    private static Texture2D defaultAvatar
    {
        get
        {
            var spr = Resources.Load("avatar") as Texture2D;
            return spr;
        }
    }

    private static Texture2D defaultFlag
    {
        get
        {
            var spr = Resources.Load("flag") as Texture2D;
            return spr;
        }
    }

    public FBManager fbManager = new FBManager();
    /// <summary>
    /// Device logins publish their LoginEvent on this wrapper, which SyncCloudDataFirstTime
    /// subscribes to; Facebook logins publish on _mobilePlayFabWrapper instead.
    /// </summary>
    private readonly PlayFabWrapper _playFabWrapper = new PlayFabWrapper();
    private readonly PlayFabWrapper _mobilePlayFabWrapper = new PlayFabWrapper();
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    public override void Awake()
    {
        base.Awake();
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseAnalytics.SetUserProperty("last_login", DateTime.Now.DayOfYear.ToString());
        FirebaseAnalytics.SetUserId(AppsFlyer.getAppsFlyerId());
        // The result is only logged here; nothing below waits for the dependencies to become
        // available.
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
        }
    }

    private void Start()
    {
        // All three FBManager callbacks and the init subscription are attached before FirstInit is
        // called, so they are in place before initialization starts.
        fbManager.GetAllFriendsSuccessAction += GenerateFriendList;
        fbManager.LoginResultSuccessAction += () =>
        {
            // Setting this flag makes the next SyncDataToCloud run clear it instead of uploading
            // PlayerPrefs.
            SyncDataFromCloud = true;
            fbManager.GetAllFriends();
            fbManager.GetAvatarLink();
            LoginPlayFabByFB();
            LoadAvatar();
        };
        fbManager.LoginResultFailAction += OnFBLoginErrorAction;
        fbManager.InitObservable()
                 .Subscribe(OnInitFB)
                 .AddTo(this);
        fbManager.FirstInit();
    }

    public FriendData GetUserData(string facebookId)
    {
        Debug.Log("GetUserData " + facebookId + "    " + dicFriendData.Count);
        // Returns null when the friend's PlayFab data has not arrived yet or the friend has no
        // linked PlayFab account.
        FriendData data;
        if (dicFriendData.TryGetValue(facebookId, out data))
        {
            Debug.Log("GetUserData find in dicFriendData");
            return data;
        }

        Debug.LogError("Get From Cache ");
        return null;
    }

    public void SysncDataFromCloud()
    {
        var getUserDataRequest = new GetUserDataRequest
        {
            PlayFabId = PlayFabId
        };
        PlayFabClientAPI.GetUserData(getUserDataRequest, HandleSyncMyDataSucess, HandleSyncMyDataError);
    }

    /// <summary>
    /// Outside the cloud-pull case, an upload coroutine starts only on every sync_frequent-th call,
    /// and any earlier one is stopped first.
    /// </summary>
    public void SyncData()
    {
        if (!SyncDataFromCloud)
        {
            // With sync_frequent = 3 and _syncTime starting at 0: call 1 sees 0, starts a sync and
            // ends at 1; calls 2 and 3 see 1 and 2 and skip; call 4 sees 3, starts, and resets.
            // Syncs therefore start on calls 1, 4, 7 and so on.
            if (_syncTime % sync_frequent == 0)
            {
                if (syncDataCorroutine != null)
                {
                    StopCoroutine(syncDataCorroutine);
                }

                // On every sync except the first, all PlayFabHttp coroutines are stopped, which
                // also ends any PlayFab request still in flight.
                if (!isFirstOpen)
                {
                    PlayFab.Internal.SingletonMonoBehaviour<PlayFab.Internal.PlayFabHttp>.instance.StopAllCoroutines();
                }

                isFirstOpen = false;

                syncDataCorroutine = StartCoroutine(SyncDataToCloud());
                _syncTime = 0;
            }

            _syncTime++;
        }
        else
        {
            // When SyncDataFromCloud is set, the counter is bypassed and SyncDataToCloud is
            // restarted at once; that run only clears the flag.
            if (syncDataCorroutine != null)
            {
                StopCoroutine(syncDataCorroutine);
            }

            syncDataCorroutine = StartCoroutine(SyncDataToCloud());
        }
    }

    private Coroutine syncDataCorroutine;

    private bool isFirstOpen = true;
    private int _syncTime;

    #region Login PlayFab

    /// <summary>
    /// Picks the login path from the current Facebook session state and passes both callbacks
    /// through unchanged.
    /// </summary>
    private void LoginDeviceOrFacebook(Action loginSuccessAction = null, Action<PlayFabError> loginErrorAction = null)
    {
        if (fbManager.IsLogin)
        {
            LoginPlayFabByFB(loginSuccessAction, loginErrorAction);
        }
        else
        {
            LoginPlayFabByDevice(loginSuccessAction, loginErrorAction);
        }
    }

    #endregion

    #region Push notification

    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
        // Passes each new Firebase messaging token to AppsFlyer for uninstall tracking.
        AppsFlyer.updateServerUninstallToken(token.Token);
    }

    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }

    #endregion

    #region Login ans Save and Load

    private void DebugLog(string s)
    {
        UnityEngine.Debug.LogError(s);
    }

    private void GenerateFriendList(List<JSONNode> friendListNode)
    {
        listNode = new List<JSONNode>(friendListNode);
    }

    /// <summary>
    /// Reads AccessToken.CurrentAccessToken, so a Facebook login must have finished first.
    /// CreateAccount makes PlayFab create an account for an unknown Facebook user, and the result
    /// carries the profile and statistics requested below.
    /// </summary>
    private void LoginPlayFabByFB(Action loginSuccessAction = null, Action<PlayFabError> loginErrorAction = null)
    {
        var loginWithFacebookRequest = new LoginWithFacebookRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CreateAccount = true,
            AccessToken = AccessToken.CurrentAccessToken.TokenString,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
            {
                GetPlayerStatistics = true,
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints
                {
                    ShowAvatarUrl = true,
                    ShowDisplayName = true,
                    ShowLocations = true
                }
            }
        };

        // PlayFabId is stored before anything else because every later request in this class uses
        // it.
        PlayFabClientAPI.LoginWithFacebook(loginWithFacebookRequest, result =>
        {
            PlayFabId = result.PlayFabId;
            PlayerID = PlayFabId;
            LoadMyFlag();
            
            Debug.Log($"Got PlayFabID: {PlayFabId}");
            if (result.NewlyCreated)
            {
                Debug.Log("(new account)");
                if (First_Facebook_Login)
                {
                    First_Facebook_Login = false;

                    Debug.LogError(" Thong bao nhan thuong lan dau dang nhap ");
                }
            }
            else
            {
                // listNode is set only when FBManager delivers the friend list; if it has not
                // arrived yet, friend data is not built during this login.
                if (listNode != null)
                {
                    OnGetFriendSuccess(listNode);
                }

                StartCoroutine(SyncScoreToCloud());

                SyncData();

                GetMyScore();
            }

            // Runs for both new and existing accounts, but it returns early unless
            // CurrentUserPlayfabProfile is already set.
            UpdatePlayfabProfile();

            // The caller's success action runs after the event is published, so stream subscribers
            // see the login first.
            _mobilePlayFabWrapper.OnEventStream(new LoginEvent(result));
            
            if (loginSuccessAction != null)
            {
                loginSuccessAction();
            }
        }, error =>
        {
            Debug.Log("Error logging in player with Facebook:");
            Debug.Log(error.ErrorMessage);
            if (loginErrorAction != null)
            {
                loginErrorAction.Invoke(error);
            }
        });
    }

    /// <summary>
    /// PlayfabUtils builds and sends the device login request; the result payload is expected to
    /// include the player profile for existing accounts.
    /// </summary>
    private void LoginPlayFabByDevice(Action loginSuccessAction = null, Action<PlayFabError> loginErrorAction = null)
    {
        var common = PlayfabUtils.GetPlayfabWithMobileRequest();

        PlayfabUtils.LoginPlayfabWithMobileRequest(
            common,
            result =>
            {
                PlayFabId = result.PlayFabId;
                PlayerID = PlayFabId;

                // A new account has no profile in the payload, so a local one with an empty
                // display name is made; UpdatePlayfabGuestProfile then assigns "Guest#nnnn".
                CurrentUserPlayfabProfile = result.NewlyCreated 
                    ? new PlayerProfileModel { PlayerId = PlayFabId, DisplayName = string.Empty } 
                    : result.InfoResultPayload.PlayerProfile;
                
                LoadMyFlag();
                
                UpdatePlayfabGuestProfile();

                _playFabWrapper.OnEventStream(new LoginEvent(result));
                
                if (loginSuccessAction != null)
                {
                    loginSuccessAction();
                }
            },
            error =>
            {
                Debug.Log("Error logging in guest");
                Debug.Log(error.ErrorMessage);
                
                // Failures are published too, as LoginEvent with IsSuccess false, so stream
                // subscribers can tell them from successes.
                _playFabWrapper.OnEventStream(new LoginEvent(error));
                
                if (loginErrorAction != null)
                {
                    loginErrorAction.Invoke(error);
                }
            });
    }

    /// <summary>
    /// Needs a Facebook session, a PlayFab client login and a cached profile. It sends the avatar
    /// URL with no callbacks, then renames the player to FbName unless the stored name already has
    /// the form FbName#digits.
    /// </summary>
    private void UpdatePlayfabProfile()
    {
        if (!fbManager.IsLogin || !PlayFabClientAPI.IsClientLoggedIn() || CurrentUserPlayfabProfile == null)
            return;

        var request = new UpdateAvatarUrlRequest { ImageUrl = AvatarLink };
        PlayFabClientAPI.UpdateAvatarUrl(request, null, null);

        if (string.IsNullOrEmpty(CurrentUserPlayfabProfile.DisplayName))
        {
            UpdateUserPlayfabDisplayName(FbName);
            return;
        }

        // The pattern matches a trailing "#" plus digits. For "Alice#1234" the split gives
        // ["Alice", ""] (length 2) and "Alice" is compared with FbName. For "Alice", with no
        // suffix, the length is 1 and the name is always replaced.
        var splitName = Regex.Split(CurrentUserPlayfabProfile.DisplayName, "#\\d+$");

        if (splitName.Length > 1)
        {
            if (string.CompareOrdinal(splitName[0], FbName) != 0)
                UpdateUserPlayfabDisplayName(FbName);
        }
        else
        {
            UpdateUserPlayfabDisplayName(FbName);
        }
    }

    /// <summary>
    /// Same rule as UpdatePlayfabProfile with the fixed base "Guest": it renames only when the name
    /// is empty, has no "#digits" suffix, or has a different base.
    /// </summary>
    private void UpdatePlayfabGuestProfile()
    {
        if (CurrentUserPlayfabProfile == null)
            return;

        const string guestName = "Guest";

        if (string.IsNullOrEmpty(CurrentUserPlayfabProfile.DisplayName))
        {
            UpdateUserPlayfabDisplayName(guestName);
            return;
        }

        var splitName = Regex.Split(CurrentUserPlayfabProfile.DisplayName, "#\\d+$");

        if (splitName.Length > 1)
        {
            if (string.CompareOrdinal(splitName[0], guestName) != 0)
                UpdateUserPlayfabDisplayName(guestName);
        }
        else
        {
            UpdateUserPlayfabDisplayName(guestName);
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the suffix is a four-digit number
    /// from 1000 to 9999, e.g. "Guest#4821". The cached profile takes the name PlayFab returns only
    /// on success.
    /// </summary>
    private void UpdateUserPlayfabDisplayName(string displayName)
    {
        var request = new UpdateUserTitleDisplayNameRequest
            { DisplayName = $"{displayName}#{UnityEngine.Random.Range(1000, 10000)}" };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result =>
        {
            CurrentUserPlayfabProfile.DisplayName = result.DisplayName;
        }, null, null);
    }

    private void GetMyScore()
    {
    }

    private void HandleMyDataSucess(GetUserDataResult obj)
    {
    }

    private void HandleMyDataError(PlayFabError obj)
    {
    }

    /// <summary>
    /// Only waits until an UpdateUserData call has reported back through HandleUpdatSuccess or
    /// HandleUpdateError.
    /// </summary>
    private IEnumerator SyncScoreToCloud()
    {
        yield return new WaitUntil(() => { return UpdateDone; });
    }

    /// <summary>
    /// Does nothing unless the PlayFab client is logged in. After a cloud pull it only clears
    /// SyncDataFromCloud, so fresh cloud data is not overwritten; otherwise it uploads PlayerPrefs
    /// in batches.
    /// </summary>
    private IEnumerator SyncDataToCloud()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (SyncDataFromCloud)
            {
                SyncDataFromCloud = false;
            }
            else
            {
                Debug.LogError("Load List Key data tu day");
                var listkey = string.Empty;


                var keys = listkey.Split(',');

                var request = new UpdateUserDataRequest();
                var Data = new Dictionary<string, string>();

                var ix = 0;
                // ix increases once per key, and grouping by num / 10 splits the keys into batches
                // of at most 10 in their original order: 23 keys give batches of 10, 10 and 3.
                var query =
                    keys
                        .Select(delegate (string s)
                        {
                            var i = s;
                            return new {s = i, num = ix++};
                        })
                        .GroupBy(a => a.num / 10,
                            a => a.s)
                        .Select(a => a.ToArray())
                        .ToArray();
                
            
                
                var results = query;

                Debug.LogError("Total " + keys.Length);

                foreach (var arr in results)
                {
                    foreach (var keyName in arr)
                    {
                        var key = keyName;
                        // Keys have the form "Type:PrefName", with Type being Int, Str or Flo.
                        // Keys without a colon are skipped, and keys whose pref is not stored
                        // locally are skipped by the continue below.
                        if (key.Contains(":"))
                        {
                            string[] keyCore = key.Split(':');
                            var keyType = keyCore[0];
                            var keyValue = keyCore[1];
                            var settingValue = string.Empty;
                            if (!PlayerPrefs.HasKey(keyValue))
                            {
                                continue;
                            }
                            else
                            {
                                if (keyType.Equals("Int"))
                                {
                                    settingValue = PlayerPrefs.GetInt(keyValue).ToString();
                                }
                                else if (keyType.Equals("Str"))
                                {
                                    settingValue = PlayerPrefs.GetString(keyValue);
                                }
                                else if (keyType.Equals("Flo"))
                                {
                                    // Floats are written with the invariant culture so
                                    // HandleSyncMyDataSucess can parse them back with the same
                                    // culture.
                                    settingValue = PlayerPrefs.GetFloat(keyValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }

                            // The full "Type:PrefName" string is used as the PlayFab key, so the
                            // download side can recover both the type and the pref name. An
                            // unknown type adds an empty value.
                            Data.Add(key, settingValue);
                        }
                    }

                    Debug.LogError("Rquest  " + Data.Count);
                    request.Data = Data;

                    // Private permission keeps these entries out of HandleGetUserDataSuccess,
                    // which reads only public entries as level scores.
                    request.Permission = UserDataPermission.Private;
                    PlayFabClientAPI.UpdateUserData(request, HandleUpdatSuccess, HandleUpdateError);
                    // Each batch waits for UpdateDone before the shared dictionary is cleared and
                    // refilled for the next batch.
                    yield return new WaitUntil(() => { return UpdateDone; });
                    Data.Clear();
                }
            }
        }
    }

    /// <summary>
    /// All three collections are cleared first because Dictionary.Add throws on a duplicate key.
    /// The player's own Facebook ID is added last so the lookup also covers them.
    /// </summary>
    private void OnGetFriendSuccess(List<JSONNode> friendListNode)
    {
        dicFriendData.Clear();
        friendDictionary.Clear();
        friends.Clear();

        foreach (var fb in friendListNode)
        {
            friends.Add(fb["id"].Value);
            friendDictionary.Add(fb["id"].Value,
                new FacebookInfo {Name = fb["name"].Value, Avatar = fb["picture"]["data"]["url"].Value});
        }

        friends.Add(AccessToken.CurrentAccessToken.UserId);
        friendDictionary.Add(AccessToken.CurrentAccessToken.UserId,
            new FacebookInfo {Name = FbName, Avatar = AvatarLink});
        var request = new GetPlayFabIDsFromFacebookIDsRequest {FacebookIDs = friends};
        // Resolves every Facebook ID at once; the results arrive in HandleGetPlayFabIDsSuccess.
        PlayFabClientAPI.GetPlayFabIDsFromFacebookIDs(request, HandleGetPlayFabIDsSuccess, HandleGetPlayFabIDsError);
    }

    /// <summary>
    /// Sends one GetUserData request per friend who has a linked PlayFab account and passes the ID
    /// pair as CustomData, so each response can be matched to its Facebook ID.
    /// </summary>
    private void HandleGetPlayFabIDsSuccess(GetPlayFabIDsFromFacebookIDsResult obj)
    {
        var request = new GetUserDataRequest();
        foreach (var facebookPlayFabIdPair in obj.Data)
        {
            if (string.IsNullOrEmpty(facebookPlayFabIdPair.PlayFabId))
                continue;
            request.PlayFabId = facebookPlayFabIdPair.PlayFabId;
            PlayFabClientAPI.GetUserData(request, HandleGetUserDataSuccess, HandleGetUserDataError,
                facebookPlayFabIdPair);
        }
    }

    /// <summary>
    /// Builds a FriendData from the cached name and avatar plus the friend's public entries. Each
    /// public value must parse as an int, because int.Parse throws otherwise.
    /// </summary>
    private void HandleGetUserDataSuccess(GetUserDataResult obj)
    {
        var facebookPlayFabIdPair = (FacebookPlayFabIdPair)obj.CustomData;
        var facebookData = friendDictionary[facebookPlayFabIdPair.FacebookId];
        var levelScores = new List<LevelScore>();
        foreach (var data in obj.Data)
        {
            if (data.Value.Permission == UserDataPermission.Public)
            {
                var score = int.Parse(data.Value.Value);
                levelScores.Add(new LevelScore {LevelName = data.Key, Score = score});
            }
        }

        var model = new FriendData
        {
            facebookID = facebookPlayFabIdPair.FacebookId,
            Avatar = facebookData.Avatar,
            Name = facebookData.Name,
            levelScore = levelScores
        };

        // The first result for a Facebook ID stays in the dictionary; a later model is still saved
        // but does not replace the cached one.
        if (!dicFriendData.ContainsKey(facebookPlayFabIdPair.FacebookId))
        {
            dicFriendData.Add(facebookPlayFabIdPair.FacebookId, model);
        }

        model.Save();
    }


    private void HandleGetUserDataError(PlayFabError obj)
    {
        UnityEngine.Debug.LogError(obj.ErrorMessage);
    }

    private void HandleGetPlayFabIDsError(PlayFabError obj)
    {
        UnityEngine.Debug.LogError(obj.ErrorMessage);
    }

    /// <summary>
    /// Writes one level score as a public key/value pair, which is the form
    /// HandleGetUserDataSuccess reads for friends. It does nothing while logged out.
    /// </summary>
    private void SaveMyScore(string levelName, int score)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            var request = new UpdateUserDataRequest();
            var Data = new Dictionary<string, string>
            {
                {levelName, score.ToString()}
            };

            request.Data = Data;
            request.Permission = UserDataPermission.Public;
            PlayFabClientAPI.UpdateUserData(request, HandleUpdatSuccess, HandleUpdateError, null);
        }
    }

    /// <summary>
    /// The error handler also sets UpdateDone, so a failed batch still lets SyncDataToCloud
    /// continue.
    /// </summary>
    private void HandleUpdatSuccess(UpdateUserDataResult obj)
    {
        UpdateDone = true;
    }

    private void HandleUpdateError(PlayFabError obj)
    {
        UpdateDone = true;
        UnityEngine.Debug.LogError(obj.ErrorMessage);
    }

    /// <summary>
    /// Restores "Type:PrefName" entries into PlayerPrefs. Unknown types and keys without a colon
    /// are ignored, and a value that does not parse for its type throws.
    /// </summary>
    private void HandleSyncMyDataSucess(GetUserDataResult obj)
    {
        foreach (var data in obj.Data)
        {
            if (data.Key.Contains(":"))
            {
                string[] keyCore = data.Key.Split(':');
                var keyType = keyCore[0];
                var keyValue = keyCore[1];
                if (keyType.Equals("Int"))
                {
                    var valueNumber = int.Parse(data.Value.Value);
                    PlayerPrefs.SetInt(keyValue, valueNumber);
                }
                else if (keyType.Equals("Str"))
                {
                    PlayerPrefs.SetString(keyValue, data.Value.Value);
                }
                else if (keyType.Equals("Flo"))
                {
                    var floatValue = float.Parse(data.Value.Value, System.Globalization.CultureInfo.InvariantCulture);
                    PlayerPrefs.SetFloat(keyValue, floatValue);
                }
            }
        }

        UnityEngine.Debug.LogError(" Thogn bao Dong Bo Thanh Cong");
    }

    private void HandleSyncMyDataError(PlayFabError obj)
    {
    }

    /// <summary>
    /// On the first cloud sync it subscribes to device login events, then logs in. A successful
    /// login of an existing account triggers a cloud-flagged sync and disposes the subscription. On
    /// later runs the sync is simply passed as the login success action.
    /// </summary>
    private void SyncCloudDataFirstTime()
    {
        if (!IsSyncCloudFirstTime)
        {
            _playFabWrapper.EventStream<LoginEvent>()
                .Subscribe(@event =>
                {
                    if (!@event.IsSuccess)
                        return;
                    
                    IsSyncCloudFirstTime = true;
                    // A newly created account has no cloud data, so no sync is started for it.
                    if(@event.Result.NewlyCreated)
                        return;
                    
                    SyncDataFromCloud = true;
                    SyncData();
                    _disposables.Clear();
                })
                .AddTo(_disposables);
            
            LoginPlayFabByDevice();
        }
        else
        {
            LoginPlayFabByDevice(SyncData);
        }
    }

    /// <summary>
    /// Starts DownloadAvatar on the given MonoBehaviour, because static methods cannot run
    /// coroutines themselves.
    /// </summary>
    private static void DownloadOrCache(MonoBehaviour mono, string url, string file_id, Action<Texture2D> OnComplete,
        Action OnError)
    {
        mono.StartCoroutine(DownloadAvatar(mono, url, file_id, OnComplete, OnError));
    }

    /// <summary>
    /// getCachedWWW has already started its own coroutine on the same WWW; this one waits on it too
    /// and then runs exactly one of the callbacks, whichever is non-null.
    /// </summary>
    private static IEnumerator DownloadAvatar(MonoBehaviour mono, string url, string fileID,
        Action<Texture2D> OnComplete, Action OnError)
    {
        var www = getCachedWWW(mono, url, fileID);
        yield return www;

        if (www.error == null)
        {
            if (OnComplete != null)
            {
                OnComplete(www.texture);
            }
        }
        else
        {
            if (OnError != null)
            {
                OnError();
            }
        }
    }

    /// <summary>
    /// The cache file name is the Base64 of the UTF-8 file ID, or of "temp" when the ID is empty,
    /// so different IDs map to different files under persistentDataPath.
    /// </summary>
    private static WWW getCachedWWW(MonoBehaviour mono, string url, string fileID)
    {
        string fileName;
        if (string.IsNullOrEmpty(fileID))
        {
            fileName = "temp";
        }
        else
        {
            fileName = fileID;
        }

        var path = Application.persistentDataPath;
        path = path + "/" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fileName));

        bool isdowload = false;

        var fullpath = path;

        WWW www;
        var fistime = false;
        fistime = IOFile.Exists(fullpath);
        // A cached file older than 24 hours by its UTC write time counts as missing, so it is
        // downloaded again.
        if (fistime)
        {
            var time = IOFile.GetLastWriteTimeUtc(fullpath);

            var nowtime = DateTime.UtcNow;
            var deltatime = nowtime.Subtract(time).TotalHours;
            if (deltatime > 24)
            {
                fistime = false;
            }
        }

        if (fistime)
        {
            //# If file already exist, load it from disk
            var wwwPath = "file://" + fullpath;
            www = new WWW(wwwPath);
        }
        else
        {
            //# If file doesn't exist, load a file from the web
            isdowload = true;
            www = new WWW(url);
        }

        // doLoad decides what happens to the cache file after the load finishes, while the caller
        // gets the same WWW to wait on.
        mono.StartCoroutine(doLoad(www, path, isdowload));
        return www;
    }

    /// <summary>
    /// After a web load succeeds, the bytes are written to the cache path. If loading from disk
    /// fails, the cached file is deleted so the next call downloads it again.
    /// </summary>
    private static IEnumerator doLoad(WWW www, string filePath, bool web)
    {
        yield return www;

        //# If download was a success, save the file to disk
        if (www.error == null)
        {
            if (web)
            {
                IOFile.WriteAllBytes(filePath, www.bytes);
            }
        }
        else
        {
            if (!web)
            {
                IOFile.Delete(filePath);
            }
        }
    }

    #endregion

    private void OnFBLoginErrorAction(string obj)
    {
    }

    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    private int sync_frequent = 3;

    /// <summary>
    /// Runs when FBManager reports initialization. With a Facebook session it loads friends and
    /// avatar and logs into PlayFab through Facebook, syncing on success; otherwise it takes the
    /// device login path.
    /// </summary>
    private void OnInitFB(Unit unit)
    {
        if (fbManager.IsLogin)
        {
            fbManager.GetAllFriends();
            fbManager.GetAvatarLink();
            LoadAvatar();
            LoginPlayFabByFB(SyncData);
        }
        else
        {
            SyncCloudDataFirstTime();
        }
    }
}

namespace PlayFabWrapperEvent
{
    /// <summary>
    /// Carries the result of a PlayFab login through the wrapper event stream. Each constructor
    /// sets exactly one of Result and Error, and IsSuccess tells which one.
    /// </summary>
    public class LoginEvent : IPlayFabEvent
    {
        public LoginTypeEnum loginType;
        public bool IsSuccess { get; private set; }
        public PlayFabError Error { get; private set; }
        public LoginResult Result { get; private set; }

        public LoginEvent(LoginResult result)
        {
            IsSuccess = true;
            Result = result;
        }

        public LoginEvent(PlayFabError error)
        {
            IsSuccess = false;
            Error = error;
        }
    }
}
