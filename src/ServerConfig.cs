/*
 * Defines the game configuration that can be changed remotely, along with its built-in defaults.
 * ServerConfigManager stores a ServerConfig in PlayerPrefs as Newtonsoft JSON and replaces it with
 * a downloaded one when the server's version is higher, so every public field here is part of the
 * JSON shape. defaultConfig is used only when nothing is stored yet; after that, a device reads
 * its stored copy. PvpConfig is a static shortcut through the manager's current config.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using SkyForce;
using UnityEngine;


public class ServerConfig
    {
        /// <summary>
        /// Compared by ServerConfigManager with the PlayFab ServerConfigVersion value; only a
        /// strictly higher remote number replaces the stored config.
        /// </summary>
        public int version;
        public bool isEnableAds;
        public string brivanixLink;
        /// <summary>
        /// A section missing from downloaded JSON stays null after deserialization, because the
        /// parameterless constructor below sets nothing.
        /// </summary>
        public PVPConfig pvpConfig;
        public PopupBuyResourceConfig brpConfig;
        public VideoRewardEndGameConfig egvrConfig;
        public GenaralConfig genaralConfig;
        public LuckyWheelConfig luckyWheelConfig;
        public EventGameConfigServer eventConfigServer;
        public WarConfig warConfig;
        
        /// <summary>
        /// Leaves every section null, and Newtonsoft uses this constructor when deserializing; only
        /// defaultConfig fills the sections in code.
        /// </summary>
        public ServerConfig()
        {
            
        }

        /// <summary>
        /// Builds a new, fully populated config on each call, so changing the result never affects
        /// a later call. loadLocalConfig calls it when PlayerPrefs has no entry.
        /// </summary>
        public static ServerConfig defaultConfig()
        {
            ServerConfig result = new ServerConfig();
            // Ties a fresh install's local version to ServerConfigManager.version, 40, so a remote
            // ServerConfigVersion of 41 or more triggers a download on the first check.
            result.version = ServerConfigManager.version;
            
            result.isEnableAds = true;
            result.brivanixLink = "https://game-config.example";
            result.pvpConfig = new PVPConfig();
            result.pvpConfig.firstBonusPoint = 20;
            result.pvpConfig.deltaLevelShip = 2;
            result.pvpConfig.levelUnlock = 4;
            result.pvpConfig.probFake = 1f;
            // Fifteen tiers with coin rising from 1000 to 22000. Nine tiers need 25 points, three
            // need 50 and three need 100, 675 in all. Diamond and material counts rise by 5 per
            // tier from 10 up to 50 and then hold at 50. The list index is the tier order.
            result.pvpConfig.rewardList = new List<PVPConfigRewardItem>()
            {
                new PVPConfigRewardItem()
                {
                    // Each tier sets every field; any field left out would stay 0.
                    pointRequest = 25,
                    nCoin = 1000,
                    nDiamond = 10,
                    nGas = 10,
                    nGear = 10,
                    nNut = 10,
                    nMedal = 10
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 2000,
                    nDiamond = 15,
                    nGas = 15,
                    nGear = 15,
                    nNut = 15,
                    nMedal = 15
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 3000,
                    nDiamond = 20,
                    nGas = 20,
                    nGear = 20,
                    nNut = 20,
                    nMedal = 20
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 5000,
                    nDiamond = 25,
                    nGas = 25,
                    nGear = 25,
                    nNut = 25,
                    nMedal = 25
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 6000,
                    nDiamond = 30,
                    nGas = 30,
                    nGear = 30,
                    nNut = 30,
                    nMedal = 30
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 7000,
                    nDiamond = 35,
                    nGas = 35,
                    nGear = 35,
                    nNut = 35,
                    nMedal = 35
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 10000,
                    nDiamond = 40,
                    nGas = 40,
                    nGear = 40,
                    nNut = 40,
                    nMedal = 40
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 11000,
                    nDiamond = 45,
                    nGas = 45,
                    nGear = 45,
                    nNut = 45,
                    nMedal = 45
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 25,
                    nCoin = 12000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 50,
                    nCoin = 15000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 50,
                    nCoin = 16000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 50,
                    nCoin = 17000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 100,
                    nCoin = 20000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 100,
                    nCoin = 21000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
                new PVPConfigRewardItem()
                {
                    pointRequest = 100,
                    nCoin = 22000,
                    nDiamond = 50,
                    nGas = 50,
                    nGear = 50,
                    nNut = 50,
                    nMedal = 50
                },
            };
            // Two pairs of bounds, 0.2 to 0.4 and 0.7 to 1, each with its minimum below its
            // maximum.
            result.pvpConfig.replayMin = 0.2f;
            result.pvpConfig.replayMax = 0.4f;
            result.pvpConfig.replayMinU = 0.7f;
            result.pvpConfig.replayMaxU = 1f;
            // All four PointConfig objects must exist before the arrays below are assigned;
            // otherwise the next assignment throws NullReferenceException.
            result.pvpConfig.p1vs1Gold = new PointConfig();
            result.pvpConfig.p1vs1Diamond = new PointConfig();
            result.pvpConfig.p1vs3Gold = new PointConfig();
            result.pvpConfig.p1vs3Diamond = new PointConfig();

            //1vs1-Gold
            result.pvpConfig.p1vs1Gold.pLessTG3 = new int[] {5, -3};
            // The 1vs1 tables have two entries and the 1vs3 tables have four.
            result.pvpConfig.p1vs1Gold.pGreTEG3 = new int[] { 1, -1 };
            //1vs1-Diamond
            result.pvpConfig.p1vs1Diamond.pLessTG3 = new int[] { 5, 0 };
            // Each diamond table keeps the positive gold values and puts 0 where gold has a
            // negative value: for example, gold {5, -3} becomes diamond {5, 0}, and gold {6, 3,
            // -5, -5} becomes {6, 3, 0, 0}.
            result.pvpConfig.p1vs1Diamond.pGreTEG3 = new int[] { 1, 0 };
            //1vs3-Gold
            result.pvpConfig.p1vs3Gold.pLessTG3 = new int[] { 6, 3, -5, -5 };
            result.pvpConfig.p1vs3Gold.pGreTEG3 = new int[] { 2, 1, -2, -2 };
            //1vs3-Diamond
            result.pvpConfig.p1vs3Diamond.pLessTG3 = new int[] { 6, 3, 0, 0 };
            result.pvpConfig.p1vs3Diamond.pGreTEG3 = new int[] { 2, 1, 0, 0 };
            
            // General section. Its private star table stays empty here and is filled only by
            // ReloadConfig after the config is loaded.
            result.genaralConfig = new GenaralConfig();
            result.genaralConfig.hp0 = 0.5f;
            result.genaralConfig.hp1 = 1f;
            result.genaralConfig.hp2 = 0;
            result.genaralConfig.hp3 = 1.5f;
            result.genaralConfig.hp4 = 3f;
            result.genaralConfig.hp5 = 1f;
            // Eleven ascending entries. Unless a remote star_unlock_zone table covers the index,
            // GetStar clamps any index of 11 or more to the last entry, 296.
            result.genaralConfig.listStar = new List<int>() {7, 14, 21, 44, 65, 93, 128, 170, 212, 254, 296};
			result.genaralConfig.ratio1 = 1;
			result.genaralConfig.ratio2 = 1;
			result.genaralConfig.ratio3 = 1;
			result.genaralConfig.ratio4 = 1;
			result.genaralConfig.ratio5 = 1;
			// Five steps of 20, from 20 up to 100.
			result.genaralConfig.spawn = new[] { 20, 40, 60, 80, 100 };
			result.genaralConfig.d1 = 20;
			result.genaralConfig.xDayRest = 1;
			result.genaralConfig.yDayRest = 3;
			result.genaralConfig.bonusDay = 1;
			result.genaralConfig.idResetOneOffer = 0;
			result.genaralConfig.numberIdX2Offer = 1;
			result.genaralConfig.ratioDiamondShopIAP = 1f;
			result.genaralConfig.xDay = 1;
			result.genaralConfig.t1 = 900;
			
			
			
            // Only lvlUnlock (otherwise 0) and tAppear (otherwise 120) differ from the
            // initializers in VideoRewardEndGameConfig; the other values repeat them.
            result.egvrConfig = new VideoRewardEndGameConfig();
            result.egvrConfig.lvlUnlock = 1000;
            result.egvrConfig.tAppear = 600;
            result.egvrConfig.tLife = 15;
            result.egvrConfig.pDia = 100;
            // pGear, pNut and pGas add up to 100 (34 + 34 + 32).
            result.egvrConfig.pGear = 34;
            result.egvrConfig.pNut = 34;
            result.egvrConfig.pGas = 32;
            result.egvrConfig.maxDiaReward = 5;
            result.egvrConfig.coRePlay = 2;
            result.egvrConfig.percentEnemyDownToShowPopup = 0;

            // The arguments go by position and are all ints, so swapping two of them still
            // compiles. In order they are 150, 100, 2000, 10 for cost1TDi, 1, 90, 10, 1, 300 and
            // 21600, which matches the field initializers one for one.
            result.luckyWheelConfig = new LuckyWheelConfig(150, 100, 2000, 10, 1, 90, 10, 1, 300, 
                21600);
            // Five percents differ from the initializers: Gear 13 instead of 10, Coin 10 instead
            // of 7, Shield 15 instead of 17, Bomb 15 instead of 16, and Medal 10 instead of 13.
            // The changes (+3 +3 −2 −1 −3) cancel out, so the twelve still total 100.
            result.luckyWheelConfig.percentHankT2 = 1;
            result.luckyWheelConfig.percentNut = 15f;
            result.luckyWheelConfig.percentGear = 13f;
            result.luckyWheelConfig.percentCoin = 10;
            result.luckyWheelConfig.percentSMedal = 1;
            result.luckyWheelConfig.percentShield = 15f;
            result.luckyWheelConfig.percentSCoin = 1;
            result.luckyWheelConfig.percentBomb = 15;
            result.luckyWheelConfig.percentSDiamod = 1;
            result.luckyWheelConfig.percentMedal = 10;
            result.luckyWheelConfig.percentGas = 15f;
            result.luckyWheelConfig.percentDiamod = 3;

            // A single EventActiving with id 0, limits on plays, turn purchases and diamond
            // exchange, and start and end times stored as strings.
            result.eventConfigServer = new EventGameConfigServer();
            result.eventConfigServer.eventsActive = new List<EventActiving>
            {
                new EventActiving()
                {
                    id = 0,
                    timeStart = "10 / 14 / 2018 00:00:00",
                    timeEnd = "11 / 13 / 2018 23:59:00",
                    numMaxPlay = 10,
                    numMaxBuyTurnPlay = 10,
                    startDiamodBuy = 5,
                    numAddDiamod = 5,
                    timeToChangeDiamod = 600,
                    timeLifeExchange = 168,
                    numTurnChangeDiamod = 10
                }
            };

            // Each x amount times its p multiplier comes to 10: 1000 × 0.010 for coin, and 10 × 1
            // for gear, nut and gas.
            result.brpConfig = new PopupBuyResourceConfig();
            result.brpConfig.xCoin = 1000;
            result.brpConfig.xGear = 10;
            result.brpConfig.xNut = 10;
            result.brpConfig.xGas = 10;
            result.brpConfig.pCoin = 0.010f;
            result.brpConfig.pGas = 1f;
            result.brpConfig.pGear = 1f;
            result.brpConfig.pNut = 1f;

            // These two GenaralConfig fields are set here, away from the rest of that section;
            // they depend on genaralConfig having been created above.
            result.genaralConfig.lvlBossMode = 7;
            result.genaralConfig.lvlEndlessMode = 11;
            // WAR
            result.warConfig = new WarConfig
            {
                levelUnlock = 14,
                zones = new[]
                {
                    new WarZoneItemConfig()
                    {
                        // Eight zones, with coin rising by 100 from 100 to 800, and each with five
                        // max turns and one medal. shipType stores the TypeAircraft value as an
                        // int, so the JSON holds numbers. Changing that enum's underlying values
                        // would point stored configs at other ships.
                        coin = 100,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.LinnetAircraft
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 200,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.LarkAircraft
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 300,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.SwallowAircraft
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 400,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.EagleAircraft
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 500,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.PH90
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 600,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.HawkT2
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 700,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.DarkBatAircraft
                    },
                    new WarZoneItemConfig()
                    {
                        coin = 800,
                        maxTurn = 5,
                        medal = 1,
                        shipType = (int) TypeAircraft.Tr15
                    }
                },
                rewards = new[]
                {
                    new WarRewardItemConfig()
                    {
                        // Four reward steps at 10, 20, 50 and 100 turns. Coin is 500 per turn (10
                        // gives 5000, 100 gives 50000), and the PvP_War quantity equals the turn
                        // count.
                        turn = 10,
                        gifts = new List<Gift>()
                        {
                            new Gift() {typeGift = TypeGift.Coin, quantity = 5000},
                            new Gift() {typeGift = TypeGift.PvP_War, quantity = 10}
                        }
                    },
                    new WarRewardItemConfig()
                    {
                        turn = 20,
                        gifts = new List<Gift>()
                        {
                            new Gift() {typeGift = TypeGift.Coin, quantity = 10000},
                            new Gift() {typeGift = TypeGift.PvP_War, quantity = 20}
                        }
                    },
                    new WarRewardItemConfig()
                    {
                        turn = 50,
                        gifts = new List<Gift>()
                        {
                            new Gift() {typeGift = TypeGift.Coin, quantity = 25000},
                            new Gift() {typeGift = TypeGift.PvP_War, quantity = 50}
                        }
                    },
                    new WarRewardItemConfig()
                    {
                        turn = 100,
                        gifts = new List<Gift>()
                        {
                            new Gift() {typeGift = TypeGift.Coin, quantity = 50000},
                            new Gift() {typeGift = TypeGift.PvP_War, quantity = 100}
                        }
                    }
                }
            };
            return result;
        }
        /// <summary>
        /// Goes through ServerConfigManager.Instance.Config. It returns the downloaded config once
        /// one is loaded; otherwise it returns the local one, which is read from PlayerPrefs or
        /// built from defaults on first use.
        /// </summary>
        public static PVPConfig PvpConfig
        {
            get { return ServerConfigManager.Instance.Config.pvpConfig; }
        }
}
