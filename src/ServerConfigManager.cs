/*
 * Singleton that supplies the current ServerConfig. It loads a stored JSON copy from PlayerPrefs,
 * or builds and saves defaults. loadRemoteConfig reads PlayFab's ServerConfigVersion title value
 * and downloads the ServerConfig title value only when that number is above the local version.
 * After each deserialization the manager calls GenaralConfig.ReloadConfig, because the JSON does
 * not carry the Firebase star table. PlayFab requests are asynchronous, so results arrive only
 * through the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SkyForce;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;

public class ServerConfigManager
{
    /// <summary>
    /// Stamped into defaultConfig, so a device with no stored config compares the remote version
    /// against this number.
    /// </summary>
    public static int version = 40;
    /// <summary>
    /// PlayerPrefs key for the stored JSON. Changing the suffix makes each device ignore its old
    /// entry and start again from defaultConfig.
    /// </summary>
    public static string SERVERCONFIG = "SERVERCONFIG_" + 82;
    private static ServerConfigManager _manager;

    /// <summary>
    /// localConfig is the stored or default copy. remoteConfig is set only by loadRemoteConfig, and
    /// after that succeeds both fields refer to the same object.
    /// </summary>
    private ServerConfig localConfig;
    private ServerConfig remoteConfig;
    public LevelConfig levelConfig;
    /// <summary>
    /// Written by getRemoteVersion and by getRemoteVersionReviewIOS.
    /// </summary>
    private int remoteVersion;

    #region singleton

    private ServerConfigManager()
    {
    }

    /// <summary>
    /// Created lazily on first access; the private constructor makes this property the only way to
    /// get an instance.
    /// </summary>
    public static ServerConfigManager Instance
    {
        get
        {
            if (_manager == null)
            {
                _manager = new ServerConfigManager();
            }

            return _manager;
        }
    }

    #endregion

    #region LOAD CONFIG

    /// <summary>
    /// Loads the local config first if needed; the result is the version field inside the stored
    /// JSON, not the code constant.
    /// </summary>
    private int getLocalVersion()
    {
        if (localConfig == null)
        {
            loadLocalConfig();
        }

        return localConfig.version;
    }

    private void loadLocalConfig()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, which is treated as a
        // first run.
        string json = PlayerPrefs.GetString(SERVERCONFIG);
        if (string.IsNullOrEmpty(json))
        {
            localConfig = ServerConfig.defaultConfig();
            // Defaults are saved at once, so later launches read this stored JSON and later
            // changes to defaultConfig do not reach this device.
            json = JsonConvert.SerializeObject(localConfig);
            PlayerPrefs.SetString(SERVERCONFIG, json);
        }
        else
            localConfig = JsonConvert.DeserializeObject<ServerConfig>(json);
        // Runs on both paths because the star table lives in private GenaralConfig fields that the
        // JSON does not carry.
        localConfig.genaralConfig.ReloadConfig();
    }

    /// <summary>
    /// Stores the parsed ServerConfigVersion in remoteVersion and reports the outcome through
    /// doneCallback; the value must be an integer string for Int32.Parse.
    /// </summary>
    private void getRemoteVersion(Action<bool> doneCallback)
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
                {
                    Keys = new List<string>()
                    {
                        "ServerConfigVersion"
                    }
                },
                (result) =>
                {
                    remoteVersion = Int32.Parse(result.Data["ServerConfigVersion"]);
                    doneCallback(true);
                },
                (error) => { doneCallback(false); },
                null
            );
    }
    
    /// <summary>
    /// Works like getRemoteVersion for a key the caller chooses. It also overwrites remoteVersion,
    /// passes the parsed number to doneCallback, and calls errorCallback on a PlayFab error.
    /// </summary>
    public void getRemoteVersionReviewIOS(string key,Action<int> doneCallback,Action errorCallback)
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
                {
                    Keys = new List<string>()
                    {
                        key
                    }
                },
                (result) =>
                {
                    remoteVersion = Int32.Parse(result.Data[key]);
                    doneCallback(remoteVersion);
                },
                (error) => { errorCallback(); },
                null
            );
    }
    
    /// <summary>
    /// Makes a version request, then downloads the full config only when the remote number is
    /// greater than the local one. doneCallback(true) means a usable config is in place either way.
    /// false means a PlayFab request failed, and Config keeps returning the local copy.
    /// </summary>
    public void loadRemoteConfig(Action<bool> doneCallback)
    {
        getRemoteVersion((isSuccess) =>
        {
            if (isSuccess)
            {
                // For example, local 40 with remote 40 keeps the local copy, while remote 41
                // downloads.
                if (remoteVersion <= getLocalVersion())
                {
                    //không cần thay đổi config
                    remoteConfig = localConfig;
                    doneCallback(true);
                }
                else
                {
                    PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
                            {
                                Keys = new List<string>()
                                {
                                    "ServerConfig"
                                }
                            },
                            (result) =>
                            {
                                string json = result.Data["ServerConfig"];

                                // The downloaded JSON's own version field becomes the local
                                // version next time. If ServerConfigVersion is 41 but the JSON
                                // holds 40, the next check sees 41 > 40 and downloads again.
                                remoteConfig = JsonConvert.DeserializeObject<ServerConfig>(json);
                                remoteConfig.genaralConfig.ReloadConfig();
                                localConfig = remoteConfig;
                                // Saves the raw string as received, so the next launch
                                // deserializes exactly what the server sent.
                                PlayerPrefs.SetString(SERVERCONFIG, json);
                                doneCallback(true);
                            },
                            (error) => { doneCallback(false); },
                            null
                        );
                }
            }
            else
            {
                doneCallback(false);
            }
        });
    }

    /// <summary>
    /// Fetches one title data value as a raw string and leaves parsing to doneCallback;
    /// errorCallback gets no error details.
    /// </summary>
    public void loadTitleData(string key, Action<string> doneCallback, Action errorCallback)
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
                {
                    Keys = new List<string>()
                    {
                        key
                    }
                },
                (result) =>
                {
                    string json = result.Data[key];
                    doneCallback(json);
                },
                (error) => { errorCallback(); },
                null
            );
    }

    /// <summary>
    /// Prefers the downloaded config and otherwise returns the local one, loading it from
    /// PlayerPrefs or defaults on first access.
    /// </summary>
    public ServerConfig Config
    {
        get
        {
            if (remoteConfig != null)
            {
                return remoteConfig;
            }

            if (localConfig == null)
            {
                loadLocalConfig();
            }

            return localConfig;
        }
    }

    /// <summary>
    /// Null until loadRemoteConfig succeeds; unlike Config, it never loads anything.
    /// </summary>
    public ServerConfig RemoteConfig => remoteConfig;

    #endregion

    #region LOAD CONFIG OTHER FILE

    public void loadLevelConfig()
    {
    }

    #endregion
}
