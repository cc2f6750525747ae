/*
 * Fetches the signed-in Facebook user's name, email and picture URL through the Graph API, and
 * downloads profile pictures as sprites, using FbController.Instance as a shared cache.
 * GetUserInfomation queries the Graph API only when the cached name is empty. GetUserInfoCallback
 * then parses the result, writes it into LoggedInUserInfo and hands that same object to onSuccess.
 * The picture methods start coroutines on this MonoBehaviour that download a texture with
 * UnityWebRequestTexture and wrap it in a sprite. They either report the sprite through a callback
 * or assign it directly to a UI Image.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace AlroRex.Sdk.Helper.FacebookHelper
{
    public class FbGetUserInfor : MonoBehaviour
    {
        /// <summary>
        /// The cached name serves as the fetched marker. A null or empty name triggers the request;
        /// otherwise onSuccess runs synchronously with the cached object and onFail is never
        /// called.
        /// </summary>
        public void GetUserInfomation(Action<FbUserInfo> onSuccess, Action<string> onFail)
        {
            if (string.IsNullOrEmpty(FbController.Instance.LoggedInUserInfo.Name))
            {
                FB.API("/me?fields=name,email,id", HttpMethod.GET, delegate (IGraphResult result)
                {
                    GetUserInfoCallback(result, onSuccess, onFail);
                    return;
                });
            }
            else
            {
                onSuccess(FbController.Instance.LoggedInUserInfo);
            }
        }

        /// <summary>
        /// Downloads from the cached ProfileImageURL only when FbController holds no sprite;
        /// otherwise the cached sprite is returned at once.
        /// </summary>
        public void GetCurrentUserProfilePicture(Action<Sprite> onSuccess, Action<string> onFail)
        {
            if (FbController.Instance.UserProfilePicture == null)
            {
                GetProfilePicture(FbController.Instance.LoggedInUserInfo.ProfileImageURL, onSuccess, onFail);
            }
            else
            {
                onSuccess(FbController.Instance.UserProfilePicture);
            }
        }

        public void GetProfilePicture(string imageURL, Action<Sprite> onSuccess, Action<string> onFail)
        {
            // The current user's URL and cached sprite go to the coroutine so it can compare
            // imageURL against that URL.
            StartCoroutine(
                AsyncGetProfilePicture(
                    imageURL,
                    FbController.Instance.LoggedInUserInfo.ProfileImageURL,
                    FbController.Instance.UserProfilePicture,
                    onSuccess,
                    onFail));
        }

        public void GetProfilePicture(string imageURL, Image avatar)
        {
            StartCoroutine(AsyncGetProfilePicture(imageURL, avatar));
        }

        public void GetProfilePicture(string imageURL, Image spriteCurrentUser, Action<Image> onSuccess, Action<string> onFail)
        {
            StartCoroutine(AsyncGetProfilePicture(imageURL, spriteCurrentUser, onSuccess, onFail));
        }

        /// <summary>
        /// Only network errors reach onFail. When spriteCurrentUser is null, a successful download
        /// is dropped and neither callback runs. This overload calls onSuccess without a null
        /// check.
        /// </summary>
        IEnumerator AsyncGetProfilePicture(string imageUR, Image spriteCurrentUser, Action<Image> onSuccess, Action<string> onFail)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(imageUR);
            yield return www.Send();

            if (!www.isNetworkError)
            {
                if (spriteCurrentUser != null)
                {
                    Texture2D myTexture = DownloadHandlerTexture.GetContent(www);
                    // Vector2.zero puts the pivot at the bottom-left corner, and the rect spans
                    // the whole texture. For example, a 130x130 image gives Rect(0, 0, 130, 130).
                    spriteCurrentUser.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), Vector2.zero);
                    onSuccess(spriteCurrentUser);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail(www.error);
                }
            }
        }

        IEnumerator AsyncGetProfilePicture(string imageURL, string currentUserImageUrl, Sprite spriteCurrentUser, Action<Sprite> onSuccess, Action<string> onFail)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(imageURL);
            yield return www.Send();

            if (!www.isNetworkError)
            {
                Texture2D myTexture = DownloadHandlerTexture.GetContent(www);
                Sprite sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), Vector2.zero);
                if (imageURL.Equals(currentUserImageUrl))
                {
                    spriteCurrentUser = sprite;
                }

                // Both callbacks are optional in this overload, so a caller can pass null for
                // either.
                if (onSuccess != null)
                {
                    onSuccess(sprite);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail(www.error);
                }
            }
        }

        /// <summary>
        /// Fire-and-forget: network failures are ignored silently, and a null texture or null
        /// avatar leaves the Image unchanged.
        /// </summary>
        IEnumerator AsyncGetProfilePicture(string imageURL, Image avatar)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(imageURL);
            yield return www.Send();

            if (!www.isNetworkError)
            {
                Texture2D myTexture = DownloadHandlerTexture.GetContent(www);

                if (myTexture != null && avatar != null)
                {
                    avatar.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), Vector2.zero);
                }
            }
        }

        /// <summary>
        /// The checks run in order: cancellation, then error text, then parsing. Any exception is
        /// reported to onFail as text rather than escaping the Graph callback. That includes a
        /// missing "id" or "name" key or an exception thrown by onSuccess itself.
        /// </summary>
        void GetUserInfoCallback(IGraphResult result, Action<FbUserInfo> onSuccess, Action<string> onFail)
        {
            try
            {
                if (result.Cancelled)
                {
                    if (onFail != null)
                    {
                        onFail("Cancelled == true");
                    }
                    return;
                }

                if (!string.IsNullOrEmpty(result.Error))
                {
                    if (onFail != null)
                    {
                        onFail("Error = " + result.Error);
                    }
                    return;
                }

                string FbUserId = result.ResultDictionary["id"].ToString();
                string FbUserName = result.ResultDictionary["name"].ToString();
                // Email may be absent from the response, so it defaults to empty and is read only
                // when the key exists.
                string FbUserEmail = string.Empty;
                string FbUserImgUrl = string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", FbUserId);

                if (result.ResultDictionary.ContainsKey("email"))
                {
                    FbUserEmail = result.ResultDictionary["email"].ToString();
                }
                // Filling the shared object sets the name that GetUserInfomation checks, so later
                // calls return the cached info without a request.
                FbController.Instance.LoggedInUserInfo.UpdateInfo(FbUserName, FbUserEmail, FbUserImgUrl);
                onSuccess(FbController.Instance.LoggedInUserInfo);
            }
            catch (Exception ex)
            {
                if (onFail != null)
                {
                    onFail("Exception = " + ex);
                }
            }
        }
    }
}
