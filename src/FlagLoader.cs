/*
 * Loads country flag textures into a UI element on the same GameObject, setting a RawImage's
 * texture or, when there is none, an Image's sprite. Textures live in a static dictionary keyed by
 * country code that every instance shares, so a flag downloaded once is reused, and CacheFlag can
 * fill that dictionary ahead of time without a target. LoadFlag calls Init itself, so it works
 * even before Start has run. The code "unknown" resolves at once to a bundled texture; any other
 * code becomes a download link fetched through ObservableWWW, and the result is stored and then
 * handed to the caller.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class FlagLoader : MonoBehaviour
{
    /// <summary>
    /// A key is written only when its texture arrives, so loads of the same code that start before
    /// the first one finishes each start their own download.
    /// </summary>
    private static Dictionary<string, Texture2D> FlagsCache = new Dictionary<string, Texture2D>();

    private RawImage _rawImage;
    private Image _image;
    private string _countryCode;
    /// <summary>
    /// Prefix for the content key built in GetLinkDownloadResource_Old, for example "Flag/us.png".
    /// </summary>
    private static string FLAG_FOLDER = "Flag/";

    /// <summary>
    /// Makes the component lookups run once, whether Start or LoadFlag reaches Init first.
    /// </summary>
    bool isInited = false;

    private void Start()
    {
        Init();
    }

    void Init()
    {
        if (!isInited)
        {
            _rawImage = GetComponent<RawImage>();
            _image = GetComponent<Image>();
            isInited = true;
        }
    }

    /// <summary>
    /// Passes a null callback; GetTexture calls it through ?.Invoke, so only the cache is filled.
    /// </summary>
    public static void CacheFlag(string countryCode)
    {
        GetTexture(countryCode, null);
    }

    public void LoadFlag(string countryCode)
    {
        Init();

        _countryCode = countryCode;
        // RawImage takes precedence when both components are present; with neither, the call does
        // nothing.
        if (_rawImage != null)
        {
            LoadFlagRawImage();
        }
        else if (_image != null)
        {
            LoadFlagImage();
        }
    }

    void LoadFlagRawImage()
    {
        // A cache hit assigns at once; a miss assigns later, in the callback, after the download
        // completes.
        if (FlagsCache.ContainsKey(_countryCode))
        {
            if (_rawImage != null)
            {
                _rawImage.texture = FlagsCache[_countryCode];
            }
        }
        else
        {
            GetTexture(_countryCode, texture =>
            {
                if (_rawImage != null)
                {
                    _rawImage.texture = texture;
                }
            });
        }
    }

    void LoadFlagImage()
    {
        if (FlagsCache.ContainsKey(_countryCode))
        {
            Texture2D texture = FlagsCache[_countryCode];
            if (_image != null)
            {
                // The sprite covers the whole texture with a centred pivot; a 64×64 flag gives
                // Rect(0, 0, 64, 64). A new sprite is created on every call.
                _image.sprite = Sprite.Create(texture, new Rect(0, 0, (float) texture.width, (float) texture.height), new Vector2(0.5f, 0.5f));
            }
        }
        else
        {
            GetTexture(_countryCode, (texture) =>
            {
                if (_image != null)
                {
                    _image.sprite = Sprite.Create(texture, new Rect(0, 0, (float) texture.width, (float) texture.height), new Vector2(0.5f, 0.5f));
                }
            });
        }
    }

    private static void GetTexture(string countryCode, Action<Texture2D> done)
    {
        // The unknown flag comes from the PvpSprite singleton with no network request, and the
        // callback runs before this method returns.
        if (countryCode == "unknown")
        {
            FlagsCache[countryCode] = Singleton<PvpSprite>.Instance.unknownFlag;
            done?.Invoke(Singleton<PvpSprite>.Instance.unknownFlag);
            return;
        }

        GetLinkDownloadResource(countryCode, (link =>
        {
            // Subscribe is given only an onNext handler, so the cache and done are touched only
            // after a download succeeds.
            ObservableWWW.GetWWW(link).Subscribe(www =>
            {
                FlagsCache[countryCode] = www.texture;
                done?.Invoke(www.texture);
            });
        }));
    }

    private static void GetLinkDownloadResource(string key, Action<string> action)
    {
        // Builds the link synchronously from a fixed host, with the country code in the path and a
        // flat 64-pixel image size, and passes it straight to action.
        action.Invoke("http://www.countryflags.io/" + key + "/flat/64.png");
    }

    private static void GetLinkDownloadResource_Old(string key, Action<string> action)
    {
        // Asks PlayFab for a download URL for the flag file; on error, action receives null
        // instead of a URL.
        PlayFabClientAPI.GetContentDownloadUrl(new GetContentDownloadUrlRequest()
        {
            Key = FLAG_FOLDER + key + ".png"
        }, (result) =>
        {
            action.Invoke(result.URL);
        }, (error) =>
        {
            action.Invoke(null);
        });
    }
}
