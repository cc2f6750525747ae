/*
 * Wraps the Facebook SDK for GameServices. FirstInit starts the SDK, or reuses it if it is already
 * running, then activates the app and signals InitObservable. GetAllFriends turns the graph
 * response's data array into a list for GetAllFriendsSuccessAction, and GetAvatarLink writes the
 * user's name and 130-pixel picture URL onto GameServices. Cancelled or failed graph calls are
 * dropped without any callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UniRx;

// GameServices' link to Facebook: SDK start-up, the friend list (as graph JSON) and the user's name and avatar link.
public class FBManager
{
    public event Action<List<JSONNode>> GetAllFriendsSuccessAction;
    public event Action LoginResultSuccessAction;
    public event Action<string> LoginResultFailAction;

    /// <summary>
    /// A plain Subject keeps no value, so a subscriber added after initialization does not receive
    /// the signal.
    /// </summary>
    private readonly Subject<Unit> initialized = new Subject<Unit>();

    public bool IsLogin { get { return FB.IsLoggedIn; } }

    // Emits once the SDK is initialized (after FirstInit).
    public IObservable<Unit> InitObservable() { return initialized; }

    public void FirstInit()
    {
        // When the SDK is already initialized, the completion handler runs directly so the signal
        // still fires.
        if (FB.IsInitialized) OnInitComplete();
        else FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {
        FB.ActivateApp();
        initialized.OnNext(Unit.Default);
    }

    public void GetAllFriends()
    {
        // limit=1000 asks for up to 1000 friends in one page; no further pages are requested.
        FB.API("/me/friends?fields=id,name,picture&limit=1000", HttpMethod.GET, result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) return;
            JSONNode data = JSON.Parse(result.RawResult)["data"];
            List<JSONNode> friends = new List<JSONNode>();
            for (int i = 0; i < data.Count; i++) friends.Add(data[i]);
            GetAllFriendsSuccessAction?.Invoke(friends);
        });
    }

    public void GetAvatarLink()
    {
        FB.API("/me?fields=name,picture.width(130).height(130)", HttpMethod.GET, result =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) return;
            JSONNode me = JSON.Parse(result.RawResult);
            Singleton<GameServices>.Instance.FbName = me["name"].Value;
            Singleton<GameServices>.Instance.AvatarLink = me["picture"]["data"]["url"].Value;
        });
    }
}
