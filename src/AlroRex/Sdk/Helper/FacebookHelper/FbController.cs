using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    // The one entry to the Facebook helpers: each call goes to the helper component on this object (added when first needed),
    // and the signed-in user's data is kept here.
    [Singleton("FbController", true)]
    public class FbController : Singleton<FbController>
    {
        /// <summary>
        /// Starts as an empty FbUserInfo rather than null, and ClearCurrentData resets it the same
        /// way, so readers need no null check.
        /// </summary>
        public FbUserInfo LoggedInUserInfo { get; set; } = new FbUserInfo();
        public Sprite UserProfilePicture { get; set; }
        public bool IsSendingDataToFacebook { get; set; }

        /// <summary>
        /// Reuses the helper component already on this GameObject, so repeated calls share one
        /// instance and its state; a helper is added only on its first use.
        /// </summary>
        private T Part<T>() where T : MonoBehaviour
        {
            T part = GetComponent<T>();
            if (part == null) part = gameObject.AddComponent<T>();
            return part;
        }

        public void LoginWithReadPermission(Action<bool> callback = null) { Part<FbLogin>().LoginWithReadPermission(callback); }

        public bool IsLoggedIn() { return FB.IsLoggedIn; }

        public void Logout() { Part<FbLogin>().Logout(); }

        /// <summary>
        /// Clears only the cached user data; the Facebook session stays logged in until Logout is
        /// called.
        /// </summary>
        public void ClearCurrentData()
        {
            LoggedInUserInfo = new FbUserInfo();
            UserProfilePicture = null;
        }

        public void GetUserInfomation(Action<FbUserInfo> onSuccess, Action<string> onFail) { Part<FbGetUserInfor>().GetUserInfomation(onSuccess, onFail); }

        public void GetCurrentUserProfilePicture(Action<Sprite> onSuccess, Action<string> onFail) { Part<FbGetUserInfor>().GetCurrentUserProfilePicture(onSuccess, onFail); }

        public void GetProfilePicture(string imageURL, Image avatar) { Part<FbGetUserInfor>().GetProfilePicture(imageURL, avatar); }

        public void GetFriends(int numberFriend, bool justFriendPlayedGame, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            Part<FbInviteFriend>().GetFriends(numberFriend, justFriendPlayedGame, onSuccess, onFail);
        }

        public void InviteFriends(string message, List<string> friendList, Action<int> callback = null) { Part<FbInviteFriend>().InviteFriends(message, friendList, callback); }

        public void GetLeaderboardScoreData(int top, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            Part<FbLeaderboard>().GetLeaderboardScoreData(top, onSuccess, onFail);
        }

        public void FeedShare(string link, string linkName, string linkCaption, string linkDescription, string linkPicture, Action<bool> callback = null)
        {
            Part<FbShare>().FeedShare(link, linkName, linkCaption, linkDescription, linkPicture, callback);
        }
    }
}
