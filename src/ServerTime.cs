/*
 * Keeps a server clock from PlayFab: after a fetch, GetTime adds the real seconds elapsed since
 * it; before one, it starts a login or fetch and returns DateTime.MinValue.
 */
using System;
using UnityEngine;

[Singleton("ServerTime", true)]
public class ServerTime : Singleton<ServerTime>
{
    public DateTime currentTimeServer;
    public bool isHasTimeServer;
    private float timeFetchedServer;

    public override void Awake()
    {
        base.Awake();
        // Only the surviving copy initialises; a duplicate destroyed by base.Awake skips it.
        if (!isDestroy)
        {
            ServerTime.Instance.Init();
        }
    }

    public void LogginPlayFab()
    {
        // Logs in first when needed, and CallBackLogin then requests the time; otherwise the time
        // is requested directly.
        if (!PlayfabHelper.isLoggedIn())
        {
            PlayfabHelper.LoginPlayfab(CallBackLogin, Error);
        }
        else
        {   
            PlayfabHelper.GetTime(delegate(DateTime time)
            {
                currentTimeServer = time;
                // The fetch moment is recorded so GetTime can advance the time without refetching.
                timeFetchedServer = Time.realtimeSinceStartup;
                isHasTimeServer = true;
            }, delegate()
            {
                // The failure callback leaves any earlier time in place.
                if (!isHasTimeServer)
                {
                    isHasTimeServer = false;
                }
            });
        }
    }

    void CallBackLogin(PlayFab.ClientModels.LoginResult result)
    {
        PlayfabHelper.GetTime(delegate(DateTime time)
        {
            currentTimeServer = time;
            timeFetchedServer = Time.realtimeSinceStartup;
            isHasTimeServer = true;
        }, delegate()
        {
            if (!isHasTimeServer)
            {
                isHasTimeServer = false;
            }
        });
    }

    void Error(PlayFab.PlayFabError err)
    {
    }

    public DateTime GetTime()
    {
        if (isHasTimeServer)
        {
            // Adds seconds since the fetch to the fetched server time; e.g. 12:00:00 plus 30 gives
            // 12:00:30.
            return currentTimeServer.AddSeconds(Time.realtimeSinceStartup - timeFetchedServer);
        }
        else
        {
            // Each call without a time starts another request, and callers get MinValue until a
            // fetch succeeds.
            LogginPlayFab();
            return DateTime.MinValue;
        }
    }
}
