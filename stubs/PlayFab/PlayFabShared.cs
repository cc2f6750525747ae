// Stand-in for the PlayFab client SDK (game server): errors, settings, request/result bases and the SDK's HTTP object.
using System;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    // Only the codes this stand-in answers with.
    public enum PlayFabErrorCode
    {
        NotAuthenticated,
        AccountNotFound,
        InvalidParams,
        InvalidReceipt,
        ContentNotFound
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }
}

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon
    {
    }

    public class PlayFabResultCommon
    {
        public object CustomData;
    }
}

namespace PlayFab.Internal
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }

    // Requests are answered by PlayFabClientAPI on the frame loop; this object only exists for callers that stop its coroutines.
    public class PlayFabHttp : SingletonMonoBehaviour<PlayFabHttp>
    {
    }
}

namespace PlayFab.Json
{
}

namespace PlayFab.Json.Internal
{
}
