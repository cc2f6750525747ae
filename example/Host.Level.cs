// The level part of the host: the map and pre-start panels of the lobby, the level prefabs of the Resources folder,
// the level configs of the kept-alive GameManager, and what the GamePlay scene holds.
using System;
using System.Collections.Generic;
using System.IO;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    // GameManager's level configs (data/*.json) and the screen edges the level reads (its children, at the edges of
    // the main camera's view: orthographic size 5 on a 1080x1920 screen).
    static partial void LevelBoot(GameManager gm)
    {
        // The configs are read first because the loop two lines down fills in icons on the rows of
        // dataPopupInfo, and the sprite lists below are sized from enum lengths, not from these
        // configs.
        gm.listDataEnemys = Asset<ListEnemyData>("ListEnemyData");
        gm.enemyConfig = Asset<EnemyConfig>("EnemyConfig");
        gm.rewardCompletelevel = Asset<RewardCompleteLevel>("RewardCompleteLevel");
        gm.rewardBossMode = Asset<RewardBossMode>("RewardBossMode");
        gm.missionMode = Asset<MissionMode>("MissionMode");
        gm.dataPopupInfo = Asset<DataPopupInfoConfig>("DataPopupInfoConfig"); // the item info popup's rows, by TypeTitleInfo
        // Each popup row gets its icon from its own typePopup. A row whose typePopup prints as
        // COIN loads UI/PopupInfo/COIN. Resources.Load returns null when no sprite has that path,
        // and that row is left with no icon.
        foreach (var row in gm.dataPopupInfo.listDataPopup) row.imgIcon = Resources.Load<Sprite>("UI/PopupInfo/" + row.typePopup);
        gm.endlessModeController.dataReward = Asset<RewardEndlessConfig>("RewardEndlessConfig");
        // The count is taken from the TypeGift enum at run time, so adding a gift type adds a slot
        // without any other edit here.
        gm.objectPooler.listSpriteGift = Blanks<Sprite>("UI/Gift/Gift", Enum.GetValues(typeof(TypeGift)).Length); // one per gift type (art)
        // Every ship sprite array below gets this count, so each one can be indexed by a
        // TypeAircraft value cast to int.
        int ships = Enum.GetValues(typeof(TypeAircraft)).Length;
        var ui = gm.dataUI; // its art: per ship, and on/off for music and effects
        ui.spriteSkinShip = Blanks<Sprite>("UI/Ship/Skin", ships).ToArray();
        ui.spriteShipEnable = Blanks<Sprite>("UI/Ship/Enable", ships).ToArray();
        ui.spriteShipDisable = Blanks<Sprite>("UI/Ship/Disable", ships).ToArray();
        ui.sprRareEnableShip = Blanks<Sprite>("UI/Ship/Rare", ships).ToArray();
        // The two entries per toggle are the pair of states (on and off) that the comment above
        // names.
        ui.spriteMusic = Blanks<Sprite>("UI/Pause/Music", 2).ToArray();
        ui.spriteSFx = Blanks<Sprite>("UI/Pause/SFx", 2).ToArray();
        // Every IdPackIap value gets an entry, and its sprites are loaded by the enum name. A pack
        // value named X loads UI/Pack/BgX and UI/Pack/IconX, and its display name is the string X.
        foreach (IdPackIap p in Enum.GetValues(typeof(IdPackIap))) // the sale buttons' look of each pack
            ui.dataPack[p] = new InfoPack { bg = Resources.Load<Sprite>("UI/Pack/Bg" + p), icon = Resources.Load<Sprite>("UI/Pack/Icon" + p), name = p.ToString() };
        // This is half the view's width at orthographic size 5: 5 × 1080 / 1920 = 2.8125. The left
        // and right edges are placed at x = ±2.8125, and the top and bottom edges at y = ±5, which
        // is the orthographic size.
        float halfWidth = 5f * 1080 / 1920;
        gm.tranSideLeft = Edge(gm, "SideLeft", -halfWidth, 0);
        gm.tranSideRight = Edge(gm, "SideRight", halfWidth, 0);
        gm.tranSideTop = Edge(gm, "SideTop", 0, 5);
        gm.tranSideBottom = Edge(gm, "SideBottom", 0, -5);
    }

    /// <summary>
    /// Makes a named child and sets its world position (not local) with z = 0. The screen edges use
    /// it, and so does the spider boss's rocket target further down.
    /// </summary>
    static Transform Edge(Component parent, string name, float x, float y)
    {
        var t = Child<Transform>(parent, name);
        t.position = new Vector3(x, y, 0);
        return t;
    }

    // The lobby's level panels (map, pre-start) and the levels themselves.
    static partial void LevelResources()
    {
        // Both info popups only get their widgets filled. The map boxes they describe are built
        // with the CanvasSelectLevel prefab below.
        Prefab<PopupInfoRewardShip>("UI/UIChooseMap/PopupInfoShip", c => Widgets(c)); // a map box's ship reward
        Prefab<PopupInfoFragShip>("UI/UIChooseMap/PopupInfoFragShip", c => Widgets(c)); // a map box's ship fragments
        Prefab<MapLoader>("UI/UIChooseMap/CanvasSelectLevel", c =>
        {
            Widgets(c);
            // The map gets one ElementLevel per level, MaxLevelMap in total, taken from
            // DataPlayerConfig. The field name is a string, so renaming the field in MapLoader
            // only fails when this runs, not when it compiles.
            Set(c, "listElementLevel", new List<ElementLevel>(Many(c, "Level", MaxLevelMap, t => Widgets(t.gameObject.AddComponent<ElementLevel>()))));
            // There is one coming-soon marker per zone plus one more. Zones uses integer division,
            // so with MaxLevelMap 60 and MaxLevelZone 10 this makes 7 markers.
            Set(c, "elementComingSoon", new List<ElementLevelComingSoon>(Many(c, "ComingSoon", Zones + 1, t => Widgets(t.gameObject.AddComponent<ElementLevelComingSoon>()))));
            Set(c, "arrow", Widgets(Child<ArrowSelectLevel>(c, "Arrow")));
            Set(c, "gNotiAnimStarReward", Child<Animation>(c, "NotiStarReward"));
            // Each mode button is read back by field name, and an Image is added to its object.
            // Get throws MissingFieldException if the field is missing, and the cast throws if the
            // field holds something other than a Button.
            foreach (var b in new[] { "WarButton", "PVPButton", "btnModeEndless", "btnModeBoss" }) ((Button)Get(c, b)).gameObject.AddComponent<Image>();
            Set(c, "infoBoxFragShip", Widgets(PrefabObject("InfoBoxFragShip").AddComponent<InfoBoxFragShip>()));
            Set(c, "infoBoxRewardShip", Widgets(PrefabObject("InfoBoxRewardShip").AddComponent<InfoBoxRewardShip>()));
        });
        Prefab<PreStartGamePanel>("UI/UIChooseMap/CanvasPreStartGame", c =>
        {
            Widgets(c);
            Set(c, "txtUnlockMode", Child<UILocalize>(c, "UnlockMode"));
            // There is one gift cell per entry of PreStartGifts, and each cell also acts as an
            // info button.
            c.listGift = new List<ElementGift>(Many(c, "Gift", PreStartGifts.Length, t =>
            {
                var g = Widgets(t.gameObject.AddComponent<ElementGift>());
                var info = t.gameObject.AddComponent<ElementPopupInfo>();
                info.btnInfo = t.gameObject.AddComponent<Button>();
                // The cell's index is parsed from its name after the four-letter prefix "Gift". A
                // cell named Gift3 gets PreStartGifts[3], which is GEAR. A name whose remainder
                // isn't an integer makes int.Parse throw.
                info.typeItem = PreStartGifts[int.Parse(t.name.Substring(4))];
                return g;
            }));
            c.listMission = new List<ElementMission>(Many(c, "Mission", 3, t => Widgets(t.gameObject.AddComponent<ElementMission>())));
            // Each difficulty's field name doubles as the child-name prefix. Every difficulty gets
            // three star objects, stored as plain GameObjects.
            foreach (var stars in new[] { "listStarModeEasy", "listStarModeNormal", "listStarModeHeroic" })
                Set(c, stars, new List<GameObject>(Many(c, stars, 3, t => t.gameObject)));
        });
        Prefab<PrestartEndlessMode>("UI/UIChooseMap/CanvasPreStartEndless", c =>
        {
            Widgets(c);
            c.listSpriteEpic = Blanks<Sprite>("UI/Endless/Epic", 2); // not claimed, claimed
            // This builds EndlessTiers reward boxes with EndlessGifts gift cells in each, so 5 × 2
            // = 10 InfoRewardEndless cells in total. Each box also gets its own Animator.
            Set(c, "listElementRewardEndless", new List<ElementRewardEndless>(Many(c, "Reward", EndlessTiers, t =>
            {
                var e = Widgets(t.gameObject.AddComponent<ElementRewardEndless>());
                Set(e, "aniBox", t.gameObject.AddComponent<Animator>());
                Set(e, "listInfoRewardEndless", new List<InfoRewardEndless>(Many(e, "Gift", EndlessGifts, g => Widgets(g.gameObject.AddComponent<InfoRewardEndless>()))));
                return e;
            })));
            // Boosters makes new child rows under this panel, so the endless and boss pre-start
            // panels each own separate booster rows.
            c.listElementBoosters = Boosters(c);
        });
        Prefab<ClaimRewardEndlessPanel>("UI/UIChooseMap/CanvasRewardEndless", c =>
        {
            Widgets(c);
            // The claim panel's gift count matches the gifts per endless tier, so one tier's
            // rewards fill it.
            Set(c, "listReward", new List<InfoRewardEndless>(Many(c, "Gift", EndlessGifts, g => Widgets(g.gameObject.AddComponent<InfoRewardEndless>()))));
        });
        // The boss ids are read once here and used twice: for the boss-map cells and for the
        // LevelBoss prefabs further down. This keeps their counts and ids in step.
        int[] bossLevels = Read<BossLevels>("ModeBossController").valueIdBoss;
        Prefab<MapLoaderModeBoss>("UI/UIChooseMap/CanvasSelectBossMode", c =>
        {
            Widgets(c);
            Set(c, "listElementLevelBoss", new List<ElementLevelBoss>(Many(c, "Boss", bossLevels.Length, t =>
            {
                var e = Widgets(t.gameObject.AddComponent<ElementLevelBoss>());
                Set(e, "animationAvatar", t.gameObject.AddComponent<Animation>());
                // The index comes from the cell's name after "Boss", so the cell named Boss0 gets
                // bossLevels[0]. That id is cast straight to TypeBoss.
                e.typeLevelBoss = (TypeBoss)bossLevels[int.Parse(t.name.Substring(4))]; // TypeBoss is the boss's level
                return e;
            })));
        });
        Prefab<PreStartModeBoss>("UI/UIChooseMap/CanvasPreStartModeBoss", c =>
        {
            Widgets(c);
            c.txtUnlockMode = Child<UILocalize>(c, "UnlockMode");
            // The gift cells follow the order of BossGifts. Each one is a child named "Gift" plus
            // the gift type, for example GiftCoin.
            c.listElementGift = new List<ElementGiftBossMode>();
            foreach (TypeGift g in BossGifts) c.listElementGift.Add(BossGift(c, g));
            c.listElementBoosters = Boosters(c);
            c.listElementSelectModes = new List<ElementSelectMode>();
            // There is one mode selector per TypeMode value. It is found as the child named "Mode"
            // plus the value and tagged with that value.
            foreach (TypeMode m in Enum.GetValues(typeof(TypeMode)))
            {
                var e = Widgets(Child<ElementSelectMode>(c, "Mode" + m));
                Set(e, "type", m);
                c.listElementSelectModes.Add(e);
            }
        });
        Prefab<VictoryModeBoss>("UI/Victory/CanvasVictoryModeBoss", c =>
        {
            Widgets(c);
            var gifts = new List<ElementGiftBossMode>();
            // The boss victory panel builds its own gift cells with the same BossGifts order,
            // separate from the ones on the pre-start panel.
            foreach (TypeGift g in BossGifts) gifts.Add(BossGift(c, g));
            Set(c, "listElementGift", gifts);
        });
        // The popup of a ship (or support unit) received, which a won level or the lobby's unlock check opens.
        Prefab<PopUpReciecePvP>("Pvp/Popup_Recieve_ShipPvP", c =>
        {
            Widgets(c);
            // Each dictionary holds one sprite per value of its enum, loaded from the path plus
            // the value's name.
            c.listSprAirCraft = Icons<TypeAircraft>("Pvp/Receive/Aircraft");
            c.listSprAE = Icons<TypeAE>("Pvp/Receive/AE");
            c.listSprSE = Icons<TypeSE>("Pvp/Receive/SE");
            c.listSprSatellite = Icons<TypeSatellite>("Pvp/Receive/Satellite");
        });
        // Map level prefabs are numbered from 1 through MaxLevelMap inclusive, so LevelMap/Level_1
        // is level 1.
        for (int i = 1; i <= MaxLevelMap; i++) Level("LevelMap/Level_" + i, i);
        // Each boss level takes its id as both its file suffix and its level number. An id of 5
        // makes LevelBoss/LevelBoss_5 with level 5.
        foreach (int boss in bossLevels) Level("LevelBoss/LevelBoss_" + boss, boss);
        var halloween = Level("LevelHalloween/LevelHalloween", 1);
        // The boss wave starts at posStart 17, after the two regular waves that Level puts at 1
        // and 9.
        halloween.listPath.Add(BossWave(halloween, TypeEnemy.BossSpider, 17f)); // the event's boss, whose hits drop its pumpkins
        // One background prefab is made per zone, numbered from 0 through Zones − 1.
        for (int z = 0; z < Zones; z++) PrefabObject("BGZone" + z, "11 BGZone/BGZone" + z);
        PrefabObject("BGHalloween", "11 BGZone/BGHalloween");
        // Each shield effect is a plain prefab object with an Animator added and nothing else.
        foreach (var fx in new[] { "Shield", "ShieldTimeCountDown" }) PrefabObject(fx, "Prefabs/FX/" + fx).AddComponent<Animator>(); // the ship's shields
    }

    /// <summary>
    /// This cache is filled on first use of Levels, so DataPlayerConfig is loaded only once however
    /// many of the members below ask for it.
    /// </summary>
    static DataPlayerConfig levels;
    static DataPlayerConfig Levels => levels ?? (levels = Asset<DataPlayerConfig>("DataPlayerConfig")); // the map's levels and zones
    static int MaxLevelMap => Levels.MaxLevelMap;
    /// <summary>
    /// Integer division drops any partial zone. With MaxLevelMap 25 and MaxLevelZone 10 this gives
    /// 2, and levels 21–25 have no zone of their own for the backgrounds and clouds.
    /// </summary>
    static int Zones => Levels.MaxLevelMap / Levels.MaxLevelZone;
    const int EndlessTiers = 5, EndlessGifts = 2; // data/RewardEndlessConfig.json
    // The kinds of the pre-start panel's reward cells (the code sets the chest's, the fragment's and the ship's itself).
    static readonly TypeTitleInfo[] PreStartGifts = { TypeTitleInfo.COIN, TypeTitleInfo.GAS, TypeTitleInfo.NUT, TypeTitleInfo.GEAR, TypeTitleInfo.CHEST_RARE, TypeTitleInfo.Frag_Linnet, TypeTitleInfo.DIAMOND, TypeTitleInfo.Lark };
    /// <summary>
    /// The order of these gifts sets the order of the gift cells on both boss panels.
    /// </summary>
    static readonly TypeGift[] BossGifts = { TypeGift.Coin, TypeGift.Gas, TypeGift.Nut }; // data/RewardBossMode.json

    /// <summary>
    /// The struct and Enum constraints let Enum.GetValues be cast to E in the foreach.
    /// Resources.Load gives null for any value that has no sprite at path plus its name.
    /// </summary>
    static Dictionary<E, Sprite> Icons<E>(string path) where E : struct, Enum
    {
        var d = new Dictionary<E, Sprite>();
        foreach (E e in Enum.GetValues(typeof(E))) d[e] = Resources.Load<Sprite>(path + e);
        return d;
    }

    /// <summary>
    /// The cell is found by name, for example GiftGas for TypeGift.Gas, and its private type field
    /// is set to match.
    /// </summary>
    static ElementGiftBossMode BossGift(Component parent, TypeGift type)
    {
        var e = Widgets(Child<ElementGiftBossMode>(parent, "Gift" + type));
        Set(e, "type", type);
        return e;
    }

    // The booster rows of the endless and boss pre-start panels, one per booster.
    static List<ElementBoosterModeBoss> Boosters(Component parent)
    {
        // The rows are made in TypeBooster order, and each is found by the name "Booster" plus the
        // booster's value.
        var l = new List<ElementBoosterModeBoss>();
        foreach (TypeBooster b in Enum.GetValues(typeof(TypeBooster)))
        {
            var e = Widgets(Child<ElementBoosterModeBoss>(parent, "Booster" + b));
            Set(e, "typeBoosterIngame", b);
            l.Add(e);
        }
        return l;
    }

    /// <summary>
    /// valueIdBoss starts as an empty array. If the read leaves it unset, no boss cells, boss
    /// sprites or boss levels are made.
    /// </summary>
    sealed class BossLevels { public int[] valueIdBoss = new int[0]; }

    // A level: two waves of the one enemy kind, flying down the middle of the screen on a path.
    static LevelController Level(string path, int level)
    {
        // The prefab is named after the last segment of the path. LevelMap/Level_3 becomes
        // Level_3, and a path with no slash keeps its whole string, because LastIndexOf returns
        // −1.
        var go = PrefabObject(path.Substring(path.LastIndexOf('/') + 1), path);
        var lc = go.AddComponent<LevelController>();
        lc.level = level;
        // Every generated level uses the same map type, whatever its number.
        lc.typeMap = TypeMap.Dragon_Bay;
        // The islands start empty, and listPath is filled only by the wave loop below, plus
        // BossWave for the Halloween level.
        lc.listIsLand = new List<IslandData>();
        lc.listPath = new List<PathData>();
        // There are two waves, Wave0 and Wave1. Wave w starts at posStart 1 + 8w, so the first
        // wave starts at 1 and the second at 9.
        for (int w = 0; w < 2; w++)
        {
            var wave = Child<InfoWave>(lc, "Wave" + w);
            // Each wave holds three of the same enemy kind, and listPosEnemy is left empty.
            wave.listEnemy = new List<TypeEnemy> { Enemy, Enemy, Enemy };
            wave.listPosEnemy = new List<Vector3>();
            wave.listItemDrop = new List<ItemDrop>();
            wave.offset = 0.6f;
            wave.HPBonus = 0;
            wave.pathSpeed = 0;
            lc.listPath.Add(new PathData
            {
                infoWave = wave,
                typeMove = TypeMove.Path,
                posStart = 1f + 8f * w,
                listPos = new List<Vector3> { new Vector3(0, 6), new Vector3(0, 1), new Vector3(0, -7) },
            });
        }
        return lc;
    }

    // A boss's wave: the boss alone, placed just above the screen (its own entrance brings it down) once the map has
    // scrolled posStart.
    static PathData BossWave(LevelController lc, TypeEnemy boss, float posStart)
    {
        // The boss wave is a child named WaveBoss on the same level object as the two regular
        // waves.
        var wave = Child<InfoWave>(lc, "WaveBoss");
        // Straight is set both on the wave and on its PathData. That is why the path's position
        // list can stay empty.
        wave.typeMove = TypeMove.Straight;
        wave.listEnemy = new List<TypeEnemy> { boss };
        wave.listPosEnemy = new List<Vector3> { new Vector3(0, 6) };
        wave.listItemDrop = new List<ItemDrop>();
        wave.HPBonus = 0;
        wave.pathSpeed = 0;
        return new PathData { infoWave = wave, typeMove = TypeMove.Straight, posStart = posStart, listPos = new List<Vector3>() };
    }

    const TypeEnemy Enemy = TypeEnemy.I1; // the one enemy kind the levels hold (data/ListEnemyData.json)

    /// <summary>
    /// Reads a field by name through reflection. It climbs from the object's own type up through
    /// its base types with DeclaredOnly, so a private field declared on a base class is still
    /// found.
    /// </summary>
    static object Get(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        // Throws once no type in the chain declares the field. The failure then names the object's
        // own type, not the base class that was searched last.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static partial void LevelLobby(UIMainMenuController lobby)
    {
        // The boss ids are read again here. The sprite counts match the count that LevelResources
        // used to make the boss cells.
        int bosses = Read<BossLevels>("ModeBossController").valueIdBoss.Length;
        lobby.dataLobby.listSprModeBossEnable = Blanks<Sprite>("UI/ModeBoss/Enable", bosses);
        lobby.dataLobby.listSprModeBossDisable = Blanks<Sprite>("UI/ModeBoss/Disable", bosses);
        // The popup is only found or made and wired by Widgets. No reference to it is kept on the
        // lobby.
        Widgets(Child<PopupInfoDetail>(lobby, "PopupInfoDetail")); // the item info popup the reward icons open
    }

    // The GamePlay scene: the camera, GameController with the scene objects its Awake/Start and its panels read.
    static partial void GamePlayScene()
    {
        // AdmobAds is a bare object in the scene, outside GameController.
        new GameObject("AdmobAds").AddComponent<AdmobAds>(); // the end-of-level ads' pacing
        var cam = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        // At size 5 the view spans y from −5 to 5. This is the same number the GameManager edges
        // use.
        camera.orthographicSize = 5f;
        // The edges of the play area that take bullets back, just outside the view.
        var arena = new GameObject("DestroyArena");
        // Each tuple is a center and a size. The top strip at y 7 and the bottom strip at y −9 lie
        // beyond the view's −5 to 5, and the side strips at x ±4.5 lie outside the 2.8125
        // half-width of a 1080x1920 screen.
        foreach (var (x, y, w, h) in new[] { (0f, 7f, 12f, 1f), (0f, -9f, 12f, 1f), (-4.5f, 0f, 1f, 18f), (4.5f, 0f, 1f, 18f) })
        {
            // All four strips are children with the same name, Edge, under DestroyArena. They are
            // told apart only by their size and position.
            var edge = Child<BoxCollider2D>(arena.transform, "Edge");
            edge.gameObject.tag = "DestroyArena";
            edge.isTrigger = true;
            edge.size = new Vector2(w, h);
            edge.transform.position = new Vector3(x, y, 0);
        }
        Make<GameController>("GameController", gc =>
        {
            gc.mainCam = camera;
            // Ingame builds every level prefab before the scene's other children are set up, and
            // the ships, enemies and items are kept in this IngameData.
            gc.data = Ingame();
            gc.playerInput = Child<PlayerInput>(gc, "PlayerInput");
            gc.poolController = Child<PoolController>(gc, "Pool");
            gc.itemController = Child<ItemController>(gc, "Items");
            var map = gc.mapController = Child<MapController>(gc, "Map");
            Set(map, "transListIsland", Child<Transform>(map, "Islands"));
            var storm = Child<SpawnStorm>(map, "Storm");
            // The storm data is an empty dictionary, so the spawner has no storm entries for any
            // level.
            storm.dataStorm = ScriptableObject.CreateInstance<DataStorm>();
            storm.dataStorm.dataStorm = new Dictionary<int, List<DataElementStorm>>();
            Set(map, "spawnStorm", storm);
            map.moveBgStart = Child<MoveBgStartGame>(map, "BgStart");
            map.objCloud = Child<Transform>(map, "Cloud").gameObject;
            map.prefabObjGlowCloud = PrefabObject("GlowCloud");
            // listLevelCloud starts empty, with no level marked for clouds.
            map.listLevelCloud = new List<int>();
            map.moveSpeed = 1f;
            gc.skillBomb = Child<SkillBombController>(gc, "SkillBomb");
            Set(gc.skillBomb, "numberBomb", 4); // a row of five bombs
            Set(gc.skillBomb, "distanceBomb", 1.2f);
            Set(gc.skillBomb, "timeDelayToMove", 0.1f);
            var combo = gc.comboController = Child<ComboController>(gc, "Combo");
            var view = Widgets(Child<ComboView>(combo, "View"));
            // The combo view gets five text objects, kept as plain GameObjects.
            Set(view, "listTextCombo", new List<GameObject>(Many(view, "TextCombo", 5, t => t.gameObject)));
            Set(view, "aniCombo", view.gameObject.AddComponent<Animation>());
            Set(view, "txtCoin", Child<SpriteRenderer>(view, "Coin"));
            Set(combo, "comboView", view);
            gc.bgMapController = Child<BGMapController>(gc, "BGMap");
            Set(gc, "warningBoss", Child<Transform>(gc, "WarningBoss").gameObject);
            // Sprite loads the art from GamePlay plus the name and starts hidden. These three
            // warning and hit sprites are therefore off until the game turns them on.
            Set(gc, "sprWarningBoss", Sprite(gc, "WarningBossSprite"));
            Set(gc, "hitDamage", Sprite(gc, "HitDamage").gameObject);
            Set(gc, "alertShield", Sprite(gc, "AlertShield").gameObject);
            // The support ship prefab is built here, apart from IngameData.
            gc.prefabsPlayerSupport = PlayerSupport();
            // Hud runs last and reads the GameManager singleton, so that instance must already
            // exist when the GamePlay scene is built.
            gc.uiController = Hud(gc);
        });
    }

    /// <summary>
    /// For HitDamage this loads GamePlay/HitDamage. The object is deactivated before it is
    /// returned.
    /// </summary>
    static SpriteRenderer Sprite(Component parent, string name)
    {
        var r = Child<SpriteRenderer>(parent, name);
        r.sprite = Resources.Load<Sprite>("GamePlay/" + name);
        r.gameObject.SetActive(false);
        return r;
    }

    // The HUD and the level's panels (hidden until the game shows them).
    static UIController Hud(GameController gc)
    {
        // The HUD and every panel are children of one UI object under GameController.
        var ui = Child<UIController>(gc, "UI");
        var top = ui.topUIPanel = Widgets(Child<TopUIPanel>(ui, "TopUIPanel"));
        Art(top, "GamePlay/TopUI");
        // The top panel has ten shield images, each a child named NumShield plus its index.
        top.listNumShield = new List<Image>(Many(top, "NumShield", 10, t => t.gameObject.AddComponent<Image>()));
        Set(top, "flagLoader", Child<Image>(top, "Flag").gameObject.AddComponent<FlagLoader>());
        Set(top, "HideIn1vs1PVP", new GameObject[0]);
        // Panel makes each of these with its Canvas disabled, so nothing here shows until the game
        // enables it.
        ui.needBackupPanel = Panel<NeedBackupPanel>(ui, "NeedBackup");
        ui.needBackupPercentPanel = Panel<NeedBackupPanel2>(ui, "NeedBackupPercent");
        var win = ui.victoryPanel = Panel<VictoryPanel>(ui, "Victory");
        Set(win, "starVictory", Child<StarVictory>(win, "Stars"));
        // This relies on the previous line: starVictory must already be set, because it is read
        // back with Get to attach the skeleton.
        Set(Get(win, "starVictory"), "skeleton", Child<Spine.Unity.SkeletonGraphic>(win, "StarsSkeleton"));
        Set(win, "listElementRewad", new List<ElementReward>(Many(win, "Reward", VictoryRewards.Length, t =>
        {
            var info = t.gameObject.AddComponent<ElementPopupInfo>();
            info.btnInfo = t.gameObject.AddComponent<Button>();
            // The kind is parsed from the cell's name after the six-letter prefix "Reward".
            // Reward7 gets VictoryRewards[7], which is BoxDevice.
            var kind = VictoryRewards[int.Parse(t.name.Substring(6))];
            // BoxDevice and Frag_Linnet have no entry in VictoryInfos, so their typeItem is left
            // as it was.
            if (VictoryInfos.TryGetValue(kind, out var item)) info.typeItem = item; // the device box and the fragment: set by the code
            // The conditional's type is ElementReward, so ElementRewardDevice has to convert to
            // it. Only the device box gets the device cell.
            var r = Widgets(kind == TypeGift.BoxDevice ? t.gameObject.AddComponent<ElementRewardDevice>() : t.gameObject.AddComponent<ElementReward>());
            r.typeGift = kind;
            if (kind == TypeGift.Rare || kind == TypeGift.Epic || kind == TypeGift.BoxDevice) Set(r, "animator", Child<Animator>(r, "OpenChest")); // the chests open
            // This runs after Widgets on the line above, which is expected to have filled
            // objInfoDevice. The cast throws if that field holds anything but a GameObject.
            if (kind == TypeGift.BoxDevice) ((GameObject)Get(r, "objInfoDevice")).SetActive(false); // the device frame, shown once a device is out
            return r;
        })));
        Set(win, "listMission", new List<ElementMission>(Many(win, "Mission", 3, t => Widgets(t.gameObject.AddComponent<ElementMission>()))));
        Set(win, "animatorStar", Child<Animator>(win, "AnimStar"));
        Set(win, "aniGroup", Child<Animator>(win, "AnimGroup"));
        // There are three star objects, matching the three stars per difficulty on the pre-start
        // panel.
        Set(win, "listObjStars", new List<GameObject>(Many(win, "Star", 3, t => t.gameObject)));
        var lose = ui.missionFaildPanel = Panel<MissionFaildPanel>(ui, "MissionFaild");
        var skull = Child<SkullMissionFaild>(lose, "Skull");
        Set(skull, "skeleton", Child<Spine.Unity.SkeletonGraphic>(skull, "Skeleton"));
        Set(lose, "skull", skull);
        // There are three sale buttons, each with its two localized texts found by child name.
        Set(lose, "btnSales", Many(lose, "Sale", 3, t =>
        {
            var sale = Widgets(t.gameObject.AddComponent<InfoPackSale>());
            Set(sale, "txt1", Child<UILocalize>(sale, "Txt1"));
            Set(sale, "txt2", Child<UILocalize>(sale, "Txt2"));
            return sale;
        }));
        // The six pack arrays, arrPack1 through arrPack6, are set to empty arrays.
        for (int i = 1; i <= 6; i++) Set(lose, "arrPack" + i, new IdPackIap[0]);
        ui.pauseGamePanel = Panel<PausegamePanel>(ui, "Pause");
        var backup = ui.callForBackupPanel = Panel<CallForBackupPanel>(ui, "CallForBackup");
        // The number of ship buttons follows the player data's count at build time, not the
        // TypeAircraft enum.
        int ships = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData.Count; // one per ship in the player data
        Set(backup, "listBtnShipSelecte", new List<Button>(Many(backup, "BtnShip", ships, t => t.gameObject.AddComponent<Button>())));
        Set(backup, "listElementShipCallback", new List<ElementShipCallBack>(Many(backup, "Ship", ships, t =>
        {
            t.gameObject.AddComponent<Button>();
            var e = Widgets(t.gameObject.AddComponent<ElementShipCallBack>());
            // The ship type is parsed from the name after "Ship" and cast straight to
            // TypeAircraft. Ship2 gets the aircraft whose value is 2.
            e.type = (TypeAircraft)int.Parse(t.name.Substring(4));
            return e;
        })));
        ui.notEnoughDiamondsPanel = Panel<NotEnoughDiamondsPanel>(ui, "NotEnoughDiamonds");
        ui.notEnoughCoinPanel = Panel<NotEnoughCoinPanel>(ui, "NotEnoughCoin");
        ui.uiTopInfo = Panel<UITop>(ui, "TopInfo");
        Panel<PopupInfoDetail>(ui, "PopupInfoDetail"); // the item info popup the victory's reward icons open
        var mission = ui.uiMissionIngame = Child<UIMissionIngame>(ui, "Mission");
        // There is one mission icon per TypeUIMission value. The in-game mission view shows two
        // missions at most, in its two fixed slots.
        mission.listIcon = Blanks<Sprite>("GamePlay/Mission/Icon", Enum.GetValues(typeof(TypeUIMission)).Length);
        mission.bgProgress = Resources.Load<Sprite>("GamePlay/Mission/Progress");
        mission.bgComplete = Resources.Load<Sprite>("GamePlay/Mission/Complete");
        mission.elementUIMissionIngame1 = Widgets(Child<ElementUIMissionIngame>(mission, "Mission1"));
        mission.elementUIMissionIngame2 = Widgets(Child<ElementUIMissionIngame>(mission, "Mission2"));
        return ui;
    }

    // The kinds of the victory's reward cells: what the pre-start panel promises (coins or a first heroic's diamonds,
    // gas, nuts, gear, a rare or epic chest, a ship's fragment) and the level's device boxes.
    static readonly TypeGift[] VictoryRewards = { TypeGift.Coin, TypeGift.Diamond, TypeGift.Gas, TypeGift.Nut, TypeGift.MaterialGear, TypeGift.Rare, TypeGift.Epic, TypeGift.BoxDevice, TypeGift.Frag_Linnet };
    // The item info each fixed cell opens (the chests' until they open).
    static readonly Dictionary<TypeGift, TypeTitleInfo> VictoryInfos = new Dictionary<TypeGift, TypeTitleInfo>
    {
        { TypeGift.Coin, TypeTitleInfo.COIN }, { TypeGift.Diamond, TypeTitleInfo.DIAMOND }, { TypeGift.Gas, TypeTitleInfo.GAS }, { TypeGift.Nut, TypeTitleInfo.NUT },
        { TypeGift.MaterialGear, TypeTitleInfo.GEAR }, { TypeGift.Rare, TypeTitleInfo.CHEST_RARE }, { TypeGift.Epic, TypeTitleInfo.CHEST_EPIC }
    };

    // A hidden panel of the level (its Canvas off, as the scene keeps it until shown).
    static T Panel<T>(Component parent, string name) where T : UICanvas
    {
        // SetParent with its default keeps the new object's world position, which is the origin.
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        // The Canvas is disabled before T is added, so T starts on a hidden canvas.
        go.AddComponent<Canvas>().enabled = false;
        return Widgets(go.AddComponent<T>());
    }

    // The level's prefabs (IngameData): a ship per aircraft, the enemy kind, items, their texts and the explosions.
    static IngameData Ingame()
    {
        // IngameData is made in memory with ScriptableObject.CreateInstance, not loaded from an
        // asset.
        var d = ScriptableObject.CreateInstance<IngameData>();
        var ships = new List<ShipController>();
        // Ships are added in TypeAircraft order, so the list can be indexed by the aircraft's
        // value.
        foreach (TypeAircraft t in Enum.GetValues(typeof(TypeAircraft))) ships.Add(ShipPrefab(t));
        Set(d, "listAircraft", ships);
        // AE, SE and satellite prefabs start as empty lists. Only their icon sprites are made.
        Set(d, "listAE", new List<AEController>());
        Set(d, "listSE", new List<SEController>());
        Set(d, "listSatellite", new List<SatelliteController>());
        int sats = Enum.GetValues(typeof(TypeSatellite)).Length - 1; // None excluded
        d.listIconSkillSatelliteActive = Blanks<Sprite>("GamePlay/Satellite/Active", sats).ToArray();
        d.listIconSkillSatelliteDeactive = Blanks<Sprite>("GamePlay/Satellite/Deactive", sats).ToArray();
        // The list is filled with nulls up to BossSpider's value, and only three slots get
        // prefabs. The indexer throws if Enemy's or SpiderSmall's value is above BossSpider's.
        var monsters = new List<EnemyController>(new EnemyController[(int)TypeEnemy.BossSpider + 1]); // by TypeEnemy
        monsters[(int)Enemy] = EnemyPrefab(Enemy);
        monsters[(int)TypeEnemy.BossSpider] = SpiderBoss();
        monsters[(int)TypeEnemy.SpiderSmall] = SmallSpider();
        Set(d, "listMonster", monsters);
        d.objWebSpider = PrefabObject("WebSpider"); // the web a spider's electric grid leaves on the ship
        d.objWebSpider.AddComponent<DestroyWebSpider>();
        // Slot i gets effect type (TypeEffectExploision)i, so the array order follows the enum's
        // values. Each effect despawns after half a second.
        d.fxExploision = new FX[15];
        for (int i = 0; i < d.fxExploision.Length; i++)
        {
            var fx = PrefabObject("FX" + i).AddComponent<FX>();
            fx.effectType = (TypeEffectExploision)i;
            fx.timeDespawn = 0.5f;
            d.fxExploision[i] = fx;
        }
        // Both arrays are indexed by TypeItem, and ItemKinds must list at least eight types in
        // that same order.
        d.listItems = new BaseItem[8];
        d.listTextItems = new DestroyTextItem[8];
        for (int i = 0; i < 8; i++)
        {
            var item = PrefabObject("Item" + (TypeItem)i);
            item.tag = "Item";
            item.AddComponent<CircleCollider2D>().isTrigger = true;
            // AddComponent(Type) returns a Component. The cast throws if an ItemKinds entry
            // doesn't derive from BaseItem.
            d.listItems[i] = (BaseItem)item.AddComponent(ItemKinds[i]);
            d.listItems[i].type = (TypeItem)i;
            d.listTextItems[i] = PrefabObject("TextItem" + (TypeItem)i).AddComponent<DestroyTextItem>();
            d.listTextItems[i].itemType = (TypeItem)i;
        }
        // The bomb pickup is tagged Bomb with a trigger collider, like the items above.
        var bomb = PrefabObject("ElementBomb");
        bomb.tag = "Bomb";
        bomb.AddComponent<CircleCollider2D>().isTrigger = true;
        d.elementBomb = bomb.AddComponent<ElementBomb>();
        int zones = Zones;
        var clouds = new List<CloundController>();
        var starts = new List<GameObject>();
        // Each zone gets its own cloud controller and start-cloud prefab. With Zones equal to 0,
        // all four cloud lists stay empty.
        for (int z = 0; z < zones; z++)
        {
            var cloud = PrefabObject("CloudIngame" + z).AddComponent<CloundController>();
            cloud.listClound = new List<Transform>();
            clouds.Add(cloud);
            starts.Add(PrefabObject("CloudStart" + z));
        }
        // The last three fields are given the same List object, so any change made through one of
        // them shows in the other two.
        Set(d, "listCloudIngame", clouds);
        Set(d, "listBGLevelCloud", starts);
        Set(d, "listCloudStartGame", starts);
        Set(d, "listCloudStartGameGlow", starts);
        return d;
    }

    // The project's item kinds, by TypeItem.
    static readonly Type[] ItemKinds = { typeof(CoinItem), typeof(HealthItem), typeof(MagnetItem), typeof(ShieldItem), typeof(PowItem), typeof(LevelPlusItem), typeof(PumpkinItem), typeof(BoxDeviceItem) };

    // A ship: its collider (tag Player), the parts ShipData names, and one gun firing straight up.
    static ShipController ShipPrefab(TypeAircraft type)
    {
        // The prefab is named after the aircraft, for example ShipX for TypeAircraft.X. It is
        // tagged Player with a trigger collider of radius 0.4.
        var go = PrefabObject("Ship" + type);
        go.tag = "Player";
        var col = go.AddComponent<CircleCollider2D>();
        col.isTrigger = true;
        col.radius = 0.4f;
        var data = Widgets(go.AddComponent<ShipData>());
        data.boxCollider = col;
        data.animator = go.AddComponent<Animator>();
        data.transformShip = go.transform;
        data.colorUpgade = Child<ParticleSystem>(data, "ColorUpgrade");
        var anim = data.animationShipController = Child<AnimationShipController>(data, "Anim");
        Set(anim, "skeletonAnimation", anim.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>());
        // GetFields() returns only public fields. Every public ANI_ field except ANI_TRAIL gets
        // its name without the prefix, so a field named ANI_X holds "X", and it must be a string
        // field.
        foreach (var f in typeof(AnimationShipController).GetFields()) // the skeleton's animation names
            if (f.Name.StartsWith("ANI_") && f.Name != "ANI_TRAIL") f.SetValue(anim, f.Name.Substring(4));
        var gun = Child<BulletController>(data, "Gun");
        var shot = gun.gameObject.AddComponent<UbhNwayShot>();
        gun.bullet = shot;
        shot.m_wayNum = 1;
        shot.m_bulletNum = 1;
        shot.m_centerAngle = 0;
        shot.m_bulletSpeed = 15;
        // Each aircraft gets its own bullet prefab, tagged PlayerBullet, with a trigger collider
        // of radius 0.15.
        var bullet = PrefabObject("ShipBullet" + type);
        bullet.tag = "PlayerBullet";
        var bc = bullet.AddComponent<CircleCollider2D>();
        bc.isTrigger = true;
        bc.radius = 0.15f;
        bullet.AddComponent<ShipBullet>();
        shot.m_bulletPrefab = bullet;
        data.bulletController = gun;
        // ShipController is added after ShipData and its parts are wired. If the object is active,
        // Unity runs Awake during AddComponent, and that Awake then finds them set.
        var ship = go.AddComponent<ShipController>();
        return ship;
    }

    // The enemy kind: it flies its wave's path and dies to the player's bullets.
    static EnemyController EnemyPrefab(TypeEnemy type)
    {
        // The enemy uses a trigger collider of radius 0.5, half a unit larger than the ship's 0.4.
        // EnemyMoveFollowPath is its controller.
        var go = PrefabObject("Enemy" + type);
        go.tag = "Enemy";
        var col = go.AddComponent<CircleCollider2D>();
        col.isTrigger = true;
        col.radius = 0.5f;
        var e = go.AddComponent<EnemyMoveFollowPath>();
        e.col = col;
        e.typeEnemy = type;
        e.rotationEnemy = Child<Transform>(e, "Rotation");
        return e;
    }

    // The spider boss: it enters, then wanders and attacks in turn (electric grids, a bomb volley, leg lasers, poison,
    // rockets, small spiders); its body is one collider, its bullets are enemy bullets.
    static BossSpiderController SpiderBoss()
    {
        // The boss's body collider has radius 1, and the same collider is given both to col and to
        // the private boxCollider field.
        var go = PrefabObject("EnemyBossSpider");
        go.tag = "Enemy";
        var col = go.AddComponent<CircleCollider2D>();
        col.isTrigger = true;
        col.radius = 1f;
        var boss = go.AddComponent<BossSpiderController>();
        boss.col = col;
        Set(boss, "boxCollider", col);
        boss.typeEnemy = TypeEnemy.BossSpider;
        boss.rotationEnemy = Child<Transform>(boss, "Rotation");
        boss.animator = Child<Animator>(boss, "Anim");
        boss.explosion = new DataExplosion { objExploDie = Child<Transform>(boss, "ExploDie").gameObject, objExploDieFinish = Child<Transform>(boss, "ExploDieFinish").gameObject };
        Set(boss, "listObjEffLegs", new List<GameObject>());
        Set(boss, "timeChange", 2f);
        boss.listObjTrailWeb = new List<GameObject>();
        boss.objWarningBomb = Child<Transform>(boss, "WarningBomb").gameObject;
        // The boss has a single leg, and it carries the only laser and laser warning that the
        // lists below hold.
        boss.transLegSpider = new List<Transform> { Child<Transform>(boss, "Leg") };
        var laser = Child<LaserSpider>(boss.transLegSpider[0], "Laser");
        laser.col = laser.gameObject.AddComponent<BoxCollider2D>();
        laser.col.isTrigger = true;
        boss.listObjLazeSpider = new List<LaserSpider> { laser };
        boss.listObjWarningLaze = new List<GameObject> { Child<Transform>(boss.transLegSpider[0], "WarningLaser").gameObject };
        boss.ratioHp = 5;
        boss.transPosGunRocket = Child<Transform>(boss, "GunRocket");
        // Edge sets a world position, so the rocket target sits at world (0, −1) when the prefab
        // is built, not at an offset from the boss.
        boss.listTargetMoveForwardRocket = new List<Transform> { Edge(boss, "RocketTarget", 0, -1) };
        var rocket = boss.rocketSpider = EnemyBulletPrefab<BulletRocketSpider>("RocketSpider");
        Set(rocket, "transAnimation", Child<Transform>(rocket, "Anim"));
        Set(rocket, "objTrail", Child<Transform>(rocket, "Trail").gameObject);
        // The electric grid is its own prefab, with a trigger collider and an Animator. The boss
        // spawns it from this reference.
        var grid = boss.prefabElectricBullet = PrefabObject("GirdElectric").AddComponent<GirdElectricBullet>();
        grid.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        Set(grid, "ani", grid.gameObject.AddComponent<Animator>());
        Set(grid, "speed", 2f);
        Set(grid, "timeIdle", 2f);
        boss.ratioATKWeb = 5;
        boss.timeSpawnSpider = 0.5f;
        boss.totalTimeSpawnSpider = 1.5f;
        boss.timeFollow = 2f;
        boss.speedSpiderSmall = 2f;
        var guns = boss.bulletController = Child<MultiBulletController>(boss, "Guns");
        // There are four shot waves, each firing three bullets at speed 4. Every wave has its own
        // bullet prefab named SpiderBullet plus the wave child's name.
        guns.listWave = new List<UbhBaseShot>(Many(guns, "Wave", 4, t => // 1: the bomb volley, 3: poison (and where grids start)
        {
            var shot = t.gameObject.AddComponent<UbhNwayShot>();
            shot.m_bulletPrefab = EnemyBulletPrefab<EnemyBullet>("SpiderBullet" + t.name).gameObject;
            shot.m_bulletNum = 3;
            shot.m_bulletSpeed = 4;
            return shot;
        }));
        return boss;
    }

    // A small spider the boss spawns: it runs at the ship and explodes.
    static SmallSpiderController SmallSpider()
    {
        // The small spider's collider is a trigger, like every other enemy here. Its percentAtk is
        // set to 10.
        var go = PrefabObject("EnemySpiderSmall");
        go.tag = "Enemy";
        var spider = go.AddComponent<SmallSpiderController>();
        spider.col = go.AddComponent<CircleCollider2D>();
        spider.col.isTrigger = true;
        spider.typeEnemy = TypeEnemy.SpiderSmall;
        spider.rotationEnemy = Child<Transform>(spider, "Rotation");
        Set(spider, "percentAtk", 10f);
        return spider;
    }

    /// <summary>
    /// T must derive from EnemyBullet. Each bullet prefab gets a trigger collider of default size
    /// before T is added.
    /// </summary>
    static T EnemyBulletPrefab<T>(string name) where T : EnemyBullet
    {
        var go = PrefabObject(name);
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        return go.AddComponent<T>();
    }

    // The support ship of the first levels; its hull's collider is a child (enemies and their bullets find it by tag).
    static PlayerSupport PlayerSupport()
    {
        // The hull collider sits on a child tagged PlayerSupport, not on the root object. The HP
        // bar objects are children as well.
        var s = PrefabObject("PlayerSupport").AddComponent<PlayerSupport>();
        var hull = Child<CircleCollider2D>(s, "Hull");
        hull.isTrigger = true;
        hull.gameObject.tag = "PlayerSupport";
        s.col = hull;
        s.gHp = Child<Transform>(s, "Hp").gameObject;
        s.transformHp = Child<Transform>(s, "HpBar");
        return s;
    }
}
