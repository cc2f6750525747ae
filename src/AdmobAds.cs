/*
 * Decides what follows a won or lost game by stepping through two remotely configured patterns of
 * integer codes: 0 means nothing, 1 means an interstitial ad, 2 means a sale, and any other value
 * also shows an ad. A third config holds percentage weights that ShowPopupSale uses to pick which
 * pack to offer. The win and lose patterns come from remote config with hard-coded fallbacks, and
 * the sale weights come from PlayFab title data. Both Show methods store their callbacks in fields
 * that InterShow and the ad open and close events later read, so each call replaces the callbacks
 * of the previous one.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using SkyForce;
using UnityEngine;
using UniRx;
using DG.Tweening;
using LionStudios.Suite.Analytics;
using Newtonsoft.Json;
using AlroRex.Sdk.Services.Ads;

public class AdmobAds : Singleton<AdmobAds>
{
    /// <summary>
    /// Index into endGameConfig.config. It wraps to 0 once it passes the end, so with the fallback
    /// pattern { 1 } every win maps to the ad slot.
    /// </summary>
    private int adsCounter = 0;
    private string user_ads_config;

    private EndGameConfig endGameConfig;

    // ------lose
    private int adsCounterLose = 0;
    private string user_ads_configLose;

    private EndGameConfig endGameConfigLose;

    private string show_popupsale;

    private EndGameConfig endGameConfigSale;

    /// <summary>
    /// The configs are loaded before the first interstitial request. Only the win pattern is
    /// reloaded when a ReloadConfig message arrives.
    /// </summary>
    private void Start()
    {
        ReloadConfig();
        ReloadConfigLose();
        ReloadConfigSale();

        MessageBroker.Default.Receive<ReloadConfig>().Subscribe((x) => { ReloadConfig(); });
        RequestInterstitial();
    }

    /// <summary>
    /// Shared by both Show methods, InterShow and the ad events, so only the most recent caller's
    /// callbacks are invoked.
    /// </summary>
    private System.Action onOpened;
    private System.Action onClosed;

    public EndgameAction ShowInterstitial(Action onOpened = null, Action onClosed = null)
    {
        this.onOpened = onOpened;
        this.onClosed = onClosed;
        
        // The Reload methods always assign a config, either parsed or a fallback, so the indexing
        // below expects a non-null config.
        if (endGameConfig == null || endGameConfig != null && endGameConfig.config == null)
        {
            ReloadConfig();
        }

        // Wraps the cursor. For example, with the lose fallback { 2, 0, 2, 0, 0 } the results are
        // Sale, Nope, Sale, Nope, Nope, and then the cycle starts over at index 0.
        if (adsCounter >= endGameConfig.config.Length)
        {
            adsCounter = 0;
        }

        switch (endGameConfig.config[adsCounter])
        {
            case 0:
                adsCounter++;
                return EndgameAction.Nope;
            // With remove-ads on, the slot is consumed and onClosed fires right away, so callers
            // continue as if an ad had closed. Either way, the caller is told Ads.
            case 1:
                if (Singleton<GameManager>.Instance.isRemveAds == true)
                {
                    adsCounter++;
                    onClosed?.Invoke();
                }
                else
                {
                    // If no ad is loaded, InterShow does not advance the cursor, so the same slot
                    // is tried again on the next call.
                    InterShow();
                }
                return EndgameAction.Ads;
            case 2:
                adsCounter++;
                return EndgameAction.Sale;
            default:
                InterShow();
                return EndgameAction.Ads;
        }
    }

    /// <summary>
    /// Works the same way as ShowInterstitial but on the lose pattern and its own cursor. A shown
    /// ad still goes through InterShow.
    /// </summary>
    public EndgameAction ShowInterstitialLose(Action onOpened = null, Action onClosed = null)
    {
        this.onOpened = onOpened;
        this.onClosed = onClosed;
        if (endGameConfigLose == null || endGameConfigLose != null && endGameConfigLose.config == null)
        {
            ReloadConfigLose();
        }

        if (adsCounterLose >= endGameConfigLose.config.Length)
        {
            adsCounterLose = 0;
        }

        switch (endGameConfigLose.config[adsCounterLose])
        {
            case 0:
                adsCounterLose++;
                return EndgameAction.Nope;
            case 1:
                if (Singleton<GameManager>.Instance.isRemveAds == true)
                {
                    adsCounterLose++;
                    onClosed?.Invoke();
                }
                else
                {
                    InterShow();
                }

                return EndgameAction.Ads;
            case 2:
                adsCounterLose++;
                return EndgameAction.Sale;
            default:
                InterShow();
                return EndgameAction.Ads;
        }
    }

    /// <summary>
    /// Returns true only when an ad was actually shown. Otherwise it calls onClosed at once, so the
    /// caller's flow is never left waiting for an ad event.
    /// </summary>
    private bool InterShow()
    {
        if (IsLoaded())
        {
            adsCounter++;
            AdManager.Instance.admob.ShowInterstitialAd();
            return true;
        }
        else
        {
            onClosed?.Invoke();
            return false;
        }
    }

    /// <summary>
    /// Blocks duplicate load requests. In this class it is cleared only when an ad closes.
    /// </summary>
    private bool isLoading = false;

    public void RequestInterstitial()
    {
        // No ads are requested while remove-ads is active.
        if (Singleton<GameManager>.Instance.isRemveAds == true)
            return;
        if (isLoading == false)
        {
            AdManager.Instance.admob.RequestInterstitial();
            isLoading = true;
        }
    }

    /// <summary>
    /// Checking also has a side effect: when no ad is ready, a new load is requested, subject to
    /// the isLoading guard.
    /// </summary>
    public bool IsLoaded()
    {
        bool ans = AdManager.Instance.admob.IsInitInterstitial();
        if (!ans)
        {
            RequestInterstitial();
        }

        return ans;
    }

    /// <summary>
    /// Falls back to showing an ad after every win when Firebase is not ready or the remote value
    /// is empty. An exception sets the fallback and is logged, so the config is usable.
    /// </summary>
    private void ReloadConfig()
    {
        try
        {
            if (Singleton<SpaceXServices>.Instance.firebaseInitialized)
            {
                user_ads_config = RocketRemoteConfig.GetConfig("user_ads_config").StringValue;
                if (string.IsNullOrEmpty(user_ads_config))
                {
                    endGameConfig = new EndGameConfig
                    {
                        config = new[] { 1 }
                    };
                }
                else
                {
                    endGameConfig = JsonUtility.FromJson<EndGameConfig>(user_ads_config);
                }
            }
            else
            {
                endGameConfig = new EndGameConfig
                {
                    config = new[] { 1 }
                };
            }
        }
        catch (Exception e)
        {
            endGameConfig = new EndGameConfig
            {
                config = new[] { 1 }
            };
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Fallback { 2, 0, 2, 0, 0 } offers a sale on every other loss at most, and never shows an ad.
    /// </summary>
    private void ReloadConfigLose()
    {
        try
        {
            if (Singleton<SpaceXServices>.Instance.firebaseInitialized)
            {
                user_ads_configLose = RocketRemoteConfig.GetConfig("user_ads_configLose").StringValue;
                if (string.IsNullOrEmpty(user_ads_configLose))
                {
                    endGameConfigLose = new EndGameConfig
                    {
                        config = new[] { 2, 0, 2, 0, 0 }
                    };
                }
                else
                {
                    endGameConfigLose = JsonUtility.FromJson<EndGameConfig>(user_ads_configLose);
                }
            }
            else
            {
                endGameConfigLose = new EndGameConfig
                {
                    config = new[] { 2, 0, 2, 0, 0 }
                };
            }
        }
        catch (Exception e)
        {
            endGameConfigLose = new EndGameConfig
            {
                config = new[] { 2, 0, 2, 0, 0 }
            };
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Completes asynchronously: endGameConfigSale stays unset until a PlayFab callback runs, and
    /// ShowPopupSale indexes it directly.
    /// </summary>
    private void ReloadConfigSale()
    {
        try
        {
            if (PlayfabHelper.isLoggedIn() == true)
            {
                ServerConfigManager.Instance.loadTitleData("PopupSaleConfig", (json) =>
                {
                    SetData(json);
                }, LoadConfigError);
            }
            else
            {
                // Logs in first, then fetches the title data. A login failure sets the default
                // weights.
                PlayfabHelper.LoginPlayfab((result) =>
                {
                    ServerConfigManager.Instance.loadTitleData("PopupSaleConfig", (json) =>
                    {
                        SetData(json);
                    }, LoadConfigError);
                }, (error) =>
                {
                    endGameConfigSale = new EndGameConfig
                    {
                        config = new[] { 30, 50, 20 }
                    };
                });
            }
        }
        catch (Exception e)
        {
            endGameConfigSale = new EndGameConfig
            {
                config = new[] { 30, 50, 20 }
            };
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Uses Newtonsoft rather than JsonUtility. A JSON null result falls back to the default
    /// weights.
    /// </summary>
    private void SetData(string json)
    {
        endGameConfigSale = JsonConvert.DeserializeObject<EndGameConfig>(json);
        DebugCustom.LogEditor(json);
        if (endGameConfigSale == null)
        {
            endGameConfigSale = new EndGameConfig
            {
                 config = new[] { 30, 50, 20 }
            };
        }
    }

    private void LoadConfigError()
    {
        endGameConfigSale = new EndGameConfig
        {
            config = new[] { 30, 50, 20 }
        };
    }

    /// <summary>
    /// The config values are cumulative percentage bands over a roll from 0 to 99. With { 30, 50,
    /// 20 }, rolls 0 to 29 pick the starter pack, 30 to 79 the supply pack and 80 to 99 the premium
    /// pack. A band whose pack is already bought or not showable returns Nope instead of falling
    /// through to the next band, and weights summing below 100 leave a Nope remainder. The config
    /// needs at least three entries.
    /// </summary>
    public SaleEndgame ShowPopupSale()
    {
        int item = UnityEngine.Random.Range(0, 100);
        int order = endGameConfigSale.config[0];
        if (item < order)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)IdPackIap.Starter_Pack) &&
                Helper.isShowPack(IdPackIap.Starter_Pack))
            {
                return SaleEndgame.StarterPack;
            }
            else
            {
                return SaleEndgame.Nope;
            }
        }

        order += endGameConfigSale.config[1];
        if (item < order)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)IdPackIap.Supply_pack) &&
                Helper.isShowPack(IdPackIap.Supply_pack))
            {
                return SaleEndgame.Supplypack;
            }
            else
            {
                return SaleEndgame.Nope;
            }
        }

        order += endGameConfigSale.config[2];
        if (item < order)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)IdPackIap.Premium_Pack) &&
                Helper.isShowPack(IdPackIap.Premium_Pack))
            {
                return SaleEndgame.PremiumPack;
            }
            else
            {
                return SaleEndgame.Nope;
            }
        }

        return SaleEndgame.Nope;
    }

    #region Admob Callback event

    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log("InterstitialAdShowSucceededEvent");
    }

    void InterstitialAdClickedEvent()
    {
        Debug.Log("InterstitialAdClickedEvent");
    }

    /// <summary>
    /// Clears isLoading so that the next request is actually sent, undoes the pause set on open,
    /// and then preloads the next ad.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        isLoading = false;
        Debug.Log("InterstitialAdClosedEvent");
        Time.timeScale = 1;
        onClosed?.Invoke();
        RequestInterstitial();
    }

    void InterstitialAdReadyEvent()
    {
        Debug.Log("InterstitialAdReadyEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        Debug.Log("InterstitialAdOpenedEvent");
        // Freezes game time while the ad is on screen. The close event restores it to 1.
        Time.timeScale = 0;
        onOpened?.Invoke();
    }

    #endregion
}

/// <summary>
/// Serializable with a public field so that both JsonUtility and Newtonsoft can fill it from JSON
/// of the form {"config":[...]}.
/// </summary>
[Serializable]
public class EndGameConfig
{
    public int[] config;
}
