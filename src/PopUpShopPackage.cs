/*
 * Shows an in-app purchase pack popup in one of three modes: a regular pack from listPack that the
 * player can page through, a special offer from listPackSpecial with paging hidden, or an aircraft
 * evolution pack shown through packEvol. The public Init builds listDataPack from GameManager's
 * shop pack list and sets the starting index. Next and Previous wrap around that list and redraw
 * through the private Init overload. Each mode hides the other pack elements, clears and rewires
 * the listeners of btnBuy or btnSale, and fills the price text from
 * iapController.dictInfoPricePack. Close hides the popup, pops the GameManager stack and hides
 * packEvol.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PopUpShopPackage : UIPopup
{
    public Button btnBuy, btnSale, btnClose;
    [SerializeField]
    private Button btNext, btPrevious;
    /// <summary>
    /// Element per regular pack id, looked up by indexer, so any pack id passed to Init, the
    /// private Init or ActivePack must be a key or the lookup throws KeyNotFoundException.
    /// </summary>
    [SerializeField]
    private Dictionary<IdPackIap, ElementPopupPack> listPack;
    [SerializeField]
    private Dictionary<IdPackIap, ElementPackOffer> listPackSpecial;
    [SerializeField]
    private ElementPackEvol packEvol;
    [SerializeField]
    private Text txtPrice, txtPriceSaleNew, txtPriceSaleOld;
    /// <summary>
    /// Pages for Next and Previous, rebuilt on every public Init call; reused and cleared rather
    /// than reallocated.
    /// </summary>
    private List<ElementShopPackConfig> listDataPack;
    private string localizedPrice;
    /// <summary>
    /// Index into listDataPack of the pack currently shown.
    /// </summary>
    private int id;
    /// <summary>
    /// Aircraft and rarity currently previewed by the evolution review paging; set by InitPackEvol
    /// and stepped by NextReview and PreviousReview.
    /// </summary>
    private TypeAircraft typeAircraftReview;
    private int rareReview;

    private void Start()
    {
        // Only close and paging are wired once here; buy and sale listeners are replaced on each
        // Init call because their target changes with the pack shown.
        btnClose.onClick.AddListener(Close);
        btNext.onClick.AddListener(Next);
        btPrevious.onClick.AddListener(Previous);
    }

    /// <summary>
    /// Hides the evolution view and every regular and special element, then shows only the
    /// requested regular pack and enables paging; the public Init may hide paging again afterwards.
    /// </summary>
    private void ActivePack(IdPackIap typePack)
    {
        packEvol.gameObject.SetActive(false);
        foreach (var item in listPackSpecial)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in listPack)
        {
            item.Value.gameObject.SetActive(false);
        }
        listPack[typePack].gameObject.SetActive(true);
        btNext.gameObject.SetActive(true);
        btPrevious.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same hiding as ActivePack, but paging is turned off because special offers are not part of
    /// listDataPack.
    /// </summary>
    private void ActivePackSpecial(IdPackIap typePack)
    {
        packEvol.gameObject.SetActive(false);
        foreach (var item in listPack)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in listPackSpecial)
        {
            item.Value.gameObject.SetActive(false);
        }
        listPackSpecial[typePack].gameObject.SetActive(true);
        btNext.gameObject.SetActive(false);
        btPrevious.gameObject.SetActive(false);
    }
    /// <summary>
    /// The local id counts the non-matching packs already added, so when the requested pack is
    /// reached it equals the index that pack will take in listDataPack. Example: shop list [A
    /// bought, B showable, C requested, D showable] adds B (id 1), then stores this.id = 1 and adds
    /// C at index 1, then D, giving [B, C, D] with C current. The requested pack is added even if
    /// already bought or hidden, so the list is never empty after this call.
    /// </summary>
    public void Init(Action action, ElementShopPackConfig dataPack)
    {
        int id = 0;
        if (listDataPack == null)
        {
            listDataPack = new List<ElementShopPackConfig>();
        }
        else
        {
            listDataPack.Clear();
        }
        this.id = 0;
        // In sale mode the sale button closes the popup and then runs the caller's action, not a
        // direct purchase.
        if (listPack[dataPack.typePack].isSale)
        {
            btnBuy.gameObject.SetActive(false);
            btnSale.gameObject.SetActive(true);
            btnSale.onClick.RemoveAllListeners();
            btnSale.onClick.AddListener(() =>
            {
                Close();
                action();
            });
            txtPriceSaleNew.text = Localization.Get("lb_new_price") + " " + Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
            // The crossed-out old price is computed once from the store metadata and the element's
            // ratio and cached on the element; if it is still empty afterwards, "?" is shown
            // instead.
            if (string.IsNullOrEmpty(listPack[dataPack.typePack].priceFake))
            {
                listPack[dataPack.typePack].priceFake = Helper.GetFakePrice(Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].metadata, listPack[dataPack.typePack].ratio);
            }
            if (string.IsNullOrEmpty(listPack[dataPack.typePack].priceFake))
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " ?";
            }
            else
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " " + listPack[dataPack.typePack].priceFake;
            }
        }
        else
        {
            btnSale.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(true);
            btnBuy.onClick.RemoveAllListeners();            
            // Branch order matters: with both thresholds met the price is shown and the caller's
            // action runs; otherwise the isShowReviewIOS flag still shows the price and buys. When
            // both VIP and level are too low, the VIP message wins and the button opens the IAP
            // panel; only a level shortfall leads to the map chooser.
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= dataPack.needVipUnlock && Singleton<PlayerDataManager>.Instance.GetLevelReached() >= dataPack.levelCampaignUnLock)
            {
                txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    action();
                });
            }
            else if (Singleton<GameManager>.Instance.isShowReviewIOS)
            {
                txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    action();
                });
            }
            else if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < dataPack.needVipUnlock)
            {
                txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)dataPack.needVipUnlock;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    // The popup always closes; the redirect runs only when a main menu controller
                    // instance exists.
                    if(Singleton<UIMainMenuController>.Instance != null)
                    {
                        Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
                    }                    
                });
            }
            else if(Singleton<PlayerDataManager>.Instance.GetLevelReached() < dataPack.levelCampaignUnLock)
            {
                txtPrice.text = Localization.Get("lb_Need_Level") + " " + dataPack.levelCampaignUnLock;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    if (Singleton<UIMainMenuController>.Instance != null)
                    {
                        Singleton<UIMainMenuController>.Instance.OpenPanelChooseMap();
                    }
                });
            }
        }
        // The discount label is priceDiscount alone, or the localized text for contentDiscound
        // followed directly by priceDiscount with no separator.
        if (string.IsNullOrEmpty(dataPack.contentDiscound))
        {
            listPack[dataPack.typePack].SetDisCount(dataPack.priceDiscount);
        }
        else
        {
            listPack[dataPack.typePack].SetDisCount(Localization.Get(dataPack.contentDiscound) + dataPack.priceDiscount);
        }
        // ActivePack turns paging on, so the single-page check below has to come after it.
        ActivePack(dataPack.typePack);
        for (int i = 0; i < Singleton<GameManager>.Instance.dataShopPack.listDataShopPack.Count; i++)
        {
            if (Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack == dataPack.typePack)
            {
                this.id = id;
                listDataPack.Add(Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i]);
            }
            else if (Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack) == false && Helper.isShowPack(Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack))
            {
                listDataPack.Add(Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i]);
                id++;
            }
        }
        // With only the requested pack in the list there is nothing to page to, so both paging
        // buttons are hidden.
        if(listDataPack.Count == 1)
        {
            btNext.gameObject.SetActive(false);
            btPrevious.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws the page chosen by Next or Previous. It uses the same sale and lock branches as the
    /// public Init, but buttons call iapController.PurchaseProduct for the page's pack directly,
    /// since the caller's action belongs only to the starting pack. It does not touch listDataPack
    /// or id.
    /// </summary>
    private void Init(ElementShopPackConfig dataPack)
    {
        btnBuy.gameObject.SetActive(true);
        btnBuy.onClick.RemoveAllListeners();
        if (string.IsNullOrEmpty(dataPack.contentDiscound))
        {
            listPack[dataPack.typePack].SetDisCount(dataPack.priceDiscount);
        }
        else
        {
            listPack[dataPack.typePack].SetDisCount(Localization.Get(dataPack.contentDiscound) + dataPack.priceDiscount);
        }
        if (listPack[dataPack.typePack].isSale)
        {
            btnBuy.gameObject.SetActive(false);
            btnSale.gameObject.SetActive(true);
            btnSale.onClick.RemoveAllListeners();
            btnSale.onClick.AddListener(() =>
            {
                Close();
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(dataPack.typePack, false);
            });
            txtPriceSaleNew.text = Localization.Get("lb_new_price") + " " + Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
            if (string.IsNullOrEmpty(listPack[dataPack.typePack].priceFake))
            {
                listPack[dataPack.typePack].priceFake = Helper.GetFakePrice(Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].metadata, listPack[dataPack.typePack].ratio);
            }
            if (string.IsNullOrEmpty(listPack[dataPack.typePack].priceFake))
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " ?";
            }
            else
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " " + listPack[dataPack.typePack].priceFake;
            }
        }
        else
        {
            btnSale.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(true);
            btnBuy.onClick.RemoveAllListeners();
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= dataPack.needVipUnlock && Singleton<PlayerDataManager>.Instance.GetLevelReached() >= dataPack.levelCampaignUnLock)
            {
                txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    Singleton<GameManager>.Instance.iapController.PurchaseProduct(dataPack.typePack, false);
                });
            }
            else if (Singleton<GameManager>.Instance.isShowReviewIOS)
            {
                txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[dataPack.typePack].localizedPrice;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    Singleton<GameManager>.Instance.iapController.PurchaseProduct(dataPack.typePack, false);
                });
            }
            else if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() < dataPack.needVipUnlock)
            {
                txtPrice.text = Localization.Get("lb_Need_Vip") + " " + (int)dataPack.needVipUnlock;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
                });
            }
            else if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < dataPack.levelCampaignUnLock)
            {
                txtPrice.text = Localization.Get("lb_Need_Level") + " " + dataPack.levelCampaignUnLock;
                btnBuy.onClick.AddListener(() =>
                {
                    Close();
                    Singleton<UIMainMenuController>.Instance.OpenPanelChooseMap();
                });
            }
        }
        ActivePack(dataPack.typePack);
    }

    /// <summary>
    /// Advances with wraparound; example with three pages: id 2 becomes 0. A Permanent_Pack page is
    /// skipped by recursing while GameManager.isActivePackPermanent is false.
    /// </summary>
    private void Next()
    {
        if (id == listDataPack.Count - 1)
        {
            id = 0;
        }
        else
        {
            id++;
        }
        if(listDataPack[id].typePack == IdPackIap.Permanent_Pack && Singleton<GameManager>.Instance.isActivePackPermanent == false)
        {
            Next();
            return;
        }
        Init(listDataPack[id]);
    }

    /// <summary>
    /// Mirror of Next: id 0 wraps to Count - 1, and an inactive Permanent_Pack page is skipped by
    /// recursing backwards.
    /// </summary>
    private void Previous()
    {
        if (id == 0)
        {
            id = listDataPack.Count - 1;
        }
        else
        {
            id--;
        }
        if (listDataPack[id].typePack == IdPackIap.Permanent_Pack && Singleton<GameManager>.Instance.isActivePackPermanent == false)
        {
            Previous();
            return;
        }
        Init(listDataPack[id]);
    }

    /// <summary>
    /// Besides hiding itself, closing pops the GameManager stack, hides the evolution view, which
    /// the pack hide loops do not touch, and plays the click sound.
    /// </summary>
    public void Close()
    {
        Show(false, false);
        Singleton<GameManager>.Instance.PopStack();
        packEvol.Hide();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    /// <summary>
    /// Shows a special offer with paging hidden. Both buttons buy typePack through PurchaseProduct.
    /// The old price is cached on the special element in the same way as for regular packs.
    /// </summary>
    public void InitPackSpecial(IdPackIap typePack)
    {
        ActivePackSpecial(typePack);
        if (listPackSpecial[typePack].isSale)
        {
            btnBuy.gameObject.SetActive(false);
            btnSale.gameObject.SetActive(true);
            btnSale.onClick.RemoveAllListeners();
            btnSale.onClick.AddListener(() =>
            {
                Close();
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(typePack, false);
            });
            txtPriceSaleNew.text = Localization.Get("lb_new_price") + " " + Singleton<GameManager>.Instance.iapController.dictInfoPricePack[typePack].localizedPrice;
            if (string.IsNullOrEmpty(listPackSpecial[typePack].priceFake))
            {
                listPackSpecial[typePack].priceFake = Helper.GetFakePrice(Singleton<GameManager>.Instance.iapController.dictInfoPricePack[typePack].metadata, listPackSpecial[typePack].ratio);
            }
            if (string.IsNullOrEmpty(listPackSpecial[typePack].priceFake))
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " ?";
            }
            else
            {
                txtPriceSaleOld.text = Localization.Get("lb_old_price") + " " + listPackSpecial[typePack].priceFake;
            }
        }
        else
        {
            btnSale.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(true);
            btnBuy.onClick.RemoveAllListeners();
            btnBuy.onClick.AddListener(() =>
            {
                Close();
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(typePack, false);
            });
            txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[typePack].localizedPrice;
        }
    }

    /// <summary>
    /// Maps the ship's current rarity to its next evolution pack. Rarity 0, 1 or 2 selects Evole1,
    /// Evole2 or Evole3 for Linnet and Lark; for example, Lark at rarity 1 selects Lark_Evole2. A
    /// higher rarity logs an error and returns without changing the UI, although the review state
    /// is already stored.
    /// </summary>
    public void InitPackEvol(TypeAircraft type)
    {
        int evole = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)type);
        typeAircraftReview = type;
        rareReview = evole;
        // Default kept when the aircraft type matches neither case, so the buy button then targets
        // BigSale.
        IdPackIap packIap = IdPackIap.BigSale;
        switch (type)
        {
            case TypeAircraft.LinnetAircraft:
                if (evole == 0)
                {
                    packIap = IdPackIap.Linnet_Evole1;
                }
                else if (evole == 1)
                {
                    packIap = IdPackIap.Linnet_Evole2;
                }
                else if (evole == 2)
                {
                    packIap = IdPackIap.Linnet_Evole3;
                }
                else
                {
                    Debug.LogError("Chua tao goi pack");
                    return;
                }
                break;
            case TypeAircraft.LarkAircraft:
                if (evole == 0)
                {
                    packIap = IdPackIap.Lark_Evole1;
                }
                else if (evole == 1)
                {
                    packIap = IdPackIap.Lark_Evole2;
                }
                else if (evole == 2)
                {
                    packIap = IdPackIap.Lark_Evole3;
                }
                else
                {
                    Debug.LogError("Chua tao goi pack");
                    return;
                }
                break;
        }
        packEvol.Show(type, evole);
        foreach (var item in listPack)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in listPackSpecial)
        {
            item.Value.gameObject.SetActive(false);
        }
        btNext.gameObject.SetActive(false);
        btPrevious.gameObject.SetActive(false);
        btnSale.gameObject.SetActive(false);
        btnBuy.gameObject.SetActive(true);
        btnBuy.onClick.RemoveAllListeners();
        // The listener captures the local packIap chosen above, so a later call does not change
        // what this button buys.
        btnBuy.onClick.AddListener(() =>
        {
            Close();
            Singleton<GameManager>.Instance.iapController.PurchaseProduct(packIap, false);
        });
        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[packIap].localizedPrice;
    }

    /// <summary>
    /// Same mapping and display as InitPackEvol, but driven by the stored review aircraft and
    /// rarity instead of the ship's current rarity. It leaves the paging buttons as they are.
    /// </summary>
    public void InitPackEvolReview()
    {
        IdPackIap packIap = IdPackIap.BigSale;
        switch (typeAircraftReview)
        {
            case TypeAircraft.LinnetAircraft:
                if (rareReview == 0)
                {
                    packIap = IdPackIap.Linnet_Evole1;
                }
                else if (rareReview == 1)
                {
                    packIap = IdPackIap.Linnet_Evole2;
                }
                else if (rareReview == 2)
                {
                    packIap = IdPackIap.Linnet_Evole3;
                }
                else
                {
                    Debug.LogError("Chua tao goi pack");
                    return;
                }
                break;
            case TypeAircraft.LarkAircraft:
                if (rareReview == 0)
                {
                    packIap = IdPackIap.Lark_Evole1;
                }
                else if (rareReview == 1)
                {
                    packIap = IdPackIap.Lark_Evole2;
                }
                else if (rareReview == 2)
                {
                    packIap = IdPackIap.Lark_Evole3;
                }
                else
                {
                    Debug.LogError("Chua tao goi pack");
                    return;
                }
                break;
        }
        packEvol.Show(typeAircraftReview, rareReview);
        foreach (var item in listPack)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in listPackSpecial)
        {
            item.Value.gameObject.SetActive(false);
        }
        btnSale.gameObject.SetActive(false);
        btnBuy.gameObject.SetActive(true);
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(() =>
        {
            Close();
            Singleton<GameManager>.Instance.iapController.PurchaseProduct(packIap, false);
        });
        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[packIap].localizedPrice;
    }

    /// <summary>
    /// Steps the preview rarity forward and wraps back to the ship's current rarity at numEvoleNow.
    /// Example: current 0, numEvoleNow 3 gives 0, 1, 2, 0.
    /// </summary>
    private void NextReview()
    {
        rareReview++; 
        if(rareReview >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)typeAircraftReview].numEvoleNow)
        {
            rareReview = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)typeAircraftReview);
        }
        InitPackEvolReview();
    }

    /// <summary>
    /// Steps backwards and wraps to numEvoleNow - 1 when going below the current rarity. Example:
    /// current 0, numEvoleNow 3 turns 0 into 2.
    /// </summary>
    private void PreviousReview()
    {
        rareReview--;
        if (rareReview < Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)typeAircraftReview))
        {
            rareReview = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)typeAircraftReview].numEvoleNow - 1;
        }
        InitPackEvolReview();
    }
}
