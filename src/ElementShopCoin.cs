/*
 * Drives one product tile in the main-menu shop. Init takes a product config and an id, styles the
 * tile from it (currency icons, product icon and background, quantity, price or lock text) and
 * reads the stored purchased flag. The buy and info buttons both lead to ClickBtnPurchase, which
 * checks the VIP and level gates and opens the shop popup with Purchase as its confirm callback.
 * Purchase checks and deducts the matching currency, then PurchaseSuccess grants the item, stores
 * the purchased flag for Coin and Diamond items and refreshes other menu panels. Reset clears the
 * stored flag and turns the buttons back on.
 */
using System.Collections;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementShopCoin : MonoBehaviour
{
    /// <summary>
    /// Product picture. Init sets it from the config's icon index, and some ship products swap it
    /// for a skin sprite.
    /// </summary>
    public Image icon;
    /// <summary>
    /// Tile background. Init picks it by product type, and ship products pick it by the ship's
    /// current rarity through SetBgRare.
    /// </summary>
    public Image imgBG;
    public Button btnBuy;
    public Button btnInfo;
    /// <summary>
    /// Overlay shown while the item counts as purchased. Init shows it from the stored flag, and
    /// PurchaseSuccess shows it after buying a Coin or Diamond item.
    /// </summary>
    public GameObject btnBuyDisable;
    public Text txtQuantity;
    /// <summary>
    /// txtPrice shows the price or a lock message. priceDisable always shows the plain price.
    /// </summary>
    public Text txtPrice, priceDisable;
    public UILocalize txtNameProduct;
    /// <summary>
    /// Set in the Inspector. Init only reads it to show or hide gSale.
    /// </summary>
    public bool isSale;
    public GameObject gSale;
    /// <summary>
    /// Currency icon beside the price. It is hidden while the item is locked by VIP or level.
    /// </summary>
    public Image imgIconPriceOn;
    public Image imgIconPriceOff;
    /// <summary>
    /// True once a Coin or Diamond item is bought. Init loads it from storage, and other currencies
    /// always start false.
    /// </summary>
    private bool isPurchased;
    /// <summary>
    /// Config passed to Init. Every other public method reads it, so Init must run first.
    /// </summary>
    private ElementShopCoinConfig data;
    /// <summary>
    /// Key under which the purchased flag is stored and read in PlayerDataManager, kept separately
    /// for Coin and for Diamond.
    /// </summary>
    private int id;
    [SerializeField]
    private Transform group;
    public void SetAnim(float timeDelay)
    {
    }

    /// <summary>
    /// Sets the skin icon again for the four ship products that have skins, using the same skin
    /// indexes as Init. If GetSkinShip returns 0 or less, the current sprite stays and only its
    /// native size is applied again. Other product types are left unchanged.
    /// </summary>
    public void UpdateIconSkinShip()
    {
        switch (data.type)
        {
            case TypeProductShop.Linnet:
                // The number passed to GetSkinShip is also the index into listIconSkinShipInShop,
                // so the two must stay in step.
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(0) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[0];
                }
                icon.SetNativeSize();
                break;
            case TypeProductShop.Lark:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(1) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[1];
                }
                icon.SetNativeSize();
                break;
            case TypeProductShop.Swallow:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(2) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[2];
                }
                icon.SetNativeSize();
                break;
            case TypeProductShop.DarkBat:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(6) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[6];
                }
                icon.SetNativeSize();
                break;
        }
    }
    /// <summary>
    /// Hides the tile when the product should not be offered: PH90 fragments while that PvP ship is
    /// not owned, and the SE5, AE5, AE6 and VT5 PvP items once their level is 1 or more. It only
    /// ever deactivates the tile and never turns it back on. Init calls it before the rest of the
    /// setup, so a hidden tile is still fully filled in.
    /// </summary>
    public void CheckActive()
    {
        if (data.type == TypeProductShop.PH90)
        {
            if (!Helper.IsOwnedPvPShip((int)TypeAircraft.PH90))
            {
                gameObject.SetActive(false);
                return;
            }
        }
        if (data.type == TypeProductShop.SEPvP1)
        {
            // A level of at least 1 counts as owned. For example, SE5 at level 0 keeps the tile
            // visible, and level 1 hides it.
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE((int)TypeSE.SE5) >= 1)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        if (data.type == TypeProductShop.AEPvP1)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE((int)TypeAE.AE5) >= 1)
            {
                gameObject.SetActive(false);
                return;
            }

        }
        if (data.type == TypeProductShop.AEPvP2)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE((int)TypeAE.AE6) >= 1)
            {
                gameObject.SetActive(false);
                return;
            }

        }
        if (data.type == TypeProductShop.SatellitePvP1)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite((int)TypeSatellite.VT5) >= 1)
            {
                gameObject.SetActive(false);
                return;
            }

        }
    }

    /// <summary>
    /// Recomputes the price or lock text with the same rules Init uses, without touching icons,
    /// buttons or the purchased state.
    /// </summary>
    public void ReLoadInfo()
    {
        // Both gates must pass for the real price to show. For example, needVipUnlock 2 and
        // levelCampaignUnLock 10 with VIP 3 and level 12 shows the price.
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= data.needVipUnlock && Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            txtPrice.text = string.Format("{0}", data.price);
            imgIconPriceOn.gameObject.SetActive(true);
        }
        else
        {
            // When both gates fail, only the VIP message is shown because the level check is an
            // else-if. With VIP 1 against needVipUnlock 3, the text becomes the localized
            // lb_Need_Vip string followed by " 3".
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
            {
                txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)data.needVipUnlock;
            }
            else if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
            {
                txtPrice.text = Localization.Get("lb_Need_Level") + " " + data.levelCampaignUnLock;
            }

            imgIconPriceOn.gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// Sets up the tile for one product and must run before any other public method, because they
    /// all read data. It can be called again on the same tile: the listeners are cleared before
    /// being added, so repeated calls do not stack click handlers.
    /// </summary>
    public void Init(int _id, ElementShopCoinConfig _data)
    {
        id = _id;
        data = _data;
        CheckActive();
        // The product name is shown through UILocalize, so data.Name is used as a localization key
        // and not as display text.
        txtNameProduct.key = data.Name;
        // Only Coin, Diamond and Pvp_Coin set the currency icons. For other currencies the icon
        // sprites stay as they were.
        switch (data.typeMoney)
        {
            case TypeMoney.Coin:
                imgIconPriceOn.sprite = Singleton<GameManager>.Instance.dataUI.coin;
                imgIconPriceOff.sprite = Singleton<GameManager>.Instance.dataUI.coinLock;
                break;
            case TypeMoney.Diamond:
                imgIconPriceOn.sprite = Singleton<GameManager>.Instance.dataUI.diamond;
                imgIconPriceOff.sprite = Singleton<GameManager>.Instance.dataUI.diamondLock;
                break;
            case TypeMoney.Pvp_Coin:
                imgIconPriceOn.sprite = Singleton<GameManager>.Instance.dataUI.pvpCoin;
                imgIconPriceOff.sprite = Singleton<GameManager>.Instance.dataUI.pvpCoinLock;
                break;
            default:
                break;
        }
        imgIconPriceOn.SetNativeSize();
        imgIconPriceOff.SetNativeSize();

        // typeIcon is cast to an index into listIconShop, so the enum order must match that list.
        icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconShop[(int)data.typeIcon];
        // Each product type picks a background slot. Ship products go through SetBgRare instead
        // and get their background from the player's current rarity of that ship.
        switch (_data.type)
        {
            case TypeProductShop.Gear:
            case TypeProductShop.Nut:
            case TypeProductShop.Gas:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[0];
                break;
            case TypeProductShop.Shield:
            case TypeProductShop.Coin:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[1];
                break;
            case TypeProductShop.Energy:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[2];
                break;
            case TypeProductShop.Bomb:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[3];
                break;

            // PH90 and HawkT2 take their background from rarity like the other ships, but no skin
            // icon is checked for them.
            case TypeProductShop.PH90:
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.PH90));
                break;
            case TypeProductShop.SEPvP1:
            case TypeProductShop.SatellitePvP1:
            case TypeProductShop.AEPvP1:
            case TypeProductShop.AEPvP2:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[4];
                break;
            case TypeProductShop.HawkT2:
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.HawkT2));
                break;
            case TypeProductShop.Blue_Iron_Gun_2:
            case TypeProductShop.Blue_Platium_Gun_2:
            case TypeProductShop.Blue_Steel_Gun_2:
            case TypeProductShop.Blue_Iron_Wing_2:
            case TypeProductShop.Blue_Platium_Wing_2:
            case TypeProductShop.Blue_Steel_Wing_2:
            case TypeProductShop.Blue_Iron_Armor_2:
            case TypeProductShop.Blue_Platium_Armor_2:
            case TypeProductShop.Blue_Steel_Armor_2:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[5];
                break;

            case TypeProductShop.Eagle:
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.EagleAircraft));
                break;
            case TypeProductShop.H370:
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.H370));
                break;
            case TypeProductShop.TR15:
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.Tr15));
                break;
            // The skin-icon checks repeat UpdateIconSkinShip, but these cases also set the
            // background from rarity.
            case TypeProductShop.Linnet:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(0) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[0];
                }
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.LinnetAircraft));
                break;
            case TypeProductShop.Lark:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(1) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[1];
                }
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.LarkAircraft));
                break;
            case TypeProductShop.Swallow:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(2) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[2];
                }
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.SwallowAircraft));
                break;
            case TypeProductShop.DarkBat:
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(6) > 0)
                {
                    icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSkinShipInShop[6];
                }
                SetBgRare(Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((int)TypeAircraft.DarkBatAircraft));
                break;
            default:
                break;
        }
        // Runs after every icon assignment above, so the rect fits whichever sprite was chosen
        // last.
        icon.SetNativeSize();
        // The quantity is shown with an x prefix. For example, quantity 50 shows "x50".
        txtQuantity.text = string.Format("x{0}", _data.quantity);

        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= data.needVipUnlock && Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            txtPrice.text = string.Format("{0}", _data.price);
            imgIconPriceOn.gameObject.SetActive(true);
        }
        else
        {
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
            {
                txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)data.needVipUnlock;
            }
            else if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
            {
                txtPrice.text = Localization.Get("lb_Need_Level") + " " + data.levelCampaignUnLock;
            }

            imgIconPriceOn.gameObject.SetActive(false);

        }
        // The disabled-price label always gets the plain price, whatever the lock state.
        priceDisable.text = string.Format("{0}", _data.price);
        if (isSale)
        {
            gSale.SetActive(true);
        }
        else
        {
            gSale.SetActive(false);
        }
        // Only Coin and Diamond items have a stored purchased flag. Pvp_Coin and War_Medals items
        // always start unpurchased, so they can be bought again each time.
        if (data.typeMoney == TypeMoney.Coin)
        {
            isPurchased = Singleton<PlayerDataManager>.Instance.GetStatusProductShopCoin(id);

        }
        else if (_data.typeMoney == TypeMoney.Diamond)
        {
            isPurchased = Singleton<PlayerDataManager>.Instance.GetStatusProductShopDamond(id);
        }
        else
        {
            isPurchased = false;
        }
        // While purchased, the old listeners stay attached. ClickBtnPurchase then returns at once
        // because isPurchased is true, and the info button also stops accepting clicks.
        if (isPurchased)
        {
            btnBuyDisable.SetActive(true);
            btnInfo.interactable = false;
        }
        else
        {
            // Listeners are cleared first so that a second Init on the same tile leaves exactly
            // one handler on each button.
            btnBuy.onClick.RemoveAllListeners();
            btnInfo.onClick.RemoveAllListeners();
            btnBuyDisable.SetActive(false);
            btnBuy.onClick.AddListener(ClickBtnPurchase);
            btnInfo.onClick.AddListener(ClickBtnPurchase);
            btnInfo.interactable = true;
        }
    }

    /// <summary>
    /// Maps the ship rarity value to a background slot. Blue uses the same slot as the Blue_*
    /// device items, and Yellow the same slot as the PvP items. A rarity not listed here leaves the
    /// current background in place.
    /// </summary>
    void SetBgRare(int rare)
    {
        switch ((TypeRare)rare)
        {
            case TypeRare.Green:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[7];
                break;
            case TypeRare.Blue:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[5];
                break;
            case TypeRare.Purple:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[6];
                break;
            case TypeRare.Yellow:
                imgBG.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[4];
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Grants the bought item after Purchase has taken the payment. It is called only from Purchase
    /// in this class. The analytics event is logged first, before anything is granted.
    /// </summary>
    public void PurchaseSuccess()
    {
        Analytics.LogBuyShop(data);

        // Coin and Diamond items are marked purchased and the flag is saved under id, so the tile
        // stays disabled after a reload. Pvp_Coin and War_Medals items skip this block and stay
        // buyable.
        if (data.typeMoney == TypeMoney.Coin)
        {
            isPurchased = true;
            btnBuyDisable.SetActive(true);
            btnInfo.interactable = false;
            Singleton<PlayerDataManager>.Instance.SetStatusProductShopCoin(id, isPurchased);
        }
        else if (data.typeMoney == TypeMoney.Diamond)
        {
            isPurchased = true;
            Singleton<PlayerDataManager>.Instance.SetStatusProductShopDamond(id, isPurchased);
            btnBuyDisable.SetActive(true);
            btnInfo.interactable = false;
        }
        switch (data.type)
        {
            case TypeProductShop.Bomb:
                // Each resource case adds data.quantity to the profile. Some cases also refresh
                // the main-menu panel that shows that resource, but only when the controller
                // instance exists.
                Singleton<GameManager>.Instance.profileUser.AddBomb(data.quantity);
                break;
            case TypeProductShop.Gas:
                Singleton<GameManager>.Instance.profileUser.AddGas(data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSatellite();
                }
                break;
            case TypeProductShop.Gear:
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
                }
                break;
            case TypeProductShop.Nut:
                Singleton<GameManager>.Instance.profileUser.AddNut(data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoAE();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSE();
                }
                break;
            case TypeProductShop.Shield:
                Singleton<GameManager>.Instance.profileUser.AddShield(data.quantity);
                break;
            case TypeProductShop.Coin:
                // Coins and energy also start the flying-icon animation toward their counter in
                // the top bar. Coins animate after the balance changes, and energy animates before
                // it.
                Singleton<GameManager>.Instance.profileUser.AddCoin(data.quantity, Analytics.DSHOP, true);
                MoveCollectCoin();
                break;
            case TypeProductShop.Energy:
                MoveCollectEnergy();
                Singleton<GameManager>.Instance.profileUser.AddEnergy(data.quantity, true);
                break;
            // Ship fragment products all go through AddFragmentShip, which also refreshes the ship
            // views.
            case TypeProductShop.PH90:
                AddFragmentShip(TypeAircraft.PH90, data.quantity);
                break;
            case TypeProductShop.HawkT2:

                AddFragmentShip(TypeAircraft.HawkT2, data.quantity);

                break;

            case TypeProductShop.DarkBat:
                AddFragmentShip(TypeAircraft.DarkBatAircraft, data.quantity);
                break;
            case TypeProductShop.TR15:
                AddFragmentShip(TypeAircraft.Tr15, data.quantity);
                break;
            case TypeProductShop.H370:
                AddFragmentShip(TypeAircraft.H370, data.quantity);
                break;
            case TypeProductShop.Linnet:
                AddFragmentShip(TypeAircraft.LinnetAircraft, data.quantity);
                break;
            case TypeProductShop.Lark:
                AddFragmentShip(TypeAircraft.LarkAircraft, data.quantity);
                break;
            case TypeProductShop.Swallow:
                AddFragmentShip(TypeAircraft.SwallowAircraft, data.quantity);
                break;
            case TypeProductShop.Eagle:
                AddFragmentShip(TypeAircraft.EagleAircraft, data.quantity);
                break;
            case TypeProductShop.SEPvP1:

                // PvP fragment items check their cap after being added. Once the player's
                // fragments reach maxCoupon, the shop controller runs its own CheckActive and this
                // tile hides itself. The early return also skips the SetActiveReset call at the
                // end of this method.
                Singleton<GameManager>.Instance.profileUser.AddFragmentSE(TypeSE.SE5, data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSE();
                }
                // For example, if maxCoupon is 30 and the player holds 25, buying 5 reaches 30 and
                // the tile hides. Buying 4 leaves it visible.
                if (Singleton<GameManager>.Instance.profileUser.GetFragmentSE(TypeSE.SE5) >= Singleton<GameManager>.Instance.listSEData.listSEData[(int)TypeSE.SE5].maxCoupon)
                {
                    if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                    {
                        Singleton<UIMainMenuController>.Instance.shopCoinController.CheckActive();
                    }
                    gameObject.SetActive(false);
                    return;
                }
                break;
            case TypeProductShop.SatellitePvP1:
                Singleton<GameManager>.Instance.profileUser.AddFragmentSatellte(TypeSatellite.VT5, data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSatellite();
                }
                if (Singleton<GameManager>.Instance.profileUser.GetFragmentSatellite(TypeSatellite.VT5) >= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(int)TypeSatellite.VT5].maxCoupon)
                {
                    if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                    {
                        Singleton<UIMainMenuController>.Instance.shopCoinController.CheckActive();
                    }
                    gameObject.SetActive(false);
                    return;
                }
                break;
            case TypeProductShop.AEPvP1:
                Singleton<GameManager>.Instance.profileUser.AddFragmentAE(TypeAE.AE5, data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoAE();

                }
                if (Singleton<GameManager>.Instance.profileUser.GetFragmentAE(TypeAE.AE5) >= Singleton<GameManager>.Instance.listAEData.aeData[(int)TypeAE.AE5].maxCoupon)
                {
                    if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                    {
                        Singleton<UIMainMenuController>.Instance.shopCoinController.CheckActive();
                    }
                    gameObject.SetActive(false);
                    return;
                }

                break;
            case TypeProductShop.AEPvP2:
                Singleton<GameManager>.Instance.profileUser.AddFragmentAE(TypeAE.AE6, data.quantity);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoAE();

                }
                if (Singleton<GameManager>.Instance.profileUser.GetFragmentAE(TypeAE.AE6) >=
                    Singleton<GameManager>.Instance.listAEData.aeData[(int)TypeAE.AE6].maxCoupon)
                {
                    if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                    {
                        Singleton<UIMainMenuController>.Instance.shopCoinController.CheckActive();
                    }
                    gameObject.SetActive(false);
                    return;
                }

                break;
            // Device fragment products add fragments of one catalog slot (gun, wing or armor) at
            // one rank, cast to int for the profile API.
            case TypeProductShop.Blue_Iron_Gun_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)RankDevice.Blue_Iron, data.quantity); break;
            case TypeProductShop.Blue_Platium_Gun_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)RankDevice.Blue_Platium, data.quantity); break;
            case TypeProductShop.Blue_Steel_Gun_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)RankDevice.Blue_Steel, data.quantity); break;

            case TypeProductShop.Blue_Iron_Wing_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)RankDevice.Blue_Iron, data.quantity); break;
            case TypeProductShop.Blue_Platium_Wing_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)RankDevice.Blue_Platium, data.quantity); break;
            case TypeProductShop.Blue_Steel_Wing_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)RankDevice.Blue_Steel, data.quantity); break;

            case TypeProductShop.Blue_Iron_Armor_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)RankDevice.Blue_Iron, data.quantity); break;
            case TypeProductShop.Blue_Platium_Armor_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)RankDevice.Blue_Platium, data.quantity); break;
            case TypeProductShop.Blue_Steel_Armor_2: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)RankDevice.Blue_Steel, data.quantity); break;

            // Light and Dark device items are granted here, but Init gives them no background
            // case, so their background is left as it was.
            case TypeProductShop.Light_Gun: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)RankDevice.Light, data.quantity); break;
            case TypeProductShop.Light_Wing: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)RankDevice.Light, data.quantity); break;
            case TypeProductShop.Light_Armor: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)RankDevice.Light, data.quantity); break;

            case TypeProductShop.Dark_Gun: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)RankDevice.Dark, data.quantity); break;
            case TypeProductShop.Dark_Wing: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)RankDevice.Dark, data.quantity); break;
            case TypeProductShop.Dark_Armor: Singleton<GameManager>.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)RankDevice.Dark, data.quantity); break;

        }

        // Runs for every product that does not return early above. It turns on the shop
        // controller's reset option.
        if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
        {
            Singleton<UIMainMenuController>.Instance.shopCoinController.SetActiveReset(true);
        }
    }

    /// <summary>
    /// Adds ship fragments, then refreshes the related UI. If the fragment count has reached the
    /// ship's maxCoupon, the shop controller runs its CheckActive. The popup showing ship evolution
    /// is refreshed with its currently selected ship, and then the ship info panel is updated.
    /// </summary>
    void AddFragmentShip(TypeAircraft typeAircraft, int quantity)
    {
        Singleton<GameManager>.Instance.profileUser.AddFragment(typeAircraft, quantity);
        // The maxCoupon != 0 test stops ships with no cap from always matching, because any count
        // is at least 0. For example, with maxCoupon 0 and 12 fragments, the shop check is
        // skipped.
        if (Singleton<GameManager>.Instance.profileUser.GetFragment(typeAircraft) >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(int)typeAircraft].maxCoupon && Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(int)typeAircraft].maxCoupon != 0)
        {
            if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
            {
                Singleton<UIMainMenuController>.Instance.shopCoinController.CheckActive();
            }
        }
        if (Singleton<UIMainMenuController>.Instance.popupInfoEvoleShip != null)
        {
            Singleton<UIMainMenuController>.Instance.popupInfoEvoleShip.SetInfo(Singleton<UIMainMenuController>.Instance.popupInfoEvoleShip.GetIdShipSelected());
        }
        if (Singleton<UIMainMenuController>.Instance != null)
        {
            Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
        }
    }

    /// <summary>
    /// Invoked by the shop popup as its confirm callback. It compares the balance of the product's
    /// currency with data.price. If the balance is enough, it deducts the price by adding a
    /// negative amount and calls PurchaseSuccess. Otherwise it opens the not-enough-resources panel
    /// for that currency. A currency with no case here does nothing.
    /// </summary>
    public void Purchase()
    {
        switch (data.typeMoney)
        {
            case TypeMoney.Coin:
                // Equal balance is enough. For example, a price of 500 with exactly 500 coins
                // succeeds and leaves 0, while 300 coins opens the panel and deducts nothing.
                if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= data.price)
                {
                    Singleton<GameManager>.Instance.profileUser.AddCoin(-data.price, Analytics.CSHOP);
                    PurchaseSuccess();
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
                }
                break;
            case TypeMoney.Diamond:
                if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= data.price)
                {
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(-data.price, Analytics.DSHOP);
                    PurchaseSuccess();
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
                }
                break;
            case TypeMoney.Pvp_Coin:
                if (Singleton<GameManager>.Instance.profileUser.GetPvPMedal() >= data.price)
                {
                    Singleton<GameManager>.Instance.profileUser.AddPvpMedal(-data.price);
                    // PvP medals and war medals refresh their own shop's counter before the item
                    // is granted.
                    Singleton<UIMainMenuController>.Instance.shopPVPController.UpdateUIMedal();
                    PurchaseSuccess();
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.PvPCoin);
                }
                break;
            case TypeMoney.War_Medals:
                if (Singleton<GameManager>.Instance.profileUser.GetWarMedal() >= data.price)
                {
                    Singleton<GameManager>.Instance.profileUser.AddWarMedal(-data.price);
                    Singleton<UIMainMenuController>.Instance.shopWarZoneController.UpdateUIWarMedal();
                    PurchaseSuccess();
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.War_Medail);
                }
                break;
        }
    }
    /// <summary>
    /// Shared click handler for both buttons. It plays the click sound even when the item is
    /// already purchased. If the item is locked, it sends the player to the unlock path instead of
    /// opening the popup.
    /// </summary>
    public void ClickBtnPurchase()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (isPurchased)
        {
            return;
        }
        // Uses the same gate as the price text in Init. When it passes, the popup receives
        // Purchase together with the current background and icon sprites, so the popup looks like
        // this tile.
        if ((int)Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= (int)data.needVipUnlock && Singleton<PlayerDataManager>.Instance.GetLevelReached() >= data.levelCampaignUnLock)
        {
            Singleton<UIMainMenuController>.Instance.popupController.popUpShop.Init(Purchase, imgBG.sprite, icon.sprite, data);
            Singleton<UIMainMenuController>.Instance.popupController.popUpShop.Show(true, false);
            // The close action is pushed onto the game manager's close stack, so whatever pops
            // that stack can close this popup.
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                Singleton<UIMainMenuController>.Instance.popupController.popUpShop.Close();
            });
        }
        else
        {
            // A failed VIP gate takes priority and opens the in-app purchase panel. A failed level
            // gate alone opens map selection.
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < data.needVipUnlock)
            {
                Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
            }
            else if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < data.levelCampaignUnLock)
            {
                Singleton<UIMainMenuController>.Instance.OpenPanelChooseMap();
            }

        }

    }
    /// <summary>
    /// Makes the tile buyable again and saves the cleared flag. It attaches the same listeners Init
    /// adds for unpurchased items. Coin items write to the coin store, and every other currency
    /// writes to the diamond store under the same id.
    /// </summary>
    public void Reset()
    {
        isPurchased = false;
        btnBuy.onClick.RemoveAllListeners();
        btnInfo.onClick.RemoveAllListeners();
        btnBuyDisable.SetActive(false);
        btnBuy.onClick.AddListener(ClickBtnPurchase);
        btnInfo.onClick.AddListener(ClickBtnPurchase);
        btnInfo.interactable = true;
        if (data.typeMoney == TypeMoney.Coin)
        {
            Singleton<PlayerDataManager>.Instance.SetStatusProductShopCoin(id, isPurchased);
        }
        else
        {
            Singleton<PlayerDataManager>.Instance.SetStatusProductShopDamond(id, isPurchased);
        }
    }

    /// <summary>
    /// Starts the coin fly animation from this tile toward the top-bar coin icon. It needs the
    /// GameObject to be active so the coroutine can run.
    /// </summary>
    private void MoveCollectCoin()
    {
        StartCoroutine(InstanceItemMove(TypeMoveItem.Coin, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin()));
    }

    /// <summary>
    /// Spawns numberItemMove flying items, one every 0.1 seconds. For example, 5 items appear at 0,
    /// 0.1, 0.2, 0.3 and 0.4 seconds. Each starts at the icon and passes through a point whose x is
    /// random within ±offsetXInstanceItemMove of the icon and whose y is offsetYInstanceItemMove
    /// above it, before moving to target.
    /// </summary>
    private IEnumerator InstanceItemMove(TypeMoveItem _type, Vector3 target)
    {
        // One vector is reused for every item. Each Move call gets its own copy because Vector3 is
        // a struct.
        var target1 = Vector3.zero;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            IMove moveItem = new MoveLine();
            target1.x = Random.Range(icon.transform.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove, icon.transform.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            target1.y = icon.transform.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(_type, icon.transform.position, target1, target);
            // Deactivating the tile stops this coroutine, so any items not yet spawned never
            // appear.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Same animation as MoveCollectCoin, but toward the energy icon in the top bar.
    /// </summary>
    private void MoveCollectEnergy()
    {
        StartCoroutine(InstanceItemMove(TypeMoveItem.Enegry, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy()));
    }
}
