// The host's servers and PvP part: the guild/war and gift-code servers on this machine; in the Resources folder the PvP,
// war, match-end, medal-shop, ranking and gift-code panels; the lobby's ranking tab, medal-shop offers and gift list; the
// level's PvP controller.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    // The game's servers: the guild/war server at the server config's brivanixLink; the gift-code server as the
    // process's HTTP proxy (the game posts to its own server's address), with the codes of data/GiftCodes.json.
    static partial void PvpServers()
    {
        ServerConfigManager.Instance.Config.brivanixLink = BrivaNixServer.Start();
        string giftCodes = GiftCodeServer.Start();
        foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, GiftCodeServer.Code>>(File.ReadAllText(Path.Combine(DataDir, "GiftCodes.json"))))
            GiftCodeServer.Codes[kv.Key] = kv.Value;
        HttpClient.DefaultProxy = new WebProxy(giftCodes, true);
    }

    static partial void PvpResources()
    {
        Prefab<PVPControler>("Pvp/PVPController", c => { });
        Prefab<PVP_Lobby>("Pvp/PVP_Lobby", c =>
        {
            var tog1vs1 = Child<Toggle>(c, "tog1vs1");
            tog1vs1.isOn = true; // 1vs1 is chosen at first
            Set(c, "tog1vs1", tog1vs1);
            Widgets(c);
            Set(c, "gift", Gift(Child<PVP_Gift>(c, "Gift")));
            Set(c, "flagAvatar", Flag(c, "Flag"));
        });
        Prefab<PVP_Matching1vs1>("Pvp/PVP_Matching1vs1", c =>
        {
            Widgets(c);
            Set(c, "playerCard", Card(Child<PVPCard>(c, "PlayerCard"), false));
            Set(c, "opponentCard", Card(Child<PVPCard>(c, "OpponentCard"), true));
        });
        Prefab<PVP_Matching1vs3>("Pvp/PVP_Matching1vs3", c =>
        {
            Widgets(c);
            Set(c, "cards", Many(c, "Card", 4, t => Card(t.gameObject.AddComponent<PVPCard>(), t.name != "Card0"))); // the player, then three opponents
        });
        Prefab<Popup>("Popup/Popup", c => Widgets(c));
        Prefab<PVP_CanvasIngame1vs1>("Pvp/PVP_CanvasIngame1vs1", c =>
        {
            Widgets(c);
            Set(c, "fxScore", Child<ParticleSystem>(c, "FxScore"));
            c.player = HudPlayer(Child<PVPPlayer1vs1>(c, "Player"));
            c.opponent = HudPlayer(Child<PVPPlayer1vs1>(c, "Opponent"));
        });
        Prefab<PVP_UIPlayer>("Pvp/PVP_UIPlayer", c => c.players = Many(c, "Player", 4, t =>
        {
            var p = Widgets(t.gameObject.AddComponent<PVPPlayer>());
            Set(p, "flagLoader", Flag(p, "Flag"));
            Set(p, "elementShip", Ship(p));
            return p;
        }));
        // The war zone: one zone per zone of the server config, one gift per reward tier.
        var war = ServerConfig.defaultConfig().warConfig;
        Resources.Load<PvpSprite>("Pvp/PvpSprite").warZoneBgs = Blanks<Sprite>("War/ZoneBg", war.zones.Length).ToArray();
        Prefab<ColorManager>("ColorManager", c => { c.green = Color.green; c.red = Color.red; c.grey = Color.gray; });
        Prefab<War_Lobby>("War/War_Lobby", c =>
        {
            Widgets(c);
            Set(c, "zoneItems", Many(c, "Zone", war.zones.Length, t =>
            {
                t.gameObject.AddComponent<Toggle>();
                return Widgets(t.gameObject.AddComponent<War_ZoneItem>());
            }));
            c.listGiftWarZone = new List<ElementGiftWarZone>(Many(c, "Gift", war.rewards.Length, t => Widgets(t.gameObject.AddComponent<ElementGiftWarZone>())));
            c.listRatioReceiveGift = Enumerable.Range(0, war.rewards.Length + 1).Select(i => (float)i / war.rewards.Length).ToArray(); // the bar's fill per tier reached
        });
        Prefab<War_PopupShip>("War/PopupShip", c => Widgets(c));
        Prefab<PopupReceiveGiftWarZone>("War/CanvasRewardWarZone", c => GiftBox(c, war.rewards.Max(r => r.gifts.Count))); // a gift tier's box
        // A match's end: the results, the rank-up gift, the rematch and lucky-card popups.
        Prefab<OkCancelPopup>("Popup/OkCancelPopup", c => Widgets(c));
        Prefab<PVP_Result1vs1>("Pvp/PVP_Result1vs1", c =>
        {
            c.gameObject.AddComponent<Animator>();
            Art(Widgets(c), "Pvp/Result");
            c.playerCard = Card(Child<PVPCard>(c, "PlayerCard"), false);
            c.opponentCard = Card(Child<PVPCard>(c, "OpponentCard"), true);
            c.red = Color.red; c.green = Color.green;
        });
        Prefab<War_Result>("Pvp/War_Result", c =>
        {
            c.animator = c.gameObject.AddComponent<Animator>();
            Art(Widgets(c), "Pvp/Result");
            c.playerCard = Card(Child<PVPCard>(c, "PlayerCard"), false);
            c.opponentCard = Card(Child<PVPCard>(c, "OpponentCard"), true);
            Set(c, "fail_playerCard", Card(Child<PVPCard>(c, "FailPlayerCard"), false));
            c.red = Color.red; c.green = Color.green;
        });
        Prefab<PVP_RankUp>("Pvp/PVP_RankUp", c =>
        {
            Widgets(c);
            c.gifts = Gift(Child<PVP_Gift>(c, "Gifts"));
        });
        Prefab<PVP_Result1vs3>("Pvp/PVP_Result1vs3", c =>
        {
            Widgets(c);
            Set(c, "resultItem", Many(c, "Item", 4, t =>
            {
                var item = Widgets(t.gameObject.AddComponent<PVP1vs3ResultItem>());
                Set(item, "elementShip", Ship(item));
                return item;
            }));
        });
        Prefab<PVP_RematchPopup>("Pvp/PVP_RematchPopup", c => Widgets(c));
        Prefab<PVP_LuckyCard>("Pvp/PVP_LuckyCard", c => Widgets(c));
        // The medal shops (offers in data/DataShopPvP.json and DataShopWarZone.json, set on the lobby) and their offer tile.
        var tile = Widgets(PrefabObject("ElementShopMedal").AddComponent<ElementShopCoin>());
        tile.txtNameProduct = Child<UILocalize>(tile, "Name");
        Prefab<ShopPVPController>("UI/UIShop/UIShopIngame/CanvasShopPvp", c => { Widgets(c); c.prefabsElementShopCoin = tile.gameObject; });
        Prefab<ShopWarZoneController>("UI/UIShop/UIShopIngame/CanvasShopWasZone", c => { Widgets(c); c.prefabsElementShopCoin = tile.gameObject; });
        Prefab<PVP_RankingReward>("Pvp/PVP_RankingReward", c =>
        {
            Widgets(c);
            c.spriteBGRank = Blanks<Sprite>("Pvp/Ranking/Bg", 3).ToArray();
            Set(c, "fx", new GameObject[0]);
            var ranking = Widgets(Child<PVP_Ranking>(c, "Ranking"));
            Set(ranking, "scroller", Child<EnhancedScroller>(ranking, "Scroller"));
            Set(ranking, "cellViewPrefab", PvpRow(PrefabObject("PVPRankingItem").AddComponent<PVPRankingItem>()));
            Set(ranking, "myRank", PvpRow(Child<PVPRankingItem>(ranking, "MyRank")));
            Set(c, "ranking", ranking);
            var reward = Child<PVP_Reward>(c, "Reward");
            reward.RewardItems = Many(reward, "Rank", ServerConfig.defaultConfig().pvpConfig.rewardList.Count, t => // one per rank
            {
                t.gameObject.AddComponent<Image>(); // the row's background, marked on the player's rank
                var item = Widgets(t.gameObject.AddComponent<PVPRewardItem>());
                item.gift = Gift(Child<PVP_Gift>(item, "Gift"));
                return item;
            });
            Set(c, "reward", reward);
        });
        Prefab<War_Ranking>("War/Ranking/War_Ranking", c =>
        {
            Widgets(c);
            c.sprPoint = Blanks<Sprite>("War/Ranking/Point", 5).ToArray(); // one per board (TypeRank)
            c.sprTopRank = Blanks<Sprite>("War/Ranking/Top", 3).ToArray();
            c.sprTopLightRank = Blanks<Sprite>("War/Ranking/TopLight", 3).ToArray();
            c.sprBgRank = Blanks<Sprite>("War/Ranking/Bg", 4).ToArray(); // the first three, the others
            c.myRank = WarRow(Child<War_Ranking_Item>(c, "MyRank"));
            Set(c, "scroller", Child<EnhancedScroller>(c, "Scroller"));
            Set(c, "cellViewPrefab", WarRow(PrefabObject("War_Ranking_Item").AddComponent<War_Ranking_Item>()));
        });
        // A board row's player: the board's point art and name, their ships (one card per type), best ship, six device
        // cells and passive skills.
        Prefab<PVP_ProfilePopup>("Pvp/PVP_ProfilePopup", c =>
        {
            Widgets(c);
            c.spritePoint = Blanks<Sprite>("Pvp/Profile/Point", (int)TypeRank.PVP + 1).ToArray();
            c.strPoint = Enumerable.Range(0, (int)TypeRank.PVP + 1).Select(r => "lb_point_" + (TypeRank)r).ToArray();
            Set(c, "flagLoader", Flag(c, "Flag"));
            Set(c, "listShip", new List<ElementShipProfile>(Many(c, "Ship", System.Enum.GetValues(typeof(SkyForce.TypeAircraft)).Length, t => Widgets(t.gameObject.AddComponent<ElementShipProfile>()))));
            Set(c, "bestShip", Widgets(Child<ElementShipProfile>(c, "BestShip")));
            Set(c, "listCellEquipDevice", new List<ElementDevice>(Many(c, "Device", 6, t => ShipsUi(t.gameObject.AddComponent<ElementDevice>()))));
            foreach (var skill in new[] { "PassiveSkillGameObj", "PassiveSkillImg", "PassiveSkillGrayImg" })
                Set(c, skill, Many(c, skill, System.Enum.GetValues(typeof(SkyForce.TypeSkillPassive)).Length, t => t.gameObject.AddComponent<Image>()));
        });
        Prefab<GiftCodePanel>("UI/UIGiftCode/CanvasGiftCode", c => Widgets(c));
        Prefab<GiftPanel>("UI/UIGiftCode/CanvasGift", c =>
        {
            Widgets(c);
            Set(c, "prefabGift", Widgets(PrefabObject("UIGift").AddComponent<UIGift>()));
        });
    }

    // The level's PvP part: the match's controller (it does nothing outside a room); the HUD parts that a 1vs1 or war
    // match moves on the screen are UI rects.
    static partial void PvpGamePlay()
    {
        Make<PvpIngameController>("PvpIngameController", c => { });
        var mission = Object.FindObjectOfType<UIMissionIngame>();
        if (mission != null) foreach (var e in new Component[] { mission.elementUIMissionIngame1, mission.elementUIMissionIngame2 }) UiRect(e);
        var combo = Object.FindObjectOfType<ComboView>();
        if (combo != null) foreach (var g in combo.GetComponentsInChildren<CanvasGroup>()) UiRect(g);
    }

    static void UiRect(Component c)
    {
        if (c != null && c.GetComponent<RectTransform>() == null) c.gameObject.AddComponent<RectTransform>();
    }

    static partial void PvpLobby(UIMainMenuController lobby)
    {
        Widgets(Child<UIRanking>(lobby, "Ranking"));
        lobby.dataLobby.dataShopPvP = Asset<DataShopCoinConfig>("DataShopPvP");
        lobby.dataLobby.dataShopWarZone = Asset<DataShopCoinConfig>("DataShopWarZone");
        // The rewards a gift code or a push gift may name, each with its (blank) icon.
        var gifts = lobby.dataLobby.giftDatabase = ScriptableObject.CreateInstance<GiftDatabase>();
        gifts.giftList = new Dictionary<GiftCodeType, DataGift>();
        foreach (GiftCodeType t in System.Enum.GetValues(typeof(GiftCodeType)))
            if (t != GiftCodeType.NONE)
            {
                var g = new DataGift();
                Set(g, "giftSprite", Resources.Load<Sprite>("UI/Gift/" + t));
                gifts.giftList[t] = g;
            }
    }

    static FlagLoader Flag(Component parent, string name) => Child<Image>(parent, name).gameObject.AddComponent<FlagLoader>();

    // A player's card in the matching room; the opponent's starts behind its anonymous side.
    static PVPCard Card(PVPCard card, bool opponent)
    {
        Widgets(card);
        var side = Child<Transform>(card, "Player");
        var ship = Ship(side);
        card.playerInfo = new PVPCard_PlayerInfo
        {
            container = side.gameObject,
            name = Child<Text>(side, "Name"),
            avatar = Child<Image>(side, "Avatar"),
            rank = Child<Text>(side, "Rank"),
            winRate = Child<Text>(side, "WinRate"),
            rankImg = Child<Image>(side, "RankImg"),
            shipName = Child<Text>(side, "ShipName"),
            flagLoader = Flag(side, "Flag")
        };
        Set(card.playerInfo, "shipProfile", ship);
        card.anonymous = new PVPCard_Anonymous();
        if (opponent)
        {
            var back = Child<Transform>(card, "Anonymous");
            card.anonymous.container = back.gameObject;
            card.anonymous.bg = Child<Image>(back, "Bg");
            card.anonymous.anonymous = Child<Image>(back, "Anonymous");
            card.anonymous.AnonymousSprite = Resources.Load<Sprite>("Pvp/Card/Anonymous");
            card.anonymous.QuestionMarkSprite = Resources.Load<Sprite>("Pvp/Card/QuestionMark");
        }
        return card;
    }

    // A player's bar in the match's HUD.
    static PVPPlayer1vs1 HudPlayer(PVPPlayer1vs1 p)
    {
        Widgets(p);
        Set(p, "flagLoader", Flag(p, "Flag"));
        Set(p, "shieldItems", Many(p, "ShieldItem", 10, t => t.gameObject.AddComponent<Image>())); // the shield's pips
        Set(p, "skullAnim", Child<Animator>(p, "Skull"));
        Set(p, "elementShip", Ship(p));
        return p;
    }

    // A ship's picture, rarity and level on a card or a player's bar.
    static ElementShipProfile Ship(Component parent)
    {
        var ship = Widgets(Child<ElementShipProfile>(parent, "Ship"));
        Set(ship, "light", Child<ParticleSystem>(ship, "Light"));
        return ship;
    }

    static PVP_Gift Gift(PVP_Gift g)
    {
        Widgets(g);
        g.checks = Many(g, "Check", 1, t => t.gameObject.AddComponent<Image>().gameObject); // the received mark
        return g;
    }

    static PVPRankingItem PvpRow(PVPRankingItem row)
    {
        Art(Widgets(row), "Pvp/Ranking/Row");
        row.flagLoader = Flag(row, "Flag");
        row.gameObject.AddComponent<Button>();
        return row;
    }

    static War_Ranking_Item WarRow(War_Ranking_Item row)
    {
        Widgets(row);
        row.flagLoader = Flag(row, "Flag");
        row.gameObject.AddComponent<Button>();
        return row;
    }
}
