/*
 * Builds a debug panel that rewrites the local player's profile and save data for testing. Awake
 * registers text commands on the shared TestMenu, which either set static flags on HackHelper or
 * reset the PvP point total. Start wires each panel button to a handler. The handlers grant fixed
 * amounts of currency and materials through the profile, raise ships and equipment still at level
 * zero to level one, or parse numbers typed into input fields and write level progress, daily
 * bonus state or endless mode settings. OpenPanelHack shows the panel and the TestMenu together,
 * and ClosePanelhack hides both and pops the entry pushed on GameManager's close stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SkyForce;

public class HackController : MonoBehaviour {
    public InputField ipDay;
    public Button btnDailyGift;

    public InputField ipNumLvl;
    public InputField ipNumStar;
    public InputField ipNumLvlEndless;
    public InputField ipModeEndless;
    public Button btnHack1;
    public Button btnHack2;
    public GameObject panelHack;
    public Button btnClose;
    public Button btnAddGas;
    public Button btnAddNut;
    public Button btnAddGear;
    public Button btnAddCoin;
    public Button btnAddDiamon;
    public Button btnAddEnergy;
    public Button btnAddFullShip;
    public Button btnAddFullSE;
    public Button btnAddFullAE;
    public Button btnAddFullSatellite;
    public Button btnAddFullLevel;
    public Button btnAddPvpMedal;
    public Button btnAddFragPH90;
    public Button btnAddLevelModeEndless;
    /// <summary>
    /// numHack1 and numHack2 are press counters used by ClickHack2; both are reset to zero in Start
    /// and whenever the panel opens.
    /// </summary>
    int numHack1;
    int numHack2;
    private void Awake()
    {
        // Commands are registered only while the TestMenu singleton reports it is not yet
        // instantiated, so this block runs before Instance has been read anywhere else.
        if (!SingletonUICanvas<TestMenu>.Instantiated)
        {
            SingletonUICanvas<TestMenu>.Instance.AddCommand("HACK WIN", () =>
            {
                HackHelper.HackType = HackHelper.HACK_AlwaysWin;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("HACK LOSE", () =>
            {
                HackHelper.HackType = HackHelper.HACK_AlwaysLoose;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("HACK DRAW", () =>
            {
                HackHelper.HackType = HackHelper.HACK_Draw;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("NORMAL", () =>
            {
                HackHelper.HackType = HackHelper.HACK_Normal;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("Set pvpPoint = 0", () =>
            {
                Profile profile = GameManager.Instance.profileUser;
                // The total is moved to an exact value by adding the difference: with 100 points,
                // the command for 24 adds 24 - 100 = -76, leaving 24.
                profile.AddPvpPoint(-GameManager.Instance.profileUser.GetPvpPoint());
                // The received-gift rank is set to the rank numbered one below the current rank,
                // which is read after the point change.
                profile.SetPvpReceivedGiftRank((PVPRank)((int)profile.GetCurrentRank() - 1));
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("Set pvpPoint = 24", () =>
            {
                Profile profile = GameManager.Instance.profileUser;
                profile.AddPvpPoint(24 - GameManager.Instance.profileUser.GetPvpPoint());
                profile.SetPvpReceivedGiftRank((PVPRank)((int)profile.GetCurrentRank() - 1));
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("Set pvpPoint = 224", () =>
            {
                Profile profile = GameManager.Instance.profileUser;
                profile.AddPvpPoint(224 - GameManager.Instance.profileUser.GetPvpPoint());
                profile.SetPvpReceivedGiftRank((PVPRank)((int)profile.GetCurrentRank() - 1));
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("Set pvpPoint = 374", () =>
            {
                Profile profile = GameManager.Instance.profileUser;
                profile.AddPvpPoint(374 - GameManager.Instance.profileUser.GetPvpPoint());
                profile.SetPvpReceivedGiftRank((PVPRank)((int)profile.GetCurrentRank() - 1));
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("0 user draw", () =>
            {
                // Draw1vs3Type and nFailed are static on HackHelper, so each choice stays set
                // until another command replaces it.
                HackHelper.Draw1vs3Type = HackHelper.DrawNormal;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("2 user draw", () =>
            {
                HackHelper.Draw1vs3Type = HackHelper.Draw1vs3_2;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("3 user draw", () =>
            {
                HackHelper.Draw1vs3Type = HackHelper.Draw1vs3_3;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("4 user draw", () =>
            {
                HackHelper.Draw1vs3Type = HackHelper.Draw1vs3_4;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("0 user Failed", () =>
            {
                HackHelper.nFailed = 0;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("1 user Failed", () =>
            {
                HackHelper.nFailed = 1;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("2 user Failed", () =>
            {
                HackHelper.nFailed = 2;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("3 user Failed", () =>
            {
                HackHelper.nFailed = 3;
            });
            SingletonUICanvas<TestMenu>.Instance.AddCommand("HIDE", () =>
            {
                // HIDE hides only the TestMenu; panelHack stays active and its close-stack entry
                // is not popped.
                SingletonUICanvas<TestMenu>.Instance.Show(false, false);
            });
        }
    }
    void Start () {
        numHack1 = 0;
        numHack2 = 0;
        // Each button is bound once here. Every button field must be assigned in the Inspector, or
        // AddListener on a null reference throws and the bindings after it are skipped.
        btnHack1.onClick.AddListener(ClickHack1);
        btnHack2.onClick.AddListener(ClickHack2);
        btnClose.onClick.AddListener(ClosePanelhack);
        btnDailyGift.onClick.AddListener(DailyGift);
        btnAddGas.onClick.AddListener(AddGar);
        btnAddNut.onClick.AddListener(AddNut);
        btnAddGear.onClick.AddListener(AddGear);
        btnAddCoin.onClick.AddListener(AddCoind);
        btnAddDiamon.onClick.AddListener(AddDiamond);
        btnAddEnergy.onClick.AddListener(AddEnergy);
        btnAddFullShip.onClick.AddListener(FullShip);
        btnAddFullSE.onClick.AddListener(FullSE);
        btnAddFullAE.onClick.AddListener(FullAE);
        btnAddFullSatellite.onClick.AddListener(FullSatellite); 
        btnAddFullLevel.onClick.AddListener(FullLevelMap);
        btnAddPvpMedal.onClick.AddListener(AddPvPMedal);
        btnAddFragPH90.onClick.AddListener(AddFragPH90);
        btnAddLevelModeEndless.onClick.AddListener(AddLevelEndless);
    }
    void OpenPanelHack()
    {
        // Pushing ClosePanelhack lets GameManager's close stack close this panel; ClosePanelhack
        // calls PopStack to remove that entry again.
        GameManager.Instance.m_objectCloseStack.Push(ClosePanelhack);
        numHack1 = 0;
        numHack2 = 0;
        panelHack.SetActive(true);
        SingletonUICanvas <TestMenu> .Instance.Show(true, false);
    }
    void ClickHack1()
    {
        OpenPanelHack();
      
    }
    void ClickHack2()
    {
        // Presses are counted only while numHack1 equals 3, and any other press clears both
        // counters. On the fifth counted press numHack1 drops to 0, so the next press clears
        // numHack2 as well.
        if (numHack1 == 3)
        {
            numHack2++;
            if (numHack2 == 5)
            {               
                numHack1 = 0;
            }
        }
        else
        {
            numHack2 = 0;
            numHack1 = 0;
        } 
    }
    void ClosePanelhack()
    {
        SingletonUICanvas<TestMenu>.Instance.Show(false, false);
        GameManager.Instance.PopStack();
        panelHack.SetActive(false);
    }
    void AddCoind()
    {
        // Coin and diamond grants pass the reason string "Hack" to the profile along with the
        // amount.
        GameManager.Instance.profileUser.AddCoin(999999, "Hack",false);
    }
    void AddDiamond()
    {
        GameManager.Instance.profileUser.AddDiamond(999999, "Hack",false);
    }
    void AddEnergy()
    {
        GameManager.Instance.profileUser.AddEnergy(100, false);
    }
    void AddGar()
    {
        GameManager.Instance.profileUser.AddGas(999);
    }
    void AddPvPMedal()
    {
        GameManager.Instance.profileUser.AddPvpMedal(999);
    }
    void AddFragPH90()
    {
        GameManager.Instance.profileUser.AddFragment(TypeAircraft.PH90, 99);
    }
    void AddNut()
    {
        GameManager.Instance.profileUser.AddNut(999);
    }
    void AddGear()
    {
        GameManager.Instance.profileUser.AddMaterialGear(999);
    }
    void FullShip()
    {
        // Ships, equipment, slides and satellites are raised the same way: any index from 0 to
        // total - 1 whose level reads 0 is set to 1, and indexes already above 0 are left
        // unchanged.
        for (int i = 0; i < GameManager.Instance.profileUser.totalShip; i++)
        {
            if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(i) == 0)
            {
                PlayerDataManager.Instance.SetCurrentLevelUpgradeShip(i, 1);
            }
        }
     
    }
    void FullAE()
    {
        for (int i = 0; i < GameManager.Instance.profileUser.totalEquipment; i++)
        {
            if (PlayerDataManager.Instance.GetCurrentLevelAE(i) == 0)
            {
                PlayerDataManager.Instance.SetCurrentLevelAE(i, 1);
            }
        }
    }
    void FullSE()
    {
        for (int i = 0; i < GameManager.Instance.profileUser.totalSlide; i++)
        {
            if (PlayerDataManager.Instance.GetCurrentLevelSE(i) == 0)
            {
                PlayerDataManager.Instance.SetCurrentLevelSE(i, 1);
            }
        }
    }
    void FullSatellite()
    {
        for (int i = 0; i < GameManager.Instance.profileUser.totalSatellite; i++)
        {
            if (PlayerDataManager.Instance.GetCurrentLevelSatellite(i) == 0)
            {
                // Satellites are saved through SaveCurrentLevelSatellite instead of a Set method
                // like the other three loops.
                PlayerDataManager.Instance.SaveCurrentLevelSatellite(i, 1);
            }
        }
    }
    void FullLevelMap()
    {
        // int.Parse throws a FormatException on empty or non-numeric text, so bad input in either
        // field stops the handler before anything is saved.
        int numLevel = int.Parse(ipNumLvl.text);
        int numStar = int.Parse(ipNumStar.text);
        // The reached level is one past the last filled level: entering 10 fills levels 1 to 10
        // and saves 11 as reached.
        PlayerDataManager.Instance.SaveLevelReached(numLevel + 1);
        for (int i = 1; i < numLevel + 1; i++)
        {
            // Each filled level gets mode 2 and the same star count for Easy, Normal and Heroeic,
            // followed by matching mission flags for each mode.
            PlayerDataManager.Instance.SaveMode(i, 2);
            PlayerDataManager.Instance.SaveStarMode(i, TypeMode.Easy, numStar);
            PlayerDataManager.Instance.SaveStarMode(i, TypeMode.Normal, numStar);
            PlayerDataManager.Instance.SaveStarMode(i, TypeMode.Heroeic, numStar);
            ConvertValueProgressMission(i, TypeMode.Easy, numStar);
            ConvertValueProgressMission(i, TypeMode.Normal, numStar);
            ConvertValueProgressMission(i, TypeMode.Heroeic, numStar);
        }
    }
    /// <summary>
    /// Turns a star count into completed mission flags indexed from 0. One star sets mission 0, and
    /// two stars set missions 0 and 1. Any other value, including 0, negative numbers or counts
    /// above 3, sets all three.
    /// </summary>
    public void ConvertValueProgressMission(int level, TypeMode typeMode, int star)
    {
        if (star == 1)
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 0, true);
        else if (star == 2)
        {
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 0, true);
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 1, true);
        }
        else
        {
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 0, true);
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 1, true);
            PlayerDataManager.Instance.SaveProgressMissionMode(level, typeMode, 2, true);
        }
    }
    void DailyGift() {      
        // The typed day count is parsed first, so non-numeric text throws before either value is
        // saved.
        int num = int.Parse(ipDay.text);
        DateTime localDate = new DateTime(2000,1,1);

        PlayerDataManager.Instance.SaveDailyBonusCount(num);
        // A fixed past date is stored as the last login time, written with DateTime.ToString,
        // which follows the current culture's format.
        PlayerDataManager.Instance.SaveTimeLogin(localDate.ToString());
    }
    void AddLevelEndless()
    {
        // Both fields are parsed before anything is assigned, so bad text in either one leaves the
        // endless mode controller unchanged.
        int LevelEndless = int.Parse(ipNumLvlEndless.text);
        int modeEndless = int.Parse(ipModeEndless.text);
        GameManager.Instance.endlessModeController.levelEndless = LevelEndless;
        GameManager.Instance.endlessModeController.modeSelectEndless = modeEndless;
    }
}
