/*
 * Front end over FbController for login, profile, friends, leaderboard, invites and feed sharing,
 * pushing each result into the main menu UI. Login fetches user info, then the profile picture,
 * and feeds name, id and avatar into the profile. Friend and leaderboard requests first log in
 * when needed, then either fill the friends panel or show its try-again button. A share posts a
 * fixed link and texts and reports success by event, failure by dialog.
 */
using System;
using System.Collections.Generic;
using AlroRex.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    //Login
    public void LoginFacebook()
    {
        Singleton<FbController>.Instance.LoginWithReadPermission((result) =>
        {
            // A failed or cancelled login does nothing here; the settings icon and PlayFab login
            // only follow success.
            if (result)
            {
                Singleton<FbController>.Instance.GetUserInfomation(OnGetUserInforSuccess, OnGetUserInforFail);
                Singleton<UIMainMenuController>.Instance.optionController.settingPanel.SetIconLoginFB(true);
                // The flag is set before the PlayFab login call so that code can tell the login
                // came straight from Facebook.
                PlayfabHelper.isJustLoginFacebook = true;
                PlayfabHelper.LoginPlayFabByFB(null, null);
            }
        });
    }

    /// <summary>
    /// Receives the Facebook picture: the avatar is switched to the Facebook entry, the texture
    /// saved under AvatarFB, then the open profile view or else the top menu is refreshed.
    /// </summary>
    private void SetAvatar(Sprite spr)
    {
        // Index -1 is the id UIChangeAvatar gives its Facebook avatar element.
        Singleton<GameManager>.Instance.profileUser.ChangeAvatar(-1);
        Helper.WriteTextureToPlayerPrefs("AvatarFB", spr.texture);
        // UI refresh errors are only logged, so the saved avatar stays even if no menu is ready.
        try
        {
            if (Singleton<UIMainMenuController>.Instance.optionController.uiProfile != null)
                Singleton<UIMainMenuController>.Instance.optionController.uiProfile.SetAvatar();
            else
            {
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetAvatar_(spr);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    public bool IsLogin()
    {
        return Singleton<FbController>.Instance.IsLoggedIn();
    }

    public void LogOut()
    {
        Singleton<FbController>.Instance.Logout();
        Singleton<UIMainMenuController>.Instance.optionController.settingPanel.SetIconLoginFB(false);
    }

    private void OnGetUserInforSuccess(FbUserInfo info)
    {
        Singleton<GameManager>.Instance.profileUser.SaveIdUser(info.Id);
        Singleton<FbController>.Instance.GetCurrentUserProfilePicture(SetAvatar, null);
        // The Facebook name replaces the stored one only while the free name change is unused;
        // once UIChangeName saves that flag, a later login keeps the player's chosen name.
        if(!Singleton<PlayerDataManager>.Instance.GetFreeChangeProfile())
        {
            Singleton<GameManager>.Instance.profileUser.username = info.Name;
            Singleton<PlayerDataManager>.Instance.SaveUseName(info.Name);
            if (Singleton<UIMainMenuController>.Instance.optionController.uiProfile != null)
                Singleton<UIMainMenuController>.Instance.optionController.uiProfile.SetName();
            else
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetName();
        }
        // The picture link is stored whether or not the name was replaced.
        Singleton<GameManager>.Instance.profileUser.SetAvaFbLink(info.ProfileImageURL);
    }

    private void OnGetUserInforFail(string msg)
    {
    }

    //LeaderBoard
    public void ShowLeaderboard()
    {
        // When not logged in, the leaderboard waits for a login; a failed login shows the
        // try-again button instead.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            Singleton<FbController>.Instance.LoginWithReadPermission((result) =>
            {
                if (result)
                {
                    Singleton<FbController>.Instance.GetUserInfomation(OnGetUserInforSuccess, OnGetUserInforFail);
                    // User info and the leaderboard are both requested after login, and each
                    // callback updates the UI on its own.
                    Singleton<FbController>.Instance.GetLeaderboardScoreData(100, OnGetLeaderBoardSuccess, OnGetLeaderBoardFail);
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(true);
                }
            });
        }
        else
            Singleton<FbController>.Instance.GetLeaderboardScoreData(100, OnGetLeaderBoardSuccess, OnGetLeaderBoardFail);
    }

    /// <summary>
    /// Leaderboard entries go to the same friends panel as the friends list, so both feed the claim
    /// rows.
    /// </summary>
    private void OnGetLeaderBoardSuccess(List<FbUserInfo> leaders)
    {
        Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(false);
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.ShowFriends(leaders);
    }

    private void OnGetLeaderBoardFail(string msg)
    {
        Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(true);
    }

    //Friends
    public void GetFriends()
    {
        // Same login-first pattern as ShowLeaderboard, but fetches up to 100 friends instead of
        // user info.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            Singleton<FbController>.Instance.LoginWithReadPermission((result) =>
            {
                if (result)
                {
                    Singleton<FbController>.Instance.GetFriends(100, true, OnGetFriendSuccess, OnGetFriendFail);
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(true);
                }
            });
        }
        else
            Singleton<FbController>.Instance.GetFriends(100, true, OnGetFriendSuccess, OnGetFriendFail);
    }

    private void OnGetFriendSuccess(List<FbUserInfo> listFriends)
    {
        Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(false);
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.ShowFriends(listFriends);
    }
    private void OnGetFriendFail(string msg)
    {
        Singleton<UIMainMenuController>.Instance.optionController.uiFriendsPanel.SetActiveBtnTryAgain(true);
    }

    //Invite
    public void InviteFriends(List<string> friendList)
    {
        // The callback ignores how many were invited, so nothing in the UI changes after sending.
        Singleton<FbController>.Instance.InviteFriends("Play with me", friendList, (numberInvited) =>
        {
        });
    }

    //FeedShare
    public void FeedShare()
    {
        // When the share needs a login and it fails, nothing is shown to the player.
        if(!Facebook.Unity.FB.IsLoggedIn)
        {
            Singleton<FbController>.Instance.LoginWithReadPermission((result) =>
            {
                if (result)
                {
                    ShareFB();
                }
            });
        }
        else
        {
            ShareFB();
        }
    }

    private void ShareFB()
    {
        Singleton<FbController>.Instance.FeedShare("https://play.google.com/store/apps/details?id=com.example.spacegame", "Space Squad", 
            "Play with me", "Amazing game. Play with me", "http://media.example/icon512x512.png", (result) =>
            {
                // Success is broadcast as EventShareSuccess for listeners elsewhere; failure opens
                // an error dialog.
                if (result)
                {
                    EventManager.Instance.Raise(new EventShareSuccess());
                }
                else
                {
                    SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.ShareFaild, TypeButtonPopup.Blue, 99);
                }
            });
    }
}
