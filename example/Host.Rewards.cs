// The rewards part of the host: the chest panels, the gift boxes (the daily quests' and the war's) and progress quests,
// the star box, the energy shop, and the lobby's reward tables (the daily bonus after day 30, the star box steps).
using System;
using System.Collections.Generic;
using System.Reflection;
using SkyForce;
using UnityEngine;

public static partial class Boot
{
    static partial void RewardsResources()
    {
        Prefab<ChestController>("UI/UIChest/CanvasChest", c =>
        {
            c.canvasChest_Rare = Child<Canvas>(c, "ChestRare");
            c.canvasChest_Epic = Child<Canvas>(c, "ChestEpic");
            c.animMoveChestRare = Child<Animator>(c.canvasChest_Rare, "Move");
            c.animMoveChestEpic = Child<Animator>(c.canvasChest_Epic, "Move");
            c.animChestRare = Chest(c.canvasChest_Rare);
            c.animChestEpic = Chest(c.canvasChest_Epic);
            Widgets(c);
        });
        Prefab<UIOpenChest>("UI/UIChest/CanvasOpenChest", c =>
        {
            Widgets(c);
            c.listTitleTreasure = new List<string> { "lb_treasure_rare", "lb_treasure_epic" }; // by TypeTreasure
            c.listGift = new List<UIGift>(Many(c, "Gift", 10, t => // a ten-open shows ten; each hidden until a gift shows it
            {
                t.gameObject.SetActive(false);
                return Widgets(t.gameObject.AddComponent<UIGift>());
            }));
        });
        Prefab<PanelGiftDailyQuest>("UI/UIQuest/CanvasGiftDailyQuest", c => GiftBox(c, 3));
        Prefab<ShopEnergyController>("UI/UIShop/UIShopEnergy/CanvasShopEnergy", c => Widgets(c));
        // The star box, in the lobby's popup canvas (hidden until the map's star button opens it).
        var popups = Resources.Load<GameObject>("UI/CanvasPopup").GetComponent<PopupController>();
        popups.popupStarsBox = Widgets(Child<PopupStarsBox>(popups, "PopupStarsBox"));
    }

    // A gift box's popup: its gift cells and an icon per gift kind.
    static void GiftBox(PanelGiftDailyQuest c, int cells)
    {
        Widgets(c);
        c.listUIGift = new List<ElementGiftDailyQuest>(Many(c, "Gift", cells, t =>
        {
            t.gameObject.SetActive(false); // shown by the box's gifts
            return Widgets(t.gameObject.AddComponent<ElementGiftDailyQuest>());
        }));
        c.listIconGift = new Dictionary<TypeGift, Sprite>();
        foreach (TypeGift t in Enum.GetValues(typeof(TypeGift))) c.listIconGift[t] = Resources.Load<Sprite>("UI/Gift/" + t);
    }

    // A chest: its skeleton plays the open animation, then idles.
    static AnimationChest Chest(Component parent)
    {
        var go = Child<Spine.Unity.SkeletonGraphic>(parent, "Chest").gameObject;
        var chest = go.AddComponent<AnimationChest>();
        chest.Ani_Idle = "idle"; chest.Ani_Open = "open"; // the chest skeleton's animation names
        return chest;
    }

    static partial void RewardsLobby(UIMainMenuController lobby)
    {
        lobby.dataLobby.dataDailyBonusData2 = Asset<DailyBonusDataConfig>("DailyBonusDataConfig2"); // after the 30th day
        lobby.dataLobby.rewardStarConfig = Asset<RewardStarConfig>("RewardStarConfig");
        var daily = lobby.questController.dailyQuestController;
        daily.dataGift = Read<GiftPacks>("DailyQuestGift").packs.ConvertAll(p => p.gifts); // the three gift boxes
        // The progress quests, listed with the daily ones in the same row prefab.
        var progress = Child<ProgressQuestController>(lobby.questController, "ProgressQuest");
        Set(progress, "prefabQuest", typeof(DailyQuestController).GetField("prefabQuest", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(daily));
        lobby.questController.progressQuestController = Widgets(progress);
    }

    sealed class GiftPacks { public List<GiftPack> packs = new List<GiftPack>(); }
    sealed class GiftPack { public List<Gift> gifts = new List<Gift>(); }
}
