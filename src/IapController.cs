/*
 * Runs in-app purchases through the SDK payment manager and turns each completed purchase into
 * game rewards. Init registers the store callbacks and starts RetryInit, which asks the store to
 * initialize every 5 seconds while the device is online; OnInitializeSuccess then copies product
 * metadata into dictInfoPricePack. PurchaseProduct notes whether the buy came from the diamond
 * shop and starts it. OnPurchaseSuccess maps the store id back to an IdPackIap, grants rewards
 * through SetItemBuySuccessed and SetRewardPurchase, records one-time and limited packs in
 * CheckPackageNonConsumable, and may show a thanks dialog that animates the gains. State is shared
 * through GameManager, PlayerDataManager and PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase;
using Firebase.Analytics;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using AlroRex.Sdk.Services.Payment;
using AlroRex.Sdk.Services.Manager;

/// <summary>
/// SerializedMonoBehaviour is the Odin base class that can serialize Dictionary fields such as
/// dictInfoPricePack, which plain Unity serialization cannot. All store callbacks and all reward
/// animation coroutines run on this component.
/// </summary>
public class IapController : SerializedMonoBehaviour
{
    /// <summary>
    /// Price info per pack, keyed by IdPackIap. Init adds one empty InfoPrice for each enum value,
    /// and GetAllPricePackage later fills in the store metadata.
    /// </summary>
    public Dictionary<IdPackIap, InfoPrice> dictInfoPricePack;
    /// <summary>
    /// All IdPackIap values in ascending order of their underlying value, as Enum.GetValues returns
    /// them. Code here treats a position in this array as the same number that GetIDPack takes.
    /// That holds only when the enum values run 0, 1, 2 and so on without gaps.
    /// </summary>
    private IdPackIap[] productIdArr = Enum.GetValues(typeof(IdPackIap)) as IdPackIap[];
    /// <summary>
    /// One instance is reused by every 5-second pause in RetryInit.
    /// </summary>
    private WaitForSeconds wait = new WaitForSeconds(5);
    /// <summary>
    /// Set to true by PurchaseProduct whenever a purchase starts; nothing in this class resets it.
    /// </summary>
    public bool IsBuyNew;
    /// <summary>
    /// Invoked only when a BigSale or BigSaleShip purchase succeeds, in place of granting
    /// configured rewards. The ?. call skips it when no handler is attached.
    /// </summary>
    public Action actionBuySuccess;

    /// <summary>
    /// A single event object is reused for every raise. typeIdPack is overwritten before each
    /// EventManager.Raise, so a listener that keeps the object will later see other packs. It is
    /// created at the end of Init, and only after the payment manager has been found.
    /// </summary>
    private EventBuySuccess eventBuySuccess;
    /// <summary>
    /// Set by PurchaseProduct from its isDiamond argument. SetItemBuySuccessed reads it to pick the
    /// diamond reward path. The Diamond case of SetRewardPurchase clears it before calling the
    /// first and daily purchase handlers, so later Diamond rewards in the same grant skip those
    /// handlers.
    /// </summary>
    private bool isBuyDiamond = false;
    /// <summary>
    /// Becomes true once OnInitializeSuccess has run; after that, RetryInit and IEInit stop calling
    /// Initialize.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Must run once at startup. It seeds dictInfoPricePack and then, if the SDK exposes a payment
    /// manager, registers the store callbacks and starts the retry loop. When PaymentManager is
    /// null it returns early: eventBuySuccess stays unset and the store is never initialized.
    /// </summary>
    public void Init()
    {
        // A dictionary that came from serialized data is kept; a new one is created only when none
        // exists.
        if (dictInfoPricePack == null)
            dictInfoPricePack = new Dictionary<IdPackIap, InfoPrice>();

        var arrValue = Enum.GetValues(typeof(IdPackIap));

        foreach (IdPackIap value in arrValue)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present. Init
            // therefore cannot run a second time, and it cannot run on a serialized dictionary
            // that already holds entries.
            dictInfoPricePack.Add(value, new InfoPrice());
        }

        if (SdkManager.Instance.PaymentManager == null) return;
        // Registration happens before RetryInit first calls Initialize, so OnInitializeSuccess is
        // already attached when the first result can come back.
        SdkManager.Instance.PaymentManager.RegisterListener(OnInitializeSuccess, OnInitializeFail, OnPurchaseSuccess, OnPurchaseFail);

        // The retries run as a coroutine on this component, so they stop if its GameObject is
        // disabled or destroyed.
        StartCoroutine(RetryInit());
        eventBuySuccess = new EventBuySuccess();
    }

    /// <summary>
    /// Polls every 5 seconds until the payment manager reports that it is initialized, with no
    /// limit on attempts. While offline it only waits; while online it calls Initialize as long as
    /// isInit is false. Example: online from the start, the first Initialize runs at 0.5 s. If that
    /// has not succeeded, the next checks come at 5.5 s, 10.5 s and so on.
    /// </summary>
    IEnumerator RetryInit()
    {
        yield return new WaitForSeconds(.5f);
        while (true)
        {
            // NotReachable means no connection at all. No Initialize call is made then, and the
            // check repeats after 5 seconds.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return wait;
                continue;
            }

            // Exits as soon as the SDK reports it is initialized, whether or not
            // OnInitializeSuccess has set isInit.
            if (SdkManager.Instance.PaymentManager.IsInitialized())
            {
                break;
            }

            // If isInit is already true but IsInitialized is still false, the loop keeps waiting
            // without calling Initialize again.
            if (!isInit)
            {
                SdkManager.Instance.PaymentManager.Initialize();
            }


            yield return wait;
        }

    }

    /// <summary>
    /// A second retry loop. After a half-second delay it calls Initialize once a second until
    /// OnInitializeSuccess sets isInit. Unlike RetryInit, it checks neither connectivity nor
    /// IsInitialized.
    /// </summary>
    IEnumerator IEInit()
    {
        yield return new WaitForSeconds(.5f);
        while (!isInit)
        {
            SdkManager.Instance.PaymentManager.Initialize();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Asks the store to restore earlier purchases, unless PlayerDataManager already records a
    /// successful restore.
    /// </summary>
    public void RestorePurchase()
    {
        if (!Singleton<PlayerDataManager>.Instance.GetRestoreSuccess())
        {
            SdkManager.Instance.PaymentManager.RestorePurchases();
        }
    }

    /// <summary>
    /// Starts a store purchase for idPack. The enum's integer value is the index given to
    /// PaymentManager.GetIDPack to get the store product id. isDiamond marks a diamond-shop
    /// purchase, so the success path uses the diamond reward rules.
    /// </summary>
    public void PurchaseProduct(IdPackIap idPack, bool isDiamond = false)
    {
        // Without an initialized store no purchase starts. The player sees a network attention
        // dialog if that dialog exists, and nothing else happens.
        if (!SdkManager.Instance.PaymentManager.IsInitialized())
        {
            if (DialogAttentionController.Instance != null)
                DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network,
                    TypeButtonPopup.Blue, 99);
            return;
        }
        // OnPurchaseSuccess and OnPurchaseFail both hide this waiting canvas.
        SingletonUICanvas<WaitingCanvas>.Instance.Show(String.Empty, null, 30);
        IsBuyNew = true;
        isBuyDiamond = isDiamond;
        // Setting this flag lets the thanks dialog and the Epic chest panel show for this
        // purchase. The first and daily purchase handlers may turn it off again in the main menu
        // scene.
        Singleton<GameManager>.Instance.IsShowDialogRestorePurchase = true;
        // The id lookup goes through the static PaymentManager.instance, while the purchase call
        // goes through SdkManager.Instance.PaymentManager.
        string productId = PaymentManager.instance.GetIDPack((int)idPack);
        SdkManager.Instance.PaymentManager.PurchaseProduct(productId, string.Empty, 0L);
    }

    /// <summary>
    /// Copies store metadata for each product into dictInfoPricePack. Index i is used both as a
    /// position in productIdArr and as the GetIDPack index. The loop starts at 1, so the product at
    /// index 0 gets no metadata. Example: with 5 products, entries for productIdArr[1] through
    /// productIdArr[4] are filled. A product list longer than the enum makes productIdArr[i] throw
    /// IndexOutOfRangeException.
    /// </summary>
    void GetAllPricePackage()
    {
        for (int i = 1; i < PaymentManager.instance.productList.Count; i++)
        {
            dictInfoPricePack[productIdArr[i]].metadata =
                PaymentManager.instance.GetProductMetadata(PaymentManager.instance.GetIDPack(i));
        }
    }

    #region Payment Event
    /// <summary>
    /// Called by the SDK once the store is ready. isInit is set first so the retry loops stop
    /// calling Initialize; the prices are read here, after the store reports ready.
    /// </summary>
    void OnInitializeSuccess()
    {
        isInit = true;
        
        GetAllPricePackage();
    }

    /// <summary>
    /// Only logs the reason. RetryInit keeps polling and may call Initialize again.
    /// </summary>
    void OnInitializeFail(InitializationFailureReason reason)
    {
        Debug.LogError($"OnInitializeFail: {reason}");
    }

    /// <summary>
    /// Store success callback. It finds the pack whose store id equals the product's
    /// storeSpecificId, grants it, updates the one-time and limited pack records, then may show a
    /// thanks dialog. Granting runs before the dialog check. A first or daily purchase bonus shown
    /// in the main menu clears IsShowDialogRestorePurchase, and that suppresses the thanks dialog
    /// for this purchase.
    /// </summary>
    void OnPurchaseSuccess(Product product)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        // Stays One when no store id matches. In that case nothing is granted here, and the
        // dialog's animation switch does nothing for One.
        IdPackIap idpackPrurchase = IdPackIap.One;
        // Linear search over every enum position; the first position whose GetIDPack id matches
        // wins.
        for (int i = 0; i < productIdArr.Length; i++)
        {
            string id = PaymentManager.instance.GetIDPack(i);
            if (product.definition.storeSpecificId == id)
            {
                idpackPrurchase = productIdArr[i];
                SetItemBuySuccessed(productIdArr[i]);
                break;
            }
        }
        // Runs for every successful product, matched or not, and takes the raw store id rather
        // than the enum value.
        CheckPackageNonConsumable(product.definition.storeSpecificId);
        // The dialog needs both a DialogBehaviour instance and the IsShowDialogRestorePurchase
        // flag still set after granting.
        if (SingletonUIPopup<DialogBehaviour>.Instance != null && Singleton<GameManager>.Instance.IsShowDialogRestorePurchase)
        {
            // The lambda is handed to ShowDialog; the fly-in animations start only when
            // DialogBehaviour invokes it.
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Thanks, TypeContentPopup.PuchaseSuccess,
                () =>
                {
                    // Build index 1 is the scene whose UIMainMenuController supplies the icon
                    // positions used as targets; in any other scene no animation runs.
                    if (SceneManagerHelper.ActiveSceneBuildIndex == 1)
                    {
                        // Each case starts one RunAniMoveItem coroutine per currency or material
                        // the pack shows. Each flies from Vector3.zero to the matching top-bar
                        // icon, or to the avatar position for Gear, Nut and Gas. Packs not listed,
                        // such as One, get no animation.
                        switch (idpackPrurchase)
                        {
                            case IdPackIap.Starter_Pack:
                            case IdPackIap.Golden_Pack:
                            case IdPackIap.Supply_pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.Fantastic3:
                            case IdPackIap.X_File:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                break;
                            case IdPackIap.Premium_Pack:
                            case IdPackIap.Permanent_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.DarkBat_Pack:
                            case IdPackIap.Ocean_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Big_Coin_Pack:
                            case IdPackIap.Super_Coin_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.Rocket_Pack:
                            case IdPackIap.Flaming_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Nut, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gas, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                break;
                            case IdPackIap.Scarlet_Pack:
                            case IdPackIap.DarkPack:
                            case IdPackIap.BlueturnPack:
                            case IdPackIap.PhoenixPack:
                            case IdPackIap.Linnet_Evole1:
                            case IdPackIap.Linnet_Evole2:
                            case IdPackIap.Linnet_Evole3:
                            case IdPackIap.Lark_Evole1:
                            case IdPackIap.Lark_Evole2:
                            case IdPackIap.Lark_Evole3:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                break;
                            case IdPackIap.BigSale:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Materials_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Nut, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gas, Vector3.zero,
                                    UIMainMenuController.Instance.topUIMenuPanel.GetPosAvatar()));
                                break;
                            case IdPackIap.Beginner_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            default:
                                break;
                        }

                    }
                }, TypeButtonPopup.Blue);
        }
    }
    /// <summary>
    /// Runs the success path for idPack without the store. It grants rewards, records the pack
    /// through CheckPackageNonConsumable with the id from GetIDPack((int)idPack), and may show the
    /// thanks dialog. It does not hide the waiting canvas, and it reads whatever isBuyDiamond the
    /// last PurchaseProduct left.
    /// </summary>
    public void TestIAPSuccess(IdPackIap idPack)
    {
        string id = PaymentManager.instance.GetIDPack((int)idPack);
        SetItemBuySuccessed(idPack);
        CheckPackageNonConsumable(id);
        if (SingletonUIPopup<DialogBehaviour>.Instance != null && Singleton<GameManager>.Instance.IsShowDialogRestorePurchase)
        {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Thanks, TypeContentPopup.PuchaseSuccess,
                () =>
                {
                    if (SceneManagerHelper.ActiveSceneBuildIndex == 1)
                    {
                        // Uses the same animation targets as OnPurchaseSuccess, one case per pack.
                        // Rocket, Flaming, Materials, Beginner, the ship packs and the evolve
                        // packs are absent here, so they show no animation.
                        switch (idPack)
                        {
                            case IdPackIap.Starter_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.Fantastic3:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                break;
                            case IdPackIap.X_File:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                break;
                            case IdPackIap.Golden_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.Premium_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Permanent_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Supply_pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.DarkBat_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Ocean_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            case IdPackIap.Big_Coin_Pack:
                            case IdPackIap.Super_Coin_Pack:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                                break;
                            case IdPackIap.BigSale:
                                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                    UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                                break;
                            default:
                                break;
                        }

                    }
                }, TypeButtonPopup.Blue);
        }
    }

    /// <summary>
    /// Grants the rewards of one pack. BigSale and BigSaleShip only invoke actionBuySuccess. Every
    /// other pack needs an entry in iapConfig.dictInfoPackage, otherwise nothing is granted. Which
    /// rewards are given depends on the remote config flag show_shop_iap_new and on isBuyDiamond.
    /// </summary>
    void SetItemBuySuccessed(IdPackIap id)
    {
        DebugCustom.LogEditor("buy Success iap----");
        switch (id)
        {
            case IdPackIap.BigSale:
            case IdPackIap.BigSaleShip:
                actionBuySuccess?.Invoke();
                break;
            default:
                if (Singleton<GameManager>.Instance.iapConfig.dictInfoPackage.ContainsKey(id))
                {
                    // With the flag off, every configured reward is granted through
                    // SetRewardPurchase. A Diamond reward there is where the first and daily
                    // purchase bonuses and the doubled first-purchase diamonds apply.
                    if (!RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue)
                    {
                        var configInfoPack =
                                       Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[id].listRewardPack;
                        for (var i = 0; i < configInfoPack.Count; i++)
                            SetRewardPurchase(configInfoPack[i]);
                    }
                    else
                    {
                        // With the flag on, these six packs bought from the diamond shop grant
                        // GameManager.diamondBought through SetRewardPurchaseDiamond instead of
                        // their reward list. Bought any other way, they grant the list.
                        switch (id)
                        {
                            case IdPackIap.One:
                            case IdPackIap.Heap:
                            case IdPackIap.Pack:
                            case IdPackIap.Cloth_Sack:
                            case IdPackIap.Iron_Case:
                            case IdPackIap.GoldenChest:

                                // diamondBought is read from GameManager rather than from the pack
                                // config, and nothing in this class sets it.
                                if (isBuyDiamond)
                                    SetRewardPurchaseDiamond(Singleton<GameManager>.Instance.diamondBought);
                                else
                                {
                                    var configInfoPack =
                                        Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[id].listRewardPack;
                                    for (var i = 0; i < configInfoPack.Count; i++)
                                        SetRewardPurchase(configInfoPack[i]);
                                }
                                break;
                            // Every other pack grants its configured list, as in the flag-off
                            // path.
                            default:
                                var configInfoPack1 =
                                    Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[id].listRewardPack;
                                for (var i = 0; i < configInfoPack1.Count; i++)
                                    SetRewardPurchase(configInfoPack1[i]);
                                break;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Credits a diamond purchase: it records the bought count, applies the first and daily
    /// purchase bonuses, then adds the diamonds. Example: 100 diamonds on the very first purchase
    /// with show_shop_iap_new off gives SetNumberDiamondsBought 100 but adds 200. With the flag on,
    /// as when SetItemBuySuccessed calls it, the amount is added unchanged. analytic is passed
    /// through to AddDiamond.
    /// </summary>
    public void SetRewardPurchaseDiamond(int _diamond, string analytic = "iap")
    {
        var diamond = _diamond;
        Singleton<GameManager>.Instance.profileUser.SetNumberDiamondsBought(diamond);
        // Must run before AddDiamond, because it may double diamond. The first-purchase flag it
        // sets makes later calls skip this bonus.
        SetRewardFirstPurchase(ref diamond);
        // The daily bonus is checked after the first-purchase bonus, which may have just saved the
        // daily purchase time.
        SetRewardDailyPurchase();

        PlayerPrefs.SetInt("IsFirstPurchaseDiamond", 1); // check first when buy with diamond

        if (UIMainMenuController.Instance != null)
        {
            UIMainMenuController.Instance.topUIMenuPanel.CheckSaleRight();
        }

        Singleton<GameManager>.Instance.profileUser.AddDiamond(diamond, analytic, false);
    }

    /// <summary>
    /// Grants the first-purchase bonus while the PlayerPrefs key IsFirstPurchase is 0. The key is
    /// set to 1 before any reward is granted. A Diamond reward in the bonus list that re-enters
    /// this method through SetRewardPurchase therefore finds it set and returns. diamond is passed
    /// by ref and is doubled here only when show_shop_iap_new is off and the amount is positive.
    /// </summary>
    void SetRewardFirstPurchase(ref int diamond)
    {
        if (PlayerPrefs.GetInt("IsFirstPurchase", 0) == 0)
        {
            PlayerPrefs.SetInt("IsFirstPurchase", 1);

            var configInfoPack = Singleton<GameManager>.Instance.iapConfig.firstPurchase.listRewardPack;
            for (var i = 0; i < configInfoPack.Count; i++)
            {
                // Each bonus reward goes through the same SetRewardPurchase switch as pack
                // rewards.
                SetRewardPurchase(configInfoPack[i]);

                // Animations start only when the main menu controller exists; the reward itself is
                // granted either way.
                if (UIMainMenuController.Instance != null)
                {
                    // Only Coin, Diamond and Energy bonus rewards are animated; other types are
                    // granted with no animation.
                    switch (configInfoPack[i].type)
                    {
                        case TypeRewardIapPack.Coin:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                            break;
                        case TypeRewardIapPack.Diamond:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                            break;
                        case TypeRewardIapPack.Energy:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                            break;
                        default:
                            break;
                    }
                }
            }
            // Example: diamond 50 becomes 100. A zero amount is left alone, and
            // IsFirstPurchaseDiamond is set only when the doubling happens.
            if(!RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue && diamond > 0)
            {
                diamond = diamond * 2;
                PlayerPrefs.SetInt("IsFirstPurchaseDiamond", 1);
            }            

            // In the main menu scene, clearing IsShowDialogRestorePurchase suppresses the thanks
            // dialog. The sale panel is shown instead, in claimed state, with the FirstPurchase
            // info.
            if (SceneManagerHelper.ActiveSceneBuildIndex == 1)
            {
                Singleton<GameManager>.Instance.IsShowDialogRestorePurchase = false;
                UIMainMenuController.Instance.salePanel.SetClaim(true);
                UIMainMenuController.Instance.salePanel.SetInfo(TypeSaleTop.FirstPurchase);
                UIMainMenuController.Instance.ShowSalePanel(true);
            }

            // Storing now as the daily purchase time means the SetRewardDailyPurchase call that
            // follows passes this moment to Helper.CheckNewDay. DateTime.Now.ToString() writes
            // local time in the current culture's format.
            Singleton<PlayerDataManager>.Instance.SaveTimeDailyPurchase(DateTime.Now.ToString());
        }
    }

    /// <summary>
    /// Grants the daily purchase bonus when Helper.CheckNewDay returns true for the stored time. It
    /// then stores the current local time, which the next call passes to CheckNewDay.
    /// </summary>
    void SetRewardDailyPurchase()
    {
        var canPurchase = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeCheckDailyPurchase());

        if (canPurchase)
        {
            // The bonus list comes from iapConfig.dailyPurchase; each entry is granted through
            // SetRewardPurchase.
            var configInfoPack = Singleton<GameManager>.Instance.iapConfig.dailyPurchase.listRewardPack;
            for (var i = 0; i < configInfoPack.Count; i++)
            {
                SetRewardPurchase(configInfoPack[i]);

                // As with the first-purchase bonus, only Coin, Diamond and Energy are animated,
                // and only when the menu exists.
                if (UIMainMenuController.Instance != null)
                {
                    switch (configInfoPack[i].type)
                    {
                        case TypeRewardIapPack.Coin:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
                            break;
                        case TypeRewardIapPack.Diamond:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
                            break;
                        case TypeRewardIapPack.Energy:
                            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, Vector3.zero,
                                UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
                            break;
                        default:
                            break;
                    }
                }
            }

            // Uses the same main-menu handling as the first-purchase bonus, showing the
            // DailyPurchase info.
            if (SceneManagerHelper.ActiveSceneBuildIndex == 1)
            {
                Singleton<GameManager>.Instance.IsShowDialogRestorePurchase = false;
                UIMainMenuController.Instance.salePanel.SetClaim(true);
                UIMainMenuController.Instance.salePanel.SetInfo(TypeSaleTop.DailyPurchase);
                UIMainMenuController.Instance.ShowSalePanel(true);
            }

            Singleton<PlayerDataManager>.Instance.SaveTimeDailyPurchase(DateTime.Now.ToString());
        }
    }
    /// <summary>
    /// Applies one configured reward by its type. Currencies, materials, bombs, shields, VIP points
    /// and fragments take their count from reward.amount. Ship, weapon, satellite, skin, evolve and
    /// chest rewards ignore the amount. Types not listed do nothing. analytic is passed on to
    /// AddCoin and AddDiamond.
    /// </summary>
    public void SetRewardPurchase(RewardIap reward, string analytic = "iap")
    {
        switch (reward.type)
        {
            case TypeRewardIapPack.Diamond:
                // g may be doubled by the first-purchase bonus before it is added.
                var g = reward.amount;
                // In a diamond-shop purchase only the first Diamond reward triggers the bonuses.
                // The flag is cleared before the bonus calls, which can themselves grant Diamond
                // rewards.
                if (isBuyDiamond)
                {
                    isBuyDiamond = false;
                    // Records reward.amount, the value before any doubling.
                    Singleton<GameManager>.Instance.profileUser.SetNumberDiamondsBought(reward.amount);
                    SetRewardFirstPurchase(ref g);
                    SetRewardDailyPurchase();

                    if (UIMainMenuController.Instance != null)
                    {
                        UIMainMenuController.Instance.topUIMenuPanel.CheckSaleRight();

                        UIMainMenuController.Instance.shopIAP.CheckShowX2Coin();
                    }                   
                }
                // Both branches add g the same way, with or without the main menu.
                if (UIMainMenuController.Instance == null)
                {
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(g, analytic, false);
                }
                else
                {
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(g, analytic, false);
                }
                break;
            // If GetCurrentLevelShipUpgrade(1) is not 0, the coinUnlock value of listPlayerData[1]
            // is credited as diamonds before AddAircraft runs. Aircraft_3 and Aircraft_4 follow
            // the same pattern with indexes 2 and 3.
            case TypeRewardIapPack.Aircraft_2:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(1) != 0)
                {
                    var diamond = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[1].coinUnlock;
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(diamond, analytic, false);
                }
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.LarkAircraft);
                break;
            // Ships granted outright refresh the menu's ship info when the menu exists.
            case TypeRewardIapPack.H370_Aircraff:
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.H370);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }
                break;
            case TypeRewardIapPack.DarkBat:
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.DarkBatAircraft);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }
                break;
            case TypeRewardIapPack.BlueTurn:
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.Tr15);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }
                break;
            case TypeRewardIapPack.PH90:
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.PH90);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }
                break;
            case TypeRewardIapPack.SE_2:
                // Uses the same refund pattern for the SE at index 1, paid in diamonds from
                // diamondUnlock.
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(1) !=  0)
                {
                    var aeUnlock = Singleton<GameManager>.Instance.listSEData.listSEData[1].diamondUnlock;
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(aeUnlock, analytic, false);
                }       
                Singleton<GameManager>.Instance.profileUser.AddSE(TypeSE.Mosquito);
                break;
            case TypeRewardIapPack.Gear:
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(reward.amount);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }
                break;
            // Nut refreshes both the AE and SE info, Gas refreshes the satellite info, and Gear
            // refreshes the ship info.
            case TypeRewardIapPack.Nut:
                Singleton<GameManager>.Instance.profileUser.AddNut(reward.amount);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoAE();
                    UIMainMenuController.Instance.UpdateInfoSE();
                }
                break;
            case TypeRewardIapPack.Gas:
                Singleton<GameManager>.Instance.profileUser.AddGas(reward.amount);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoSatellite();
                }
                break;
            case TypeRewardIapPack.Energy:
                Singleton<GameManager>.Instance.profileUser.AddEnergy(reward.amount, true);
                break;
            case TypeRewardIapPack.Coin:
                Singleton<GameManager>.Instance.profileUser.AddCoin(reward.amount, analytic, true);
                break;
            case TypeRewardIapPack.Aircraft_3:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(2) != 0)
                {
                    var diamond = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[2].coinUnlock;
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(diamond, analytic, false);
                }
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.SwallowAircraft);
                break;
            // If the AE at index 2 already has a level, it is refunded in coins or diamonds
            // according to isUnlockByCoin. Satellte_4 and Satellite_3 do the same with satellite
            // indexes 3 and 2.
            case TypeRewardIapPack.AE_3:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(2) != 0)
                {
                    var aeUnlock = Singleton<GameManager>.Instance.listAEData.aeData[2].priceUnlock;
                    if (Singleton<GameManager>.Instance.listAEData.aeData[2].isUnlockByCoin)
                    {
                        Singleton<GameManager>.Instance.profileUser.AddCoin(aeUnlock, analytic, false);
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.profileUser.AddDiamond(aeUnlock, analytic, false);
                    }
                }      
                Singleton<GameManager>.Instance.profileUser.AddAE(TypeAE.BurstGun);
                break;
            case TypeRewardIapPack.SE_3:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(2) != 0)
                {
                    var aeUnlock = Singleton<GameManager>.Instance.listSEData.listSEData[2].diamondUnlock;
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(aeUnlock, analytic, false);
                }       
                Singleton<GameManager>.Instance.profileUser.AddSE(TypeSE.Bee);
                break;
            case TypeRewardIapPack.Satellte_4:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(3) != 0)
                {
                    var satelliteUnlock = Singleton<GameManager>.Instance.satelliteData.listDataSatellite[3].priceUnlock;
                    if (Singleton<GameManager>.Instance.satelliteData.listDataSatellite[3].isUnlockByCoin)
                    {
                        Singleton<GameManager>.Instance.profileUser.AddCoin(satelliteUnlock, analytic, false);
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.profileUser.AddDiamond(satelliteUnlock, analytic, false);
                    }
                }

                Singleton<GameManager>.Instance.profileUser.AddSatellite(TypeSatellite.Beetle);
                break;
            case TypeRewardIapPack.Bomb:
                Singleton<GameManager>.Instance.profileUser.AddBomb(reward.amount);
                break;
            case TypeRewardIapPack.Defence:
                Singleton<GameManager>.Instance.profileUser.AddShield(reward.amount);
                break;
            case TypeRewardIapPack.Aircraft_4:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(3) != 0)
                {
                    var diamond = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[3].coinUnlock;
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(diamond, analytic, false);
                }
                Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.EagleAircraft);
                break;
            case TypeRewardIapPack.Satellite_3:
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(2) != 0)
                {
                    var satelliteUnlock = Singleton<GameManager>.Instance.satelliteData.listDataSatellite[2].priceUnlock;
                    if (Singleton<GameManager>.Instance.satelliteData.listDataSatellite[2].isUnlockByCoin)
                    {
                        Singleton<GameManager>.Instance.profileUser.AddCoin(satelliteUnlock, analytic, false);
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.profileUser.AddDiamond(satelliteUnlock, analytic, false);
                    }
                }
                Singleton<GameManager>.Instance.profileUser.AddSatellite(TypeSatellite.Flashlight);
                break;
            // A random epic gift is picked first. In the main menu the gift panel is shown only
            // while IsShowDialogRestorePurchase is true. Outside the menu, a CanvasOpenChest layer
            // is created and the gift is shown there.
            case TypeRewardIapPack.Epic_Chest:
                var gift = Helper.RandomGiftEpicOne();
                if (UIMainMenuController.Instance != null)
                {
                    if (Singleton<GameManager>.Instance.IsShowDialogRestorePurchase)
                    {
                        UIMainMenuController.Instance.ShowPanelGiftChest(gift, TypeTreasure.Epic);
                    }
                }
                else
                {
                    GameObject prefabs = CreateLayer("UI/UIChest/CanvasOpenChest");
                    UIOpenChest uiOpenChest = prefabs.GetComponent<UIOpenChest>();
                    // The close action is pushed before ShowGift, so it is already on
                    // GameManager's close stack while the gift is displayed. When run, it hides
                    // the chest and its gifts, then pops the stack.
                    Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
                    {
                        uiOpenChest.Show(false, false);
                        uiOpenChest.HideAllGift();
                        Singleton<GameManager>.Instance.PopStack();
                    });
                    uiOpenChest.ShowGift(gift, TypeTreasure.Epic);
                }
                break;
            case TypeRewardIapPack.Satellite_1:
                Singleton<GameManager>.Instance.profileUser.AddSatellite(TypeSatellite.LaserIngot);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoSatellite();
                }
                break;
            // Vip_Point reuses SetNumberDiamondsBought with reward.amount and adds no diamonds.
            case TypeRewardIapPack.Vip_Point:
                Singleton<GameManager>.Instance.profileUser.SetNumberDiamondsBought(reward.amount);
                break;
            // Fragment rewards add reward.amount fragments for one ship type.
            case TypeRewardIapPack.Frag_DarkBat_Aircraff:
                {
                    AddFragmentShip(TypeAircraft.DarkBatAircraft, reward.amount);
                }
                break;
            case TypeRewardIapPack.Frag_Tr15_Aircraff:
                {
                    AddFragmentShip(TypeAircraft.Tr15, reward.amount);
                }
                break;
            case TypeRewardIapPack.Frag_H370_Aircraff:
                {
                    AddFragmentShip(TypeAircraft.H370, reward.amount);
                }
                break;
            case TypeRewardIapPack.Frag_PH90:
                {
                    AddFragmentShip(TypeAircraft.PH90, reward.amount);
                }
                break;
            // Skin rewards unlock the skin for one ship type; the amount is ignored.
            case TypeRewardIapPack.Skin_Linnet:
                {
                    AddSkinShip(TypeAircraft.LinnetAircraft);
                }
                break;
            case TypeRewardIapPack.Skin_Darkbat:
                {
                    AddSkinShip(TypeAircraft.DarkBatAircraft);
                }
                break;
            case TypeRewardIapPack.Skin_Lark:
                {
                    AddSkinShip(TypeAircraft.LarkAircraft);
                }
                break;
            case TypeRewardIapPack.Skin_Swallow:
                {
                    AddSkinShip(TypeAircraft.SwallowAircraft);
                }
                break;
            // Evolve rewards grant the ship and set its rarity to the given number, from 1 to 3.
            case TypeRewardIapPack.Linnet_Evole1:
                {
                    EvoleShip(TypeAircraft.LinnetAircraft, 1);
                }
                break;
            case TypeRewardIapPack.Linnet_Evole2:
                {
                    EvoleShip(TypeAircraft.LinnetAircraft, 2);
                }
                break;
            case TypeRewardIapPack.Linnet_Evole3:
                {
                    EvoleShip(TypeAircraft.LinnetAircraft, 3);
                }
                break;
            case TypeRewardIapPack.Lark_Evole1:
                {
                    EvoleShip(TypeAircraft.LarkAircraft, 1);
                }
                break;
            case TypeRewardIapPack.Lark_Evole2:
                {
                    EvoleShip(TypeAircraft.LarkAircraft, 2);
                }
                break;
            case TypeRewardIapPack.Lark_Evole3:
                {
                    EvoleShip(TypeAircraft.LarkAircraft, 3);
                }
                break;
            case TypeRewardIapPack.Swallow_Evole1:
                {
                    EvoleShip(TypeAircraft.SwallowAircraft, 1);
                }
                break;
            case TypeRewardIapPack.Swallow_Evole2:
                {
                    EvoleShip(TypeAircraft.SwallowAircraft, 2);
                }
                break;
            case TypeRewardIapPack.Swallow_Evole3:
                {
                    EvoleShip(TypeAircraft.SwallowAircraft, 3);
                }
                break;
            case TypeRewardIapPack.Eagle_Evole1:
                {
                    EvoleShip(TypeAircraft.EagleAircraft, 1);
                }
                break;
            case TypeRewardIapPack.Eagle_Evole2:
                {
                    EvoleShip(TypeAircraft.EagleAircraft, 2);
                }
                break;
            case TypeRewardIapPack.Eagle_Evole3:
                {
                    EvoleShip(TypeAircraft.EagleAircraft, 3);
                }
                break;
            case TypeRewardIapPack.DarkBat_Evole1:
                {
                    EvoleShip(TypeAircraft.DarkBatAircraft, 1);
                }
                break;
            case TypeRewardIapPack.DarkBat_Evole2:
                {
                    EvoleShip(TypeAircraft.DarkBatAircraft, 2);
                }
                break;
            case TypeRewardIapPack.DarkBat_Evole3:
                {
                    EvoleShip(TypeAircraft.DarkBatAircraft, 3);
                }
                break;
            case TypeRewardIapPack.BlueTern_Evole1:
                {
                    EvoleShip(TypeAircraft.Tr15, 1);
                }
                break;
            case TypeRewardIapPack.BlueTern_Evole2:
                {
                    EvoleShip(TypeAircraft.Tr15, 2);
                }
                break;
            case TypeRewardIapPack.BlueTern_Evole3:
                {
                    EvoleShip(TypeAircraft.Tr15, 3);
                }
                break;
            case TypeRewardIapPack.Scarlet_Evole1:
                {
                    EvoleShip(TypeAircraft.H370, 1);
                }
                break;
            case TypeRewardIapPack.Scarlet_Evole2:
                {
                    EvoleShip(TypeAircraft.H370, 2);
                }
                break;
            case TypeRewardIapPack.Scarlet_Evole3:
                {
                    EvoleShip(TypeAircraft.H370, 3);
                }
                break;
            case TypeRewardIapPack.Phoenix_Evole1:
                {
                    EvoleShip(TypeAircraft.PH90, 1);
                }
                break;
            case TypeRewardIapPack.Phoenix_Evole2:
                {
                    EvoleShip(TypeAircraft.PH90, 2);
                }
                break;
            case TypeRewardIapPack.Phoenix_Evole3:
                {
                    EvoleShip(TypeAircraft.PH90, 3);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds the aircraft, then sets its rarity through SetCurrentRareShip with the byte value of
    /// type. In the main menu scene it refreshes the aircraft select panel if present, closes the
    /// evolve info popup and re-checks both sale sides. Scene 1 is expected to hold a
    /// UIMainMenuController instance.
    /// </summary>
    void EvoleShip(TypeAircraft type, int rare)
    {
        Singleton<GameManager>.Instance.profileUser.AddAircraft(type);
        Singleton<GameManager>.Instance.profileUser.SetCurrentRareShip((byte)type, rare);
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (UIMainMenuController.Instance.aircraftSelectPanel != null)
            {
                UIMainMenuController.Instance.aircraftSelectPanel.SetInfoAllShip();
                UIMainMenuController.Instance.aircraftSelectPanel.SetInfoShip((byte)type);
            }

            UIMainMenuController.Instance.ShowPopupInfoEvoleShip(false, 0);
            UIMainMenuController.Instance.topUIMenuPanel.CheckSaleLeft(true);
            UIMainMenuController.Instance.topUIMenuPanel.CheckSaleRight();
        }
    }

    /// <summary>
    /// Marks the ship type's skin with value 1 in PlayerDataManager. It then refreshes the ship and
    /// skin UI and re-reads the evolve popup for its selected ship, each step only when the menu or
    /// popup exists.
    /// </summary>
    void AddSkinShip(TypeAircraft type)
    {
        // add skin

        Singleton<PlayerDataManager>.Instance.SetSkinShip((byte)type, 1);
        if (UIMainMenuController.Instance != null)
        {
            UIMainMenuController.Instance.UpdateInfoShip();
            UIMainMenuController.Instance.UpdateUISkinSkip();
        }
        if (UIMainMenuController.Instance != null && UIMainMenuController.Instance.popupInfoEvoleShip != null )
        {
            UIMainMenuController.Instance.popupInfoEvoleShip.SetInfo(UIMainMenuController.Instance.popupInfoEvoleShip.GetIdShipSelected());
        }

    }

    void AddShip(TypeAircraft type)
    {
    }

    /// <summary>
    /// Adds the fragments to the profile and refreshes the same UI as AddSkinShip, apart from the
    /// skin view.
    /// </summary>
    void AddFragmentShip(TypeAircraft type, int quantity)
    {
        Singleton<GameManager>.Instance.profileUser.AddFragment(type, quantity);
        if (UIMainMenuController.Instance != null)
        {
            UIMainMenuController.Instance.UpdateInfoShip();
        }
        if (UIMainMenuController.Instance != null && UIMainMenuController.Instance.popupInfoEvoleShip != null)
        {
            UIMainMenuController.Instance.popupInfoEvoleShip.SetInfo(UIMainMenuController.Instance.popupInfoEvoleShip.GetIdShipSelected());
        }
    }

    /// <summary>
    /// Store failure callback for any product. It hides the waiting canvas and raises
    /// EventPurchaseDiamondSuccess with false; productName, reason and message are not used here.
    /// </summary>
    void OnPurchaseFail(String productName, PurchaseFailureReason reason, string message)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        EventManager.Instance.Raise(new EventPurchaseDiamondSuccess(false));
    }

    /// <summary>
    /// Records pack state after a successful purchase, working from the raw store id. Each branch
    /// compares id with GetIDPack(n) for a fixed n, and the first match wins. One-time packs save a
    /// purchased flag under n. Premium and Permanent also start day counters, and DarkBat, Ocean
    /// and Rocket move GameManager on to the next shown pack in the main menu. Skin and Beginner
    /// packs raise eventBuySuccess and return early; the rest fall through to CheckLimitPack and
    /// SavePack.
    /// </summary>
    void CheckPackageNonConsumable(string id)
    {
        // Starts as Remove_Ads and keeps that value both in the remove-ads branch and when no
        // branch matches.
        var idPack = IdPackIap.Remove_Ads;
        if (id == PaymentManager.instance.GetIDPack(7))
        {
            idPack = IdPackIap.Starter_Pack;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(7, true);
        }
        else if (id == PaymentManager.instance.GetIDPack(8))
        {
            idPack = IdPackIap.Fantastic3;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(8, true);
        }
        else if (id == PaymentManager.instance.GetIDPack(9))
        {
            idPack = IdPackIap.X_File;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(9, true);
        }
        else if (id == PaymentManager.instance.GetIDPack(10))
        {
            idPack = IdPackIap.Golden_Pack;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(10, true);
        }
        else if (id == PaymentManager.instance.GetIDPack(12))
        {
            idPack = IdPackIap.Supply_pack;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(12, true);
        }
        else if (id == PaymentManager.instance.GetIDPack(0))
        {
            // remove ads
            eventBuySuccess.typeIdPack = IdPackIap.Remove_Ads;
            // Remove-ads sets the GameManager flag, saves index 0 as purchased and raises
            // eventBuySuccess itself, with typeIdPack Remove_Ads.
            Singleton<GameManager>.Instance.isRemveAds = true;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(0, true);
            EventManager.Instance.Raise(eventBuySuccess);
        }
        else if (id == PaymentManager.instance.GetIDPack(11))
        {
            idPack = IdPackIap.Premium_Pack;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(11, true);
            // Premium starts its day count at 1 and stores now as its daily reference time;
            // Permanent does the same with its own keys.
            Singleton<PlayerDataManager>.Instance.SaveNumberDayPremium(1);
            Singleton<PlayerDataManager>.Instance.SaveTimePremiumDaily(DateTime.Now.ToString());
        }
        else if (id == PaymentManager.instance.GetIDPack(13))
        {
            idPack = IdPackIap.Permanent_Pack;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(13, true);
            Singleton<PlayerDataManager>.Instance.SaveNumberDayPermanent(1);
            Singleton<PlayerDataManager>.Instance.SaveTimePermanentDaily(DateTime.Now.ToString());
        }
        else if (id == PaymentManager.instance.GetIDPack(14))
        {
            idPack = IdPackIap.DarkBat_Pack;

            // The next shown pack advances only in the main menu scene.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Singleton<GameManager>.Instance.NextIdShowPack();
            }
        }
        else if (id == PaymentManager.instance.GetIDPack(15))
        {
            idPack = IdPackIap.Ocean_Pack;

            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Singleton<GameManager>.Instance.NextIdShowPack();
            }
        }
        else if (id == PaymentManager.instance.GetIDPack(22))
        {
            idPack = IdPackIap.Rocket_Pack;

            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Singleton<GameManager>.Instance.NextIdShowPack();
            }
        }
        else if (id == PaymentManager.instance.GetIDPack(17))
        {
            idPack = IdPackIap.Super_Coin_Pack;
        }
        else if (id == PaymentManager.instance.GetIDPack(16))
        {
            idPack = IdPackIap.Big_Coin_Pack;
        }
        else if (id == PaymentManager.instance.GetIDPack(18))
        {
            idPack = IdPackIap.Materials_Pack;
        }
        else if (id == PaymentManager.instance.GetIDPack(21))
        {
            idPack = IdPackIap.Scarlet_Pack;
        }
        else if (id == PaymentManager.instance.GetIDPack(23))
        {
            idPack = IdPackIap.DarkPack;
        }
        else if (id == PaymentManager.instance.GetIDPack(24))
        {
            idPack = IdPackIap.BlueturnPack;
        }
        else if (id == PaymentManager.instance.GetIDPack(25))
        {
            idPack = IdPackIap.PhoenixPack;
        }
        else if (id == PaymentManager.instance.GetIDPack(26))
        {
            idPack = IdPackIap.Flaming_Pack;
        }
        else if (id == PaymentManager.instance.GetIDPack(27))
        {
            idPack = IdPackIap.Skin_Ship_Linnet;
            // Skin packs save their flag under the enum's own integer value, not the literal index
            // used in the comparison above.
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            eventBuySuccess.typeIdPack = idPack;
            EventManager.Instance.Raise(eventBuySuccess);
            // Returning here skips CheckLimitPack and SavePack, so skin packs get no limit count
            // and no sale-panel refresh.
            return;
        }
        else if (id == PaymentManager.instance.GetIDPack(28))
        {
            idPack = IdPackIap.Skin_Ship_Lark;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            eventBuySuccess.typeIdPack = idPack;
            EventManager.Instance.Raise(eventBuySuccess);
            return;
        }
        else if (id == PaymentManager.instance.GetIDPack(29))
        {
            idPack = IdPackIap.Skin_Ship_Swallow;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            eventBuySuccess.typeIdPack = idPack;
            EventManager.Instance.Raise(eventBuySuccess);
            return;
        }
        else if (id == PaymentManager.instance.GetIDPack(34))
        {
            idPack = IdPackIap.Skin_Ship_DarkBat;
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            eventBuySuccess.typeIdPack = idPack;
            EventManager.Instance.Raise(eventBuySuccess);
            return;
        }
        else if (id == PaymentManager.instance.GetIDPack(30))
        {
            idPack = IdPackIap.Beginner_Pack;
            // Example: with limitPackBegniner 3 and two earlier purchases, num is 3 and the pack
            // is marked purchased; the count is saved either way.
            var num = Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(idPack) + 1;
            if (num >= Singleton<GameManager>.Instance.dataPlayer.limitPackBegniner)
            {
                Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            }

            Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(num, idPack);
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                UIMainMenuController.Instance.topUIMenuPanel.CheckSaleSpecial();
            }
            eventBuySuccess.typeIdPack = idPack;
            EventManager.Instance.Raise(eventBuySuccess);
            return;
        }

        // Stops here for whichever pack has underlying value 0; an unmatched id also ends here
        // when Remove_Ads has that value.
        if (idPack == 0)
        {
            return;
        }

        // The limit count and purchased flag are saved before SavePack refreshes the UI and raises
        // eventBuySuccess.
        CheckLimitPack(idPack);
        SavePack(idPack);
    }
    /// <summary>
    /// check limit time to remove pack iap
    /// </summary>
    /// <param name="idPack"></param>
    void CheckLimitPack(IdPackIap idPack)
    {
        // listDataShopPack holds the per-pack shop settings, including the limit fields read
        // below.
        var data = Singleton<GameManager>.Instance.dataShopPack.listDataShopPack;
        // listPack maps the pack to its index in listDataShopPack, so the pack must have an entry
        // there.
        var tempData = data[Singleton<GameManager>.Instance.listPack[idPack]];
        // Only limited packs are counted. Example: numLimit 2 and one earlier purchase give num 2,
        // so the pack is flagged as purchased and the count 2 is stored.
        if (tempData.isLimit)
        {
            var num = Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(idPack) + 1;
            if (num >= tempData.numLimit)
            {
                Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess((int)idPack, true);
            }

            // The count is stored through SaveNumPackPurchaseSuccessDarkPack for every limited
            // pack, not just DarkPack.
            Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(num, idPack);
        }
    }

    /// <summary>
    /// Refreshes the UI for the active scene and raises eventBuySuccess with idPack. Scene 1
    /// re-checks both sale sides of the top menu, and scene 2 tells the mission-failed panel which
    /// shop pack index was bought. Other scenes only get the event.
    /// </summary>
    void SavePack(IdPackIap idPack)
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            UIMainMenuController.Instance.topUIMenuPanel.CheckSaleLeft(true);
            UIMainMenuController.Instance.topUIMenuPanel.CheckSaleRight();
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            Singleton<GameController>.Instance.uiController.missionFaildPanel.CheckPurchaseSuccessed(Singleton<GameManager>.Instance.listPack[idPack]);
        }
        eventBuySuccess.typeIdPack = idPack;
        EventManager.Instance.Raise(eventBuySuccess);
    }

    /// <summary>
    /// Loads a prefab from a Resources path, instantiates it and moves it last among its siblings.
    /// Its Canvas is then set to render with the main camera and no extra shader channels. The
    /// prefab root must have a Canvas component. Resources.Load returns null for a missing path,
    /// and Instantiate then throws.
    /// </summary>
    public GameObject CreateLayer(string path)
    {
        GameObject gameObj = Resources.Load(path) as GameObject;
        gameObj = Instantiate(gameObj);
        gameObj.transform.SetAsLastSibling();
        Canvas childCanvas = gameObj.GetComponent<Canvas>();
        childCanvas.worldCamera = Camera.main;
        childCanvas.additionalShaderChannels = AdditionalCanvasShaderChannels.None;
        return gameObj;
    }
    #endregion
}
