/*
 * Drives one shop tile for an in-app purchase pack. Init binds an ElementShopPackConfig and fills
 * the name, discount badge, icon and price label, wires both buttons to the package popup, and
 * decides whether the tile is visible. SetAnim and UpdateDataPack recompute the price label and
 * visibility later and read the data field that Init set. The price label shows the localized
 * store price once the VIP and campaign-level requirements are met, and otherwise shows a hint
 * naming the missing requirement. Buy-success events from EventManager hide limited packs once
 * their purchase count passes the limit, and the listener is added in Start and removed in
 * OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementShopPackage : MonoBehaviour
{
    public Image imgIcon;
    public Button btnBuy;
    public Button btnBuyInfo;
    public Text txtPrice;
    public Text txtName;
    public Text txtDiscount;
    public GameObject gDiscount;
    /// <summary>
    /// Set by Init; every other method reads it.
    /// </summary>
    private ElementShopPackConfig data;
    /// <summary>
    /// pos1 and pos2 are spawn points half a unit left and right of the tile at the same height,
    /// filled by MoveCollectCoin.
    /// </summary>
    private Vector3 pos1;
    private Vector3 pos2;

    [SerializeField] private Transform group;

    private void Start()
    {
        // Start runs once per instance, so each tile subscribes once, and OnDestroy removes the
        // subscription.
        EventManager.Instance.AddListener<EventBuySuccess>(OnBuySuccess);
    }

    public void SetAnim(float timeDelay)
    {
        // The tile is hidden when the pack is not allowed or has already been bought, and the
        // early return then skips the label refresh. The method reads data directly, so Init must
        // have run first.
        if (!Helper.isShowPack(data.typePack) || Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)data.typePack))
        {
            gameObject.SetActive(false);
            return;
        }

        // This only rewrites the badge text. Whether gDiscount is shown stays as Init left it.
        if (string.IsNullOrEmpty(data.contentDiscound))
        {
            txtDiscount.text = data.priceDiscount;
        }
        else
        {
            txtDiscount.text = Localization.Get(data.contentDiscound) + data.priceDiscount;
        }

        // The branches are checked in order: requirements met, then the iOS review flag, then the
        // VIP shortfall, then the level shortfall. The else branches cover every case in which a
        // requirement is unmet, so one branch always sets the text. When both requirements are
        // missing, the VIP hint wins. Example: needVipUnlock 2, player VIP 1, level high enough
        // gives the "lb_Need_Vip" text followed by " 2".
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= data.needVipUnlock &&
                 Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[data.typePack].localizedPrice;
        }
        else if (Singleton<GameManager>.Instance.isShowReviewIOS)
        {
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[data.typePack].localizedPrice;
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
        {
            // The int cast prints the VIP requirement as its number.
            txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)data.needVipUnlock;
        }
        else if(Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
        {
            txtPrice.text = Localization.Get("lb_Need_Level") + " " + data.levelCampaignUnLock;
        }
    }

    /// <summary>
    /// This works like SetAnim but skips the purchased check, can reactivate the tile, and has no
    /// iOS review branch. A locked pack therefore shows its requirement even when the review flag
    /// is set. It does nothing until Init has supplied data.
    /// </summary>
    public void UpdateDataPack()
    {
        if (data == null)
        {
            return;
        }

        if (!Helper.isShowPack(data.typePack))
        {
            gameObject.SetActive(false);
            return;
        }

        // This shows a tile again if it was hidden earlier and its pack is now allowed.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= data.needVipUnlock &&
            Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[data.typePack].localizedPrice;
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
        {
            txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)data.needVipUnlock;
        }
        else if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
        {
            txtPrice.text = Localization.Get("lb_Need_Level") + " " + data.levelCampaignUnLock;
        }
    }

    public void Init(ElementShopPackConfig _data)
    {
        data = _data;
        // The name label is localized through a UILocalize keyed on data.Name, and calling
        // OnLocalize applies the text at once.
        var localize = txtName.gameObject.AddComponent<UILocalize>();
        localize.key = data.Name;
        localize.OnLocalize();
        // The badge is hidden only when both contentDiscound and priceDiscount are empty. A
        // non-empty contentDiscound is localized and prefixed to priceDiscount.
        if (string.IsNullOrEmpty(data.contentDiscound))
        {
            if (string.IsNullOrEmpty(data.priceDiscount))
            {   
                gDiscount.SetActive(false);
            }
            else
            {
                gDiscount.SetActive(true);
                txtDiscount.text = data.priceDiscount;
            }

        }
        else
        {
            gDiscount.SetActive(true);
            txtDiscount.text = Localization.Get(data.contentDiscound) + data.priceDiscount;
        }

        imgIcon.sprite = data.iconPack;
        // Clearing listeners first keeps repeated Init calls from stacking several purchase
        // handlers on the same button.
        btnBuy.onClick.RemoveAllListeners();
        btnBuyInfo.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(ClickBtnPurchase);
        btnBuyInfo.onClick.AddListener(ClickBtnPurchase);

        // This is the same price-label chain as in SetAnim, including the iOS review branch.
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= data.needVipUnlock &&
                Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_data.typePack].localizedPrice;
        }
        else if (Singleton<GameManager>.Instance.isShowReviewIOS)
        {
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_data.typePack].localizedPrice;
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
        {
            txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)data.needVipUnlock;
        }
        else if(Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
        {
            txtPrice.text = Localization.Get("lb_Need_Level") + " " + data.levelCampaignUnLock;
        }

        // Visibility is decided after the labels are filled. A pack that is not allowed is hidden
        // and the method returns. A purchased pack is hidden. Permanent_Pack follows
        // GameManager.isActivePackPermanent, and every other pack is shown.
        if (!Helper.isShowPack(_data.typePack))
        {
            gameObject.SetActive(false);
            return;
        }

        if (Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)data.typePack))
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (data.typePack == IdPackIap.Permanent_Pack)
            {
                gameObject.SetActive(Singleton<GameManager>.Instance.isActivePackPermanent);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        // This runs last so the remote-config flag can override the decision above and hide
        // Premium_Pack even when it would otherwise be shown.
        if (RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue && _data.typePack == IdPackIap.Premium_Pack)
        {
            gameObject.SetActive(false);
        }

    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventBuySuccess>(OnBuySuccess);
    }

    /// <summary>
    /// ClickBtnPurchase passes this to the popup as its callback, so the store purchase starts only
    /// from the popup.
    /// </summary>
    void Purchase()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.iapController.PurchaseProduct(data.typePack, false);
    }

    /// <summary>
    /// For DarkBat_Pack and Ocean_Pack the tile stays visible until the stored count plus one
    /// exceeds 4. For example, a stored 4 gives 5, which hides the tile. Every other pack hides
    /// right away.
    /// </summary>
    void TestPurchase()
    {
        Singleton<GameManager>.Instance.iapController.TestIAPSuccess(data.typePack);
        if (data.typePack == IdPackIap.DarkBat_Pack || data.typePack == IdPackIap.Ocean_Pack)
        {
            int num = Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(data.typePack) + 1;
            if (num > 4)
                gameObject.SetActive(false);
        }
        else
            gameObject.SetActive(false);
    }

    /// <summary>
    /// This shows the package popup for this pack and pushes a close delegate onto
    /// m_objectCloseStack, so a stack-driven back action closes it.
    /// </summary>
    public void ClickBtnPurchase()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.popupController.popUpShopPackage.Init(Purchase, data);
        Singleton<UIMainMenuController>.Instance.popupController.popUpShopPackage.Show(true, false);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate
        {
            Singleton<UIMainMenuController>.Instance.popupController.popUpShopPackage.Close();
        });
    }

    /// <summary>
    /// Every tile receives every buy event, and only the tile whose typePack matches reacts. Only
    /// limited packs hide. A numLimit of 1 hides at once. Otherwise, with numLimit 3, a stored
    /// count of 2 gives 3 and the tile stays, while a stored count of 3 gives 4 and the tile hides.
    /// </summary>
    private void OnBuySuccess(EventBuySuccess _data)
    {

        if (data.typePack == _data.typeIdPack)
        {
            if (data.isLimit)
            {
                if (data.numLimit == 1)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    int num = Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(data.typePack) + 1;
                    if (num > data.numLimit)
                        gameObject.SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// The switch chooses which items fly for each pack. Cases that only break spawn nothing, and
    /// two-item packs use the left and right spawn points.
    /// </summary>
    void MoveCollectCoin()
    {
        pos1.x = transform.position.x - 0.5f;
        pos1.y = transform.position.y;
        pos2.y = pos1.y;
        pos2.x = transform.position.x + 0.5f;
        switch (data.typePack)
        {
            case IdPackIap.Remove_Ads:
                break;
            case IdPackIap.One:
                break;
            case IdPackIap.Heap:
                break;
            case IdPackIap.Pack:
                break;
            case IdPackIap.Cloth_Sack:
                break;
            case IdPackIap.Iron_Case:
                break;
            case IdPackIap.GoldenChest:
                break;
            case IdPackIap.Starter_Pack:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, pos1));
                StartCoroutine(InstanceItemMove(TypeMoveItem.Coin, pos2));
                break;
            case IdPackIap.Fantastic3:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, transform.position));
                break;
            case IdPackIap.X_File:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, transform.position));
                break;
            case IdPackIap.Golden_Pack:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, pos1));
                StartCoroutine(InstanceItemMove(TypeMoveItem.Coin, pos2));
                break;
            case IdPackIap.Premium_Pack:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, pos1));
                StartCoroutine(InstanceItemMove(TypeMoveItem.Diamond, pos2));
                break;
            case IdPackIap.Supply_pack:
                StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, pos1));
                StartCoroutine(InstanceItemMove(TypeMoveItem.Coin, pos2));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Spawns numberItemMove MoveLine items, 0.1 seconds apart. Each goes from posInstance to a
    /// point at a random x within ±offsetXInstanceItemMove and offsetYInstanceItemMove higher, then
    /// toward the position returned by PosIconDiamond, whatever the item type.
    /// </summary>
    IEnumerator InstanceItemMove(TypeMoveItem type, Vector3 posInstance)
    {
        Vector3 target = Vector3.zero;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            IMove moveItem = new MoveLine();
            target.x = UnityEngine.Random.Range(posInstance.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove,
                posInstance.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            target.y = posInstance.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(type, posInstance, target, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond());
            yield return new WaitForSeconds(0.1f);
        }
    }
}
