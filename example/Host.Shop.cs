// The host's part for the shops, the real-money shop and VIP, the online-time reward, settings, profile, rating and
// the developer test menu: their prefabs in the Resources folder and the lobby's shop tab and cheat panel.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    static partial void ShopResources()
    {
        Prefab<PremiumPanel>("UI/UIPremium/CanvasPremium", c => Widgets(c)); // a premium pack's daily reward
        // The coin/diamond shop (one controller, CSHOP or DSHOP offers) and its offer tile.
        Prefab<ShopCoinController>("UI/UIShop/UIShopIngame/CanvasShopCoin", c =>
        {
            Widgets(c);
            c.dataShopCoin = Asset<DataShopCoinConfig>("DataShopCoin");
            c.dataShopDiamond = Asset<DataShopCoinConfig>("DataShopDiamond");
            var tile = Widgets(PrefabObject("ElementShopCoin").AddComponent<ElementShopCoin>());
            tile.txtNameProduct = Child<UILocalize>(tile, "Name");
            c.prefabsElementShopCoin = tile.gameObject;
        });
        // The shop tab's diamond page: the same offers and offer tile as the diamond shop.
        var coinShop = Resources.Load<ShopCoinController>("UI/UIShop/UIShopIngame/CanvasShopCoin");
        Prefab<ShopDiamondController>("UI/UIShop/UIShopIngame/CanvasShopDiamond", c =>
        {
            Widgets(c);
            c.dataShopDiamond = coinShop.dataShopDiamond;
            c.prefabsElementShopCoin = coinShop.prefabsElementShopCoin;
            Set(c, "listProduct", new List<ElementShopCoin>());
        });
        // The confirm popup of an offer, in the lobby's popup canvas.
        var popups = Resources.Load<GameObject>("UI/CanvasPopup").GetComponent<PopupController>();
        popups.popUpShop = Widgets(Child<PopUpShop>(popups, "PopUpShop"));

        // The real-money packs (the shop tab's pack list, data/DataShopPackConfig.json) and their confirm popup, one page
        // per pack.
        Prefab<ShopPackController>("UI/UIShop/UIShopIngame/CanvasShopPack", c =>
        {
            Widgets(c);
            c.prefabsElementShopPack = Widgets(PrefabObject("ElementShopPackage").AddComponent<ElementShopPackage>()).gameObject;
        });
        var packPopup = popups.popUpShopPackage = Widgets(Child<PopUpShopPackage>(popups, "PopUpShopPackage"));
        var pages = new Dictionary<SkyForce.IdPackIap, ElementPopupPack>();
        foreach (var pack in Asset<DataShopPackConfig>("DataShopPackConfig").listDataShopPack)
            pages[pack.typePack] = Widgets(Child<ElementPopupPack>(packPopup, pack.typePack.ToString()));
        Set(packPopup, "listPack", pages);
        // The special offer the top bar's third pack button shows alone.
        Set(packPopup, "listPackSpecial", new Dictionary<SkyForce.IdPackIap, ElementPackOffer>
        {
            [SkyForce.IdPackIap.Beginner_Pack] = Widgets(Child<ElementPackOffer>(packPopup, "Beginner_Pack"))
        });
        Set(packPopup, "packEvol", Widgets(Child<ElementPackEvol>(packPopup, "PackEvol")));

        Prefab<OnlineRewardPanel>("UI/OnlineReward/CanvasOnlineReward", c =>
        {
            Widgets(c);
            int n = 0;
            Set(c, "listElementOnlineReward", new List<ElementOnlineReward>(Many(c, "Reward", Enum.GetValues(typeof(SkyForce.TypeItemOnlineReward)).Length, t =>
            {
                var e = Widgets(t.gameObject.AddComponent<ElementOnlineReward>());
                e.typeItemOnlineReward = (SkyForce.TypeItemOnlineReward)n++;
                return e;
            })));
        });

        // The real-money shop (the remote config's default picks the newer layout): one row per diamond pack, VIP detail.
        Prefab<ShopIAP>("UI/UIShop/UIShopPurchase/CanvasShopPurchase2", c =>
        {
            Widgets(c);
            int n = 0;
            var packs = new[] { SkyForce.IdPackIap.One, SkyForce.IdPackIap.Heap, SkyForce.IdPackIap.Pack, SkyForce.IdPackIap.Cloth_Sack, SkyForce.IdPackIap.Iron_Case, SkyForce.IdPackIap.GoldenChest };
            Set(c, "listElementShopPurchase", new List<ElementShopPurchase>(Many(c, "Row", packs.Length, t =>
            {
                ElementShopPurchase row = Widgets(t.gameObject.AddComponent<ElementShopPurchaseNew>());
                row.type = packs[n++];
                return row;
            })));
            var vip = Widgets(Child<DetailVipController>(c, "DetailVip"));
            Set(vip, "elementVip", Widgets(Child<ElementVip>(vip, "ElementVip")));
            Set(vip, "listDetailVip", new List<ElementDetailVip>(Many(vip, "Tier", 8, t =>
            {
                var d = Widgets(t.gameObject.AddComponent<ElementDetailVip>());
                Set(d, "listBenefitVip", new List<ElementBenefitVip>(Many(d, "Benefit", 1, b => Widgets(b.gameObject.AddComponent<ElementBenefitVip>()))));
                return d;
            })));
            Set(c, "detailVipController", vip);
            ((GameObject)Get(c, "objDetailVip")).SetActive(false); // the packs show first, the VIP detail on its button
        });

        Prefab<BuyResourcePopup>("UI/UIShop/CanvasBuyResourcePopup", c =>
        {
            Art(Widgets(c), "UI/BuyResource");
        });

        Prefab<SettingPanel>("UI/UISetting/CanvasSetting", c =>
        {
            Widgets(c);
            var langs = c.multiLanguage = Widgets(Child<MultiLanguage>(c, "Language"));
            var list = new Dictionary<string, ElementMultiLanguage>();
            foreach (var l in new[] { SystemLanguage.English, SystemLanguage.Vietnamese })
            {
                var e = Widgets(Child<ElementMultiLanguage>(langs, l.ToString()));
                e.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("UI/Flag/" + l);
                e.language = l;
                list[l.ToString()] = e;
            }
            Set(langs, "listLanguage", list);
        });

        Prefab<ProfileController>("UI/UIProfile/CanvasProfile", c =>
        {
            Widgets(c);
            Set(c, "flagLoader", Child<Image>(c, "Flag").gameObject.AddComponent<FlagLoader>());
            c.gHonor = Child<Dropdown>(c, "Honor");
            c.listHonor = new List<string>(Enum.GetNames(typeof(TypeHonor))); // the honors' localisation keys
        });
        Prefab<UIChangeName>("UI/UIProfile/CanvasChangeName", c => Widgets(c));
        Prefab<UIChangeAvatar>("UI/UIProfile/CanvasChangeAvatar", c =>
        {
            Widgets(c);
            c.prefabChangeAvatar = Widgets(PrefabObject("ElementAvatar").AddComponent<ElementAvatar>()).gameObject;
        });

        Prefab<RateGamePanel>("UI/UIRateGame/CanvasRateGame", c =>
        {
            Widgets(c);
            Set(c, "sprStar", Resources.Load<Sprite>("UI/RateGame/Star"));
            Set(c, "sprStarDisable", Resources.Load<Sprite>("UI/RateGame/StarDisable"));
            Set(c, "listBtnRate", new List<Button>(Many(c, "Star", 5, t => { t.gameObject.AddComponent<Image>(); return t.gameObject.AddComponent<Button>(); })));
        });

        // The general message dialog (save, sync, purchase, rating, share...).
        Prefab<DialogBehaviour>("CanvasPopupGeneral", c => Widgets(c));

        // The developer menu that the cheat panel fills with commands: one text button per command.
        Prefab<TestMenu>("TestMenu", c =>
        {
            c.menuContainer = Child<Transform>(c, "Container").gameObject;
            var item = PrefabObject("MenuItem");
            item.AddComponent<Text>();
            item.AddComponent<Button>();
            c.menuItemPrefab = item;
        });
    }

    static partial void ShopBoot(GameManager gm)
    {
        gm.dataVip.listSpriteTick = Blanks<Sprite>("UI/Vip/Tick", 2); // reached, not reached (art)
        gm.dataUI.spriteSFx = Blanks<Sprite>("UI/Setting/Sfx", 2).ToArray(); // off, on (art)
        gm.dataUI.spriteMusic = Blanks<Sprite>("UI/Setting/Music", 2).ToArray();
    }

    static partial void ShopLobby(UIMainMenuController lobby)
    {
        // Shop art the offers and packs pick by index.
        lobby.dataLobby.listIconShop = Blanks<Sprite>("UI/Shop/Icon", 8);
        lobby.dataLobby.listBGProduct = Blanks<Sprite>("UI/Shop/Bg", 10);
        lobby.dataLobby.listSprBgShopIAP = Blanks<Sprite>("UI/Shop/IapBg", Enum.GetValues(typeof(SkyForce.Bg_Package)).Length);
        lobby.dataLobby.listSprTitleShopIAP = Blanks<Sprite>("UI/Shop/IapTitle", Enum.GetValues(typeof(SkyForce.Bg_Package)).Length);
        lobby.dataLobby.listSpriteItemEnableOnlineReward = Blanks<Sprite>("UI/OnlineReward/Item", 5);
        lobby.dataLobby.listSpriteItemDisableOnlineReward = Blanks<Sprite>("UI/OnlineReward/ItemOff", 5);

        // The shop tab: coin, diamond and pack tabs with the paid restock; its coin list is loaded when the tab opens.
        Widgets(Child<ShopController>(lobby.tabViewController, "ShopTab"));

        // The cheat panel (the developer build's lobby).
        Widgets(Child<HackController>(lobby, "HackController"));

        // The options screen's friends tab: the friend list (one claim row per friend) and its login/try-again buttons.
        var options = lobby.optionController;
        options.friendsPanel = Widgets(Child<FriendsPanel>(options, "Friends"));
        options.friendsPanel.elementFriendClaim = Widgets(PrefabObject("ElementFriendClaim").AddComponent<ElementFriendClaim>());
        options.uiFriendsPanel = Widgets(Child<UIFriendsPanel>(options, "FriendsTabs"));
    }
}
