/*
 * Wraps Facebook Unity SDK calls for friend lists, app invitations, leaderboard scores, login and
 * sharing, and turns each asynchronous SDK result into plain C# callbacks. Each public method
 * starts an FB call whose lambda routes the result to a private callback. That callback checks
 * Cancelled and Error first, then either parses ResultDictionary into FbUserInfo objects or
 * reduces the result to a bool or an int. Login and sharing share state through
 * Singleton<FbController>: the logged-in user's id, and an IsSendingDataToFacebook flag that is
 * raised before a photo upload and lowered when its result arrives. The SDK must be initialized
 * before other FB calls, and the login methods run InitFacebook themselves when it is not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;


namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FbInviteFriend : MonoBehaviour
    {
        /// <summary>
        /// Get the friend list of the logged in user. The list will be a random list of "numberFriend" from the friend list of the user.
        /// </summary>
        /// <param name="numberFriend">Number of random friends top get</param>
        /// <param name="justFriendPlayedGame">Just "true" if you want to get the list of friends that have played the game</param>
        /// <param name="onSuccess">On success action</param>
        /// <param name="onFail">On fail action</param>
        public void GetFriends(int numberFriend, bool justFriendPlayedGame, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            // Friends who already use the app come from /me/friends. Otherwise the list comes from
            // invitable_friends, with pictures sized 100x100. Both ask for up to 1000 entries in
            // one page, and only the returned "data" list is read, so later pages are never
            // fetched.
            string apiString = (justFriendPlayedGame)
                ? "/me/friends?fields=id,name,picture&limit=1000"
                : "/me/invitable_friends?fields=id,name,picture.width(100).height(100)&limit=1000";
            // The lambda captures numberFriend so the callback can cut a window of that size out
            // of the response.
            FB.API(apiString, HttpMethod.GET, result => { this.GetFriendsCallback(numberFriend, result, onSuccess, onFail); });
        }

        /// <summary>
        /// Invite friends and examine how many friends you have invited
        /// </summary>
        /// <param name="friendList">Friend list to invite. If "friendList" = null or "friendList.Count" = 0, we will invite your entire invitatable friends</param>
        /// <param name="callback">Callback with "int" as the number of friends has been invited</param>
        public void InviteFriends(string message, List<string> friendList, Action<int> callback = null)
        {
            // When no user is logged in, nothing is sent and callback is never invoked.
            if (FB.IsLoggedIn)
            {
				// friendList is passed as the recipient list. The nulls leave the filters,
				// excluded ids and maximum recipients unset, the data field is empty, and the
				// dialog title is the app's product name.
				FB.AppRequest(message, friendList, null, null, null, string.Empty, Application.productName, result => { this.InviteFriendsCallback(result, callback); });
            }
        }

        /// <summary>
        /// Parses the Graph response into FbUserInfo entries. Any failure, including a missing key,
        /// a bad cast or a bad number, lands in the catch and reaches the caller only as an onFail
        /// string. onSuccess is called once, with the whole list.
        /// </summary>
        private void GetFriendsCallback(int numberFriendInvite, IGraphResult result, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            try
            {
                if (result.Cancelled)
                {
                    onFail?.Invoke("Cancelled == true");
                    return;
                }

                if (!string.IsNullOrEmpty(result.Error))
                {
                    onFail?.Invoke("Error = " + result.Error);
                    return;
                }

                List<FbUserInfo> friendList = new List<FbUserInfo>();
                // A direct cast is used, so a response without a "data" list throws, and the catch
                // below reports it.
                List<object> data = (List<object>)result.ResultDictionary["data"];
                int startElem = 0;
                int endElem = 0;

                // Get random number friends
                if (data.Count > numberFriendInvite)
                {
                    // Random.Range with ints excludes its upper bound. With 10 friends and
                    // numberFriendInvite = 3, startElem is 0 to 6, and the result is 3 consecutive
                    // entries from the response, not independent picks. Asking for 0 gives
                    // startElem = endElem, so the list is empty.
                    startElem = UnityEngine.Random.Range(0, data.Count - numberFriendInvite);
                    endElem = startElem + numberFriendInvite;
                }
                else if (data.Count == numberFriendInvite)
                {
                    // Exactly as many friends as requested: the whole list is taken in order,
                    // starting at 0.
                    endElem = numberFriendInvite;
                }
                else
                {
                    // Fewer friends than requested: every entry is returned, so the list can be
                    // shorter than numberFriendInvite.
                    endElem = data.Count;
                }

                for (int i = startElem; i < endElem; i++)
                {
                    Dictionary<string, object> element = data[i] as Dictionary<string, object>;
                    string id = element["id"].ToString();
                    string fbName = element["name"].ToString();
                    int score = 0;
                    // Entries without a score object keep 0. When several score entries are
                    // present, each one overwrites score, so the last one wins.
                    if (element.ContainsKey("score"))
                    {
                        Dictionary<string, object> scoreDict = element["score"] as Dictionary<string, object>;
                        List<object> dataScore = (List<object>)scoreDict["data"];
                        for (int j = 0; j < dataScore.Count; j++)
                        {
                            Dictionary<string, object> scoreDictQuery = dataScore[j] as Dictionary<string, object>;
                            // int.Parse throws on non-integer text, and that ends the whole
                            // request in onFail.
                            score = int.Parse(scoreDictQuery["score"].ToString());
                        }
                    }

                    // The URL is read from the nested picture.data.url path. One entry missing it
                    // makes the whole call fail.
                    Dictionary<string, object> picture = element["picture"] as Dictionary<string, object>;
                    Dictionary<string, object> pictureData = picture["data"] as Dictionary<string, object>;

                    string profileImageUrl = pictureData["url"].ToString();

					// Email stays empty because the requested fields are only id, name and
					// picture.
					friendList.Add(new FbUserInfo(id, fbName, string.Empty, score, profileImageUrl));
                }

                onSuccess.Invoke(friendList);
            }
            catch (Exception e)
            {
                onFail?.Invoke("Exception = " + e);
            }
        }

        /// <summary>
        /// Reports how many recipients the request dialog went to. On cancel or error it reports 0.
        /// On success without a "to" key, the callback is not invoked at all.
        /// </summary>
        private void InviteFriendsCallback(IAppRequestResult result, Action<int> callback)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                if (callback != null)
                {
                    if (result.ResultDictionary.ContainsKey("to"))
                    {
                        string toString = result.ResultDictionary["to"] as string;
                        // "to" holds comma-separated ids, so "111,222,333" gives 3. An empty
                        // string still splits into one element and gives 1.
                        string[] toArr = toString.Split(',');
                        callback(toArr.Length);
                    }
                }
            }
            else
            {
                callback?.Invoke(0);
            }
        }
    }
}

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Reads the app's score list and posts the current user's score through the Graph scores
    /// endpoints.
    /// </summary>
    public class FbLeaderboard : MonoBehaviour
    {
        /// <summary>
        /// Get the leader board score data with size "top" records
        /// </summary>
        /// <param name="top">Maximum number of records to get</param>
        /// <param name="onSuccess">On success action</param>
        /// <param name="onFail">On fail action</param>
        public void GetLeaderboardScoreData(int top, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            // top goes straight into the limit query parameter, which caps how many score records
            // come back.
            FB.API("/app/scores?limit=" + top, HttpMethod.GET, result => { this.GetLeaderboardCallback(result, onSuccess, onFail); });
        }

        /// <summary>
        /// Post the user score to facebook
        /// </summary>
        /// <param name="score">Score to post</param>
        /// <param name="callback">Post result callback: "true" is success, "false" is fail</param>
        public void PostScoreToFacebook(int score, Action<bool> callback = null)
        {
            Dictionary<string, string> scoreData = new Dictionary<string, string> { { "score", score.ToString() } };
			// The score is sent as a string form field named "score". The outcome is reduced to
			// true or false by PostScoreCallback.
			FB.API("/me/scores", HttpMethod.POST, result => { this.PostScoreCallback(result, callback); }, scoreData);
        }

        /// <summary>
        /// Each data entry holds a nested user object with id and name, plus a top-level score. A
        /// malformed entry throws, so one bad record fails the whole list through onFail.
        /// </summary>
        private void GetLeaderboardCallback(IGraphResult result, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            try
            {
                if (result.Cancelled)
                {
                    onFail?.Invoke("Cancelled == true");
                    return;
                }

                if (!string.IsNullOrEmpty(result.Error))
                {
                    onFail?.Invoke("Error = " + result.Error);
                    return;
                }

                List<FbUserInfo> fbUserInfoList = new List<FbUserInfo>();
                List<object> data = result.ResultDictionary["data"] as List<object>;
                for (int i = 0; i < data.Count; i++)
                {
                    Dictionary<string, object> dataElement = data[i] as Dictionary<string, object>;
                    Dictionary<string, object> user = dataElement["user"] as Dictionary<string, object>;
                    string id = user["id"].ToString();
                    string fbName = user["name"].ToString();
                    int score = int.Parse(dataElement["score"].ToString());
                    // The picture URL is built from the user id at a fixed 130x130 size instead of
                    // being read from the response.
                    string profileImageUrl = string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", id);
					fbUserInfoList.Add(new FbUserInfo(id, fbName, string.Empty, score, profileImageUrl));
                }

                onSuccess.Invoke(fbUserInfoList);
            }
            catch (Exception e)
            {
                onFail?.Invoke("Exception = " + e);
            }
        }

        private void PostScoreCallback(IGraphResult result, Action<bool> successAction)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                successAction?.Invoke(true);
            }
            else
            {
                successAction?.Invoke(false);
            }
        }
    }

    public class FbLifeAsk : MonoBehaviour
    {
        void Start ()
        {
		
        }
	
        void Update ()
        {
		
        }
    }

    public class FbLifeSend : MonoBehaviour
    {
        public void LifeSend()
        {
            
        }
    }
}

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FbLogin : MonoBehaviour
    {
        /// <summary>
        /// Init Facebook sdk
        /// </summary>
		/// <param name="callback">Action when facebook init completes.</param>
        public void InitFacebook(Action callback = null)
        {
            // The first call initializes the SDK and reaches callback through OnInitComplete.
            // Later calls only log app activation and do not invoke callback.
            if (!FB.IsInitialized)
            {
                FB.Init(() => { this.OnInitComplete(callback); }, this.OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Login the facebook with read permission
        /// </summary>
        /// <param name="callback">Login result callback</param>
        public void LoginWithReadPermission(Action<bool> callback = null)
        {
            if (FB.IsInitialized)
            {
                // These are read permissions, so the login result goes through
                // FacebookLoginCallback, which records the user id.
                List<string> permissionList = new List<string> { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(permissionList, result => { this.FacebookLoginCallback(result, callback); });
            }
            else
            {
                // Always init first
                this.InitFacebook(() => { this.LoginWithReadPermission(callback); });
            }
        }

        public void LoginWithPublishAction(Action<bool> callback = null)
        {
            if (FB.IsInitialized)
            {
                // publish_actions is a publish permission, which is why
                // LogInWithPublishPermissions is used instead of the read variant.
                List<string> permissionList = new List<string> { "publish_actions" };
                FB.LogInWithPublishPermissions(permissionList, result => { this.FacebookLoginCallback(result, callback); });
            }
            else
            {
                // Always init first
                this.InitFacebook(() => { this.LoginWithPublishAction(callback); });
            }
        }

        /// <summary>
        /// Logout the facebook account. Please remember that, facebook SDK auto remember your token. So you don't have to re-login.
        /// </summary>
        public void Logout()
        {
            FB.LogOut();
            // Clears the user data cached in FbController so that no stale logged-in info remains
            // after logout.
            Singleton<FbController>.Instance.ClearCurrentData();
        }

        private void OnInitComplete(Action callback)
        {
            // callback runs only when initialization succeeded. If it did not, a login chained
            // through InitFacebook never starts and its own callback is never invoked. callback
            // runs before ActivateApp.
            if (FB.IsInitialized)
            {
                callback?.Invoke();
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Passed to FB.Init as the hide-Unity handler; it does nothing with isUnityShown.
        /// </summary>
        private void OnHideUnity(bool isUnityShown)
        {
        }

        /// <summary>
        /// On success, LoggedInUserInfo is replaced by a fresh object holding only the access
        /// token's user id. Name, email and picture are left for UpdateInfo.
        /// </summary>
        private void FacebookLoginCallback(ILoginResult result, Action<bool> successAction)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                Singleton<FbController>.Instance.LoggedInUserInfo = new FbUserInfo();
                Singleton<FbController>.Instance.LoggedInUserInfo.Id = AccessToken.CurrentAccessToken.UserId;
                successAction?.Invoke(true);
            }
            else if (result.Error != null && result.Error.Contains("logged in as different Facebook user"))
            {
                // On the different-user error, the session is logged out and the login is retried
                // with read permissions, even when the failed call was a publish login.
                this.Logout();
                this.LoginWithReadPermission(successAction);
            }
            else
            {
                successAction?.Invoke(false);
            }
        }
    }
}

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FbShare : MonoBehaviour
    {
        /// <summary>
        /// Share screenshot to facebook feeds. So other players can see your screenshot
        /// </summary>
        /// <param name="message">Message attach to your screenshot</param>
        public void ShareScreenshot(string message, FbLogin fbLogin, Action<bool> callback = null)
        {
            // Without publish_actions, the method logs in with that permission and retries the
            // same share once login succeeds. If login fails, callback is never invoked.
            if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                fbLogin.LoginWithPublishAction(loginStatus =>
                {
                    if (loginStatus)
                    {
                        this.ShareScreenshot(message, fbLogin, callback);
                    }
                });
            }
            else
            {
                // The flag is raised before the upload and lowered in ShareScreenshotCallback once
                // FB returns a result.
                Singleton<FbController>.Instance.IsSendingDataToFacebook = true;
                // GetScreenshot loads a saved FbCaptureImage.png rather than capturing the screen.
                // The texture is JPG-encoded and sent as the "image" form field.
                byte[] screenshot = UnityEngine.ImageConversion.EncodeToJPG(FBUtils.GetScreenshot());
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddBinaryData("image", screenshot);
                wwwForm.AddField("message", message);
				FB.API("/me/photos", HttpMethod.POST, result => { this.ShareScreenshotCallback(result, callback); }, wwwForm);
            }
        }

        public void ShareImage(string message, Texture2D image, FbLogin fbLogin, Action<bool> callback = null)
        {
            if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                fbLogin.LoginWithPublishAction(loginStatus =>
                {
                    if (loginStatus)
                    {
                        this.ShareImage(message, image, fbLogin, callback);
                    }
                });
            }
            else
            {
                // ShareImage follows the same path as ShareScreenshot, and its result also goes to
                // ShareScreenshotCallback, so the sending flag is cleared there too.
                Singleton<FbController>.Instance.IsSendingDataToFacebook = true;
                byte[] texture = UnityEngine.ImageConversion.EncodeToJPG(image);
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddBinaryData("image", texture);
                wwwForm.AddField("message", message);
				FB.API("/me/photos", HttpMethod.POST, result => { this.ShareScreenshotCallback(result, callback); }, wwwForm);
            }
        }

        /// <summary>
        /// Share a feeds contains link, name, caption, description and picture. Almost like share a url to Facebook https://facebook.com
        /// </summary>
        /// <param name="link">Link to share</param>
        /// <param name="linkName">Link name</param>
        /// <param name="linkCaption">Link caption</param>
        /// <param name="linkDescription">Link description</param>
        /// <param name="linkPicture">Link picture to attach</param>
        /// <param name="callback">Share status callback</param>
        public void FeedShare(string link, string linkName, string linkCaption, string linkDescription, string linkPicture, Action<bool> callback = null)
        {
            // new Uri throws on a malformed or relative link, and likewise for linkPicture. Unlike
            // ShareLink, there is no login check here.
            Uri uri = new Uri(link);
            FB.FeedShare(string.Empty, uri, linkName, linkCaption, linkDescription,
                new Uri(linkPicture), string.Empty, result => { this.FeedsShareCallback(result, callback); });
        }

        /// <summary>
        /// Share a Url to facebook https://facebook.com
        /// </summary>
        /// <param name="link">Link to share</param>
        /// <param name="callback">Share status callback</param>
        public void ShareLink(string link, Action<bool> callback = null)
        {
            if (FB.IsLoggedIn)
            {
                // Only a logged-in user can share. Otherwise callback gets false at once, without
                // any SDK call.
                FB.ShareLink(new Uri(link), string.Empty, string.Empty, null, result => { this.FeedsShareCallback(result, callback); });
            }
            else
            {
                callback?.Invoke(false);
            }
        }

        private void ShareScreenshotCallback(IGraphResult result, Action<bool> successAction)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                successAction?.Invoke(true);
            }
            else
            {
                successAction?.Invoke(false);
            }

            // The flag is cleared after the caller's callback has run, whether the upload
            // succeeded or failed.
            Singleton<FbController>.Instance.IsSendingDataToFacebook = false;
        }

        private void FeedsShareCallback(IShareResult result, Action<bool> successAction)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                successAction?.Invoke(true);
            }
            else
            {
                successAction?.Invoke(false);
            }
        }
    }
}

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Holds one Facebook user's id, name, email, score and picture URL. Id and Score are publicly
    /// settable. Name, Email and ProfileImageURL change only through the constructor or UpdateInfo.
    /// </summary>
    public class FbUserInfo
    {
        public bool hasError;

		public FbUserInfo(string id, string name, string email, int score, string profileImageURL)
        {
            this.Id = id;
			this.Name = name;
			this.Email = email;
            this.Score = score;
            this.ProfileImageURL = profileImageURL;
        }

        /// <summary>
        /// Used by FacebookLoginCallback, which sets only Id and leaves the other fields unset.
        /// </summary>
        public FbUserInfo()
        {
        }

		/// <summary>
		/// Facebook id
		/// </summary>
        public string Id { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Email
		/// </summary>
        public string Email { get; private set; }

        public int Score { get; set; }
        public string ProfileImageURL { get; private set; }

        /// <summary>
        /// Update additional information
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="email">Email</param>
        /// <param name="profileImageUrl">Profile image url</param>
        public void UpdateInfo(string name, string email, string profileImageUrl)
        {
            this.Name = name;
            this.Email = email;
            this.ProfileImageURL = profileImageUrl;
        }

        public override string ToString()
        {
            // ProfileImageURL is left out of the text. Each field goes on its own line.
            return string.Format("ID: {0}\nName: {1}\nEmail: {2}\nScore: {3}", this.Id, this.Name, this.Email, this.Score);
        }
    }
}

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FBUtils
    {
        /// <summary>
        /// Returns a texture the size of the screen. When the saved capture file exists, LoadImage
        /// replaces the texture's contents with that image, and its size as well. Otherwise the new
        /// texture is returned without any image data loaded.
        /// </summary>
        public static Texture2D GetScreenshot()
        {
            Texture2D tex = new Texture2D(Screen.width, Screen.height);
            string path = UnityEngine.Application.persistentDataPath + "/FbCaptureImage.png";
            if (System.IO.File.Exists(path))
            {
                byte[] fileData;
                fileData = System.IO.File.ReadAllBytes(path);
                UnityEngine.ImageConversion.LoadImage(tex, fileData);
            }
            return tex;
        }
    }
}
