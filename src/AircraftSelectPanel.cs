/*
 * Runs the aircraft upgrade screen: choosing, equipping and upgrading ships with coins and gear or
 * with diamonds, and showing each ship's stats, passive skills, evolve fragments and its trial,
 * skin and shop buttons. Show builds the per-ship passive-skill lookup once. It then opens either
 * the ship last picked for a trial run or the equipped ship. Every selection, upgrade or reopen
 * ends in SetInfoShip, which reloads currentLevel from saved data before redrawing labels and
 * buttons. indexShipSelect is the shared cursor, and OnClickSelect moves it only after the old
 * ship's highlight and skills are switched off. Upgrade effects come from a pool and go back to it
 * when the panel is left.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class AircraftSelectPanel : BaseUpgrade
{
    #region Attribute UI
    [SerializeField]
    private List<List<ElementSkillPassive>> listSkillPassiveShip;
    [SerializeField]
    private Button[] btnPassiveSkill;
    [SerializeField]
    private Button btnPvpShop;
    [SerializeField]
    private Text txtPvpShop;

    [SerializeField]
    private GameObject prefabsFxUpgrade;
    /// <summary>
    /// Ship index to that ship's passive-skill elements. It stays null until the first Show, which
    /// builds it once.
    /// </summary>
    public Dictionary<int, List<ElementSkillPassive>> dictSkillPassive;
    /// <summary>
    /// Scratch holder overwritten by each ATKSkillPassive or HPSkillPassive call with the passive
    /// table of the ship being computed.
    /// </summary>
    private Dictionary<TypeSkillPassive, InfoPassiveSkill> listInfoSkillPassive;
    public ObjectPooling<GameObject> fxUpgrade;
    [SerializeField]
    private Button btnTryShip;
    public Button btnSkin;
    /// <summary>
    /// Set on the first Show, so only that first Show can return the player to the ship they had
    /// taken on a trial run.
    /// </summary>
    private bool isCheckTrialShip;
    private List<GameObject> listFXUpgradeAppear; // Save fx upgrade have appear and deactive. Wil off all fx while click OnBack()

    [SerializeField]
    private Button btnBuyFragment;
    [SerializeField]
    private Text txtFragment;
    [SerializeField]
    private Image imgBgLvlExpand;
    [SerializeField]
    private GameObject objBtnAdd;
    [SerializeField]
    private GameObject objBtnUp;
    [SerializeField]
    private GameObject objAddEnable;
    [SerializeField]
    private GameObject objAddDisable;
    [SerializeField]
    private Button btnEvolve;
    [SerializeField]
    private Text txtBtnEvolve;
    [SerializeField]
    private Button btnEvolveNow;

    [SerializeField]
    private Button btnEvolveDiamond;
    [SerializeField]
    private Text txtBtnEvolveDiamond;

    [SerializeField]
    private Button btnInfoSkill;
    [SerializeField]
    private Button btnInfoSkill2;
    [SerializeField]
    private Animator aniInfoSkill;
    /// <summary>
    /// True while the skill-info panel is pulled down; ship highlights stay off for as long as it
    /// is.
    /// </summary>
    private bool isOpenInfoSkill;
    [SerializeField]
    private GameObject objNotiSkillPassive;
    [SerializeField]
    private Image rareShip;
    #endregion

    #region Builtin methods

    protected override void Awake()
    {
        base.Awake();
        // Both containers are created here, before Start and Show, so SpawnFXUpgrade and
        // OnClickBack never see them null.
        fxUpgrade = new ObjectPooling<GameObject>();
        listFXUpgradeAppear = new List<GameObject>();
    }

    /// <summary>
    /// Takes an effect from the pool and only instantiates a new one when the pool hands back null.
    /// Only new instances are recorded in listFXUpgradeAppear; pooled objects come from earlier
    /// instances already in that list, so OnClickBack can always find every effect.
    /// </summary>
    private GameObject SpawnFXUpgrade() {
        GameObject newObj = fxUpgrade.New();
        if (newObj == null) {
            newObj = Instantiate(prefabsFxUpgrade);
            listFXUpgradeAppear.Add(newObj);
        }
        // Pooled objects come back inactive from OnClickBack, so they are switched on again here.
        if (!newObj.activeInHierarchy) {
            newObj.SetActive(true);
        }

        return newObj;
    }

    public void StoreFX(GameObject ojb) {
        fxUpgrade.Store(ojb);
    }

    public override void Start()
    {
        base.Start();
        isOpenInfoSkill = false;
        for (int i = 0; i < btnPassiveSkill.Length; i++)
        {
            // Each listener needs its own copy of the loop counter, otherwise every lambda would
            // share i and all buttons would pass btnPassiveSkill.Length.
            int index = i;
            btnPassiveSkill[i].onClick.AddListener(() => { OnClickPassiveSkill(index); });
        }
        btnPvpShop.onClick.AddListener(OnClickBtnPvpShop);
        btnTryShip.onClick.AddListener(OnClickBtnTryShip);
        btnSkin.onClick.AddListener(OnClickBtnSkin);
        // The fragment button and both evolve buttons open the same evolve popup for the selected
        // ship.
        btnBuyFragment.onClick.AddListener(OnClickBtnExpandLevel);
        btnEvolve.onClick.AddListener(OnClickBtnExpandLevel);
        btnEvolveDiamond.onClick.AddListener(OnClickBtnExpandLevel);
        btnInfoSkill.onClick.AddListener(OnClickBtnInfo);
        btnInfoSkill2.onClick.AddListener(OnClickBtnInfo);
        btnEvolveNow.onClick.AddListener(EvoleNow);
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Hides any tutorial at once; WaitShowTut shows the upgrade tutorial again after a short
        // delay.
        Singleton<GameManager>.Instance.tutorialController.ShowTutorial(false);
        StartCoroutine(WaitShowTut());
    }


    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        // The passive-skill lookup is built before any path below reads dictSkillPassive.
        if (_isShown)
        {
            SetSkillPassiveForShip();
            btnTryShip.gameObject.SetActive(false);
            if (!isCheckTrialShip)
            {
                isCheckTrialShip = true;
                // Only on the first Show, and only when returning from a trial-ship game that was
                // not a skin trial, does the panel reopen on the trial ship. Otherwise it opens on
                // the equipped ship and clears the skin-trial flag so later visits take the normal
                // path.
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.TryShip && !Singleton<GameManager>.Instance.isTrySkinShip)
                {

                    SetInfoBackTrialShip();
                }
                else
                {
                    SetInfoShipWhenShow();
                    Singleton<GameManager>.Instance.isTrySkinShip = false;
                }
            }
            else
            {
                SetInfoShipWhenShow();
            }

            if (isOpenInfoSkill)
            {
                for (int i = 0; i < listShips.Count; i++)
                {
                    listShips[i].ActiveLightShip(false);
                }
            }

            // The skin button needs all of these: the ship has a saved upgrade level above 0, its
            // data allows a skin, and its saved skin is 0. This repeats the rule used in
            // ActiveBtnSkin for the selected ship.
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(indexShipSelect) > 0)
            {
                if (Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[indexShipSelect].isSkin)
                {
                    if (Singleton<PlayerDataManager>.Instance.GetSkinShip(indexShipSelect) == 0)
                    {
                        btnSkin.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnSkin.gameObject.SetActive(false);
                    }
                }
                else
                {
                    btnSkin.gameObject.SetActive(false);
                }
            }
            else
            {
                btnSkin.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < listShips.Count; i++)
            {
                listShips[i].ActiveLightShip(false);
            }
            btnSkin.gameObject.SetActive(false);
        }

    }

    public override void OnClickBack()
    {
        // The ship is deselected before base.OnClickBack runs, while indexShipSelect still names
        // the ship on screen.
        Singleton<UIMainMenuController>.Instance.DisableShipOnUpgrade(indexShipSelect);
        listShips[indexShipSelect].SetOnSelect(false);
        base.OnClickBack();
        Singleton<GameManager>.Instance.tutorialController.ShowTutorial(false);
        // Any effect still playing is hidden and handed back to the pool, so the next upgrade
        // reuses it instead of creating another.
        for (int i = 0; i < listFXUpgradeAppear.Count; i++)
        {
            if (listFXUpgradeAppear[i].activeInHierarchy)
            {
                listFXUpgradeAppear[i].SetActive(false);
                StoreFX(listFXUpgradeAppear[i]);
            }
        }
    }

    #endregion

    #region Main methods
    private void SetInfoShipWhenShow()
    {
        // Turns off the skills of the previous selection and shows those of the equipped ship
        // before indexShipSelect is moved to it.
        SetSkillPassiveForShip(indexShipSelect, Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());
        Singleton<UIMainMenuController>.Instance.SetChangeShipOnUpgrade(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect(), true);
        indexShipSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
        listShips[indexShipSelect].SetOnEquip(true);
        listShips[indexShipSelect].SetOnSelect(true);
        SetInfoShip(indexShipSelect);
    }

    private void SetInfoBackTrialShip()
    {
        btnTryShip.gameObject.SetActive(true);
        // indexShipSelect is first set to the equipped ship, so OnClickSelect treats the trial
        // ship as a change and switches the view to it. If the trial ship is the equipped ship,
        // OnClickSelect does nothing.
        indexShipSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
        listShips[indexShipSelect].SetOnEquip(true);
        OnClickSelect(Singleton<GameManager>.Instance.profileUser.GetPlayerTrial());
    }

    /// <summary>
    /// Indexes past totalShip - 1 and re-clicks on the current ship are ignored. Otherwise the old
    /// ship is deselected and its skills hidden, the new one is shown, and it is saved as the trial
    /// ship for OnClickBtnTryShip. indexShipSelect is updated last because the lines before it
    /// still need the old index.
    /// </summary>
    protected override void OnClickSelect(int index)
    {
        if (index > (Singleton<GameManager>.Instance.profileUser.totalShip - 1))
        {
            return;
        }
        if (index != indexShipSelect)
        {
            base.OnClickSelect(index);
            Singleton<UIMainMenuController>.Instance.SetChangeShipOnUpgrade(index, indexShipSelect, true);
            Singleton<GameManager>.Instance.profileUser.SavePlayerTrial(index);
            listShips[index].SetOnSelect(true);
            listShips[indexShipSelect].SetOnSelect(false);
            SetSkillPassiveForShip(indexShipSelect, index);
            SetInfoShip(index);
            indexShipSelect = index;
        }
    }

    protected override void OnClickEquip()
    {
        base.OnClickEquip();
        // Reads the saved equipped ship before SaveCurrentPlayerSelect overwrites it, so the old
        // ship loses its equipped mark.
        listShips[Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect()].SetOnEquip(false);
        listShips[indexShipSelect].SetOnEquip(true);
        Singleton<GameManager>.Instance.profileUser.SaveCurrentPlayerSelect(indexShipSelect);
        SetBtnUnequip(false, 1, 1);
    }

    protected override void OnClickUnlock()
    {
        base.OnClickUnlock();
        Singleton<UIMainMenuController>.Instance.OpenPanelChooseMap();
    }

    /// <summary>
    /// Gain shown for the next level: atk[level] - atk[level - 1]. With atk = {10, 15, 22}, level 1
    /// gives 15 - 10 = 5 and level 2 gives 22 - 15 = 7. At level 3 and above, which is the array
    /// length, it returns indexBonusEvole. Callers pass currentLevel, which SetInfoShip keeps at 1
    /// or more, so the index level - 1 is never negative.
    /// </summary>
    private int GetATkUp(int _currentLvl, int _idship)
    {
        int _maxLvl = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].atk.Length;
        int atkUp = 0;
        if (_currentLvl < _maxLvl)
        {
            atkUp = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].atk[_currentLvl]
             - Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].atk[_currentLvl - 1];
        }
        else
        {
            atkUp = Singleton<GameManager>.Instance.dataLevelPlayer.indexBonusEvole;
        }
        return atkUp;
    }

    /// <summary>
    /// Same rule as GetATkUp, applied to the hp table, with indexBonusEvole used past the end.
    /// </summary>
    private int GetHPUp(int _currentLvl, int _idship)
    {
        int _maxLvl = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].hp.Length;
        int hpUp = 0;
        if (_currentLvl < _maxLvl)
        {
            hpUp = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].hp[_currentLvl]
            - Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].hp[_currentLvl - 1];
        }
        else
        {
            hpUp = Singleton<GameManager>.Instance.dataLevelPlayer.indexBonusEvole;
        }
        return hpUp;
    }

    /// <summary>
    /// Same next-level difference on the aoe table, but it returns 0 past the end, so
    /// SetAttributeUpForShip hides the AOE gain there.
    /// </summary>
    public int GetAOEUp(int _currentLvl, int _idship) {
        int _maxLvl = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe.Length;
        int hpUp = 0;
        if (_currentLvl < _maxLvl) {
            hpUp = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[_currentLvl]
            - Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[_currentLvl - 1];
        } else {
            hpUp = 0;
        }
        return hpUp;
    }

    public override void OnClickBtnUpgrade()
    {
        base.OnClickBtnUpgrade();

        // If coins and gear are both short, the gear panel is shown first. After that the coin
        // shortage is checked, then the gear shortage, so exactly one panel opens for any
        // shortage.
        if (Singleton<GameManager>.Instance.profileUser.GetMaterialGear() < Helper.GetMaterialUpgrade(currentLevel)
            && Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPriceUpgrade(currentLevel,
                                                indexShipSelect))
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Gear);
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPriceUpgrade(currentLevel,
                                                indexShipSelect))
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetMaterialGear() < Helper.GetMaterialUpgrade(currentLevel))
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Gear);
            return;
        }
        UpgradeSuccessed(indexShipSelect, currentLevel, true);
        // After an upgrade the tutorial moves its pointer to the back button, drawn rotated 90
        // degrees and mirrored on x, and the upgrade tutorial is marked done.
        Singleton<GameManager>.Instance.tutorialController.CheckShowTutUpgradeAircraft(Singleton<UIMainMenuController>.Instance.mainCam, posBtnBack(), objBtnBack(), new Vector3(0, 0, 90), new Vector3(-1, 1, 1));
        Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutUpgradeAircraft);
    }

    public override void OnClickBtnUpgradeDiamond()
    {
        base.OnClickBtnUpgradeDiamond();
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < Helper.GetDiamondUpgrade(currentLevel, indexShipSelect))
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
            return;
        }
        UpgradeSuccessed(indexShipSelect, currentLevel, false);
    }

    /// <summary>
    /// The coin path raises the level by one and takes the coin and gear prices of the pre-upgrade
    /// level. currentLevel still holds that level, because SetInfoShip only reloads it further
    /// down, so the deductions must stay before that call. The diamond path adds five levels,
    /// capped at the ship's maximum.
    /// </summary>
    public override void UpgradeSuccessed(int idShip, int currentLvl, bool isUpgradeCoin = true)
    {
        if (isUpgradeCoin)
        {
            Singleton<PlayerDataManager>.Instance.SetCurrentLevelUpgradeShip(idShip, currentLevel + 1);
            Singleton<GameManager>.Instance.profileUser.AddCoin(-Helper.GetPriceUpgrade(currentLvl, indexShipSelect), Analytics.UP_AIRCRAFT);
            Singleton<GameManager>.Instance.profileUser.AddMaterialGear(-Helper.GetMaterialUpgrade(currentLevel));
        }
        else
        {
            // Example: level 28 with a maximum of 30 gives 33, which is clamped to 30.
            int newLevel = currentLvl + 5;
            newLevel = newLevel > Helper.GetMaxLevelShip(idShip) ? Helper.GetMaxLevelShip(idShip) : newLevel;
            Singleton<PlayerDataManager>.Instance.SetCurrentLevelUpgradeShip(idShip, newLevel);
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-Helper.GetDiamondUpgrade(currentLvl, indexShipSelect), Analytics.UP_AIRCRAFT);
        }
        Singleton<UIMainMenuController>.Instance.listShipsMainMenu[idShip].SetShipUpgrade();
        Singleton<GameManager>.Instance.profileUser.UpdateDailyQuest(TypeDailyQuest.Upgrade, 1);
        // Runs before SetInfoShip reloads currentLevel, so it logs the pre-upgrade level plus one.
        Analytics.LogUpAircraft(idShip, currentLevel + 1);
        SetInfoShip(idShip);
        SpawnFXUpgrade();
        base.UpgradeSuccessed(idShip, currentLvl, isUpgradeCoin);
    }

    public void SetInfoShip(int index)
    {
        // Does nothing while the panel is hidden, so currentLevel and the labels only change while
        // the panel is visible.
        if (isShow == false)
        {
            return;
        }
        int maxLevel = Helper.GetMaxLevelShip(index);
        // Ships never upgraded have level 0 saved; they are shown and priced as level 1, so
        // currentLevel is never below 1.
        currentLevel = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(index) > 0 ? Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(index) : 1;

        txtNameAircraft.text = Localization.Get(Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].name);
        int rare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(index);
        rareShip.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSpecialEvoleShip[rare];
        txtCurrentLevel.text = string.Format("{0}/{1}", currentLevel, maxLevel);
        txtCoinUpgrade.text = string.Format("{0}", Helper.GetPriceUpgrade(currentLevel, index));
        txtCoinUpgradeLock.text = string.Format("{0}", Helper.GetPriceUpgrade(currentLevel, index));
        // Ships unlocked through the Easy mode use the "lb_unlock_air" text; every other mode uses
        // "lb_unlock_air_1". Both insert the ship's unlock level.
        if (Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].modeUnlock == TypeMode.Easy)
        {
            txtCoinUnlock.text = string.Format(Localization.Get("lb_unlock_air"), Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].levelUnlock);
        }
        else
        {
            txtCoinUnlock.text = string.Format(Localization.Get("lb_unlock_air_1"), Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].levelUnlock);
        }
        txtDiamondUpgrade.text = string.Format("{0}", Helper.GetDiamondUpgrade(currentLevel, index));
        txtDiamondUpgradeLock.text = txtDiamondUpgrade.text;

        // Set Material
        SetMaterial(index, Singleton<GameManager>.Instance.profileUser.GetMaterialGear(), Helper.GetMaterialUpgrade(currentLevel));

        bool isMax = currentLevel == maxLevel;
        // Runs before the branch below because it also refreshes the passive-skill row for this
        // ship.
        SetAttributeForShip(index);
        if (isMax)
        {
            txtAtkUp.text = string.Empty;
            txtHPUp.text = string.Empty;
            txtAoeUp.text = string.Empty;
            objUpAOE.SetActive(false);
            objUpATK.SetActive(false);
            objUpHP.SetActive(false);

            // Set text btn evole
            int numOfEvole = maxLevel + Singleton<GameManager>.Instance.dataLevelPlayer.levelsEvoleBonus;
            txtBtnEvolve.text = string.Format(Localization.Get("btn_max_lvl_up"), numOfEvole);
            txtBtnEvolveDiamond.text = txtBtnEvolve.text;
        }
        else
        {
            SetAttributeUpForShip(index);
        }

        LockUpgrade(!listShips[index].IsUnlocked());
        SetBtnUnequip(!listShips[index].IsUnlocked(), index, Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());

        // Only ship 4 uses the shop button here. Its label shows the required player level until
        // Helper.CheckConditionLvlReached passes, and then reads as a shop. The button is visible
        // only while the ship is locked, and it takes the unlock button's place.
        switch (index)
        {
            case 4:
                if (!Helper.CheckConditionLvlReached())
                {
                    string mess = Localization.Get("lb_unlock_lvl");
                    txtPvpShop.text = string.Format(mess + " {0}", Singleton<GameManager>.Instance.dataPlayer.lvlUnlockShipPvP);
                }
                else
                {
                    txtPvpShop.text = Localization.Get("btn_shop");
                }
                btnPvpShop.gameObject.SetActive(!listShips[index].IsUnlocked());
                if (btnUnlock.gameObject.activeSelf)
                {
                    btnUnlock.gameObject.SetActive(false);
                }
                break;
            default:
                btnPvpShop.gameObject.SetActive(false);
                break;
        }
        // Makes the upgrade button animate only when IsEnoughConditionUpgrade finds the ship
        // unlocked, below max, and with both costs covered.
        if (IsEnoughConditionUpgrade(index))
        {
            SetAniBtnUpgrade(true);
        }
        else
        {
            SetAniBtnUpgrade(false);
        }

        SetInfoExpandLevel(index);
        SetUpgradeMax(isMax, index);
        ActiveBtnSkin(index);
        ActiveEvoleNow(index);
    }

    /// <summary>
    /// The evolve-now button is hidden for every index.
    /// </summary>
    private void ActiveEvoleNow(int index) {
        btnEvolveNow.gameObject.SetActive(false);
    }

    void EvoleNow() {
        Singleton<UIMainMenuController>.Instance.ShowPackEvol((TypeAircraft)indexShipSelect);
    }

    void CallBackReviewIOSDOne(int versionIOS) {
    }

    /// <summary>
    /// A never-upgraded ship (saved level 0) shows the trial button instead of the skin button. An
    /// upgraded ship hides the trial button and shows the skin button only when skins are allowed
    /// and the saved skin is 0.
    /// </summary>
    private void ActiveBtnSkin(int index)
    {
        if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(index) == 0)
        {
            btnTryShip.gameObject.SetActive(true);
            btnSkin.gameObject.SetActive(false);
        }
        else
        {
            btnTryShip.gameObject.SetActive(false);
            if (Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].isSkin)
            {
                if (Singleton<PlayerDataManager>.Instance.GetSkinShip(index) == 0)
                {
                    btnSkin.gameObject.SetActive(true);
                }
                else
                {
                    btnSkin.gameObject.SetActive(false);
                }
            }
            else
            {
                btnSkin.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each stat gain is shown only when positive; a zero or negative difference hides its arrow
    /// and clears its text. SetInfoShip calls this only below max level, so the evolve bonus that
    /// GetATkUp and GetHPUp return past the end is never shown here.
    /// </summary>
    private void SetAttributeUpForShip(int idShip)
    {
        int atkUp = GetATkUp(currentLevel, idShip);
        int hpUp = GetHPUp(currentLevel, idShip);
        int aoeUp = GetAOEUp(currentLevel, idShip);
        if (atkUp > 0)
        {
            objUpATK.SetActive(true);
            txtAtkUp.text = string.Format("{0}", atkUp);
        }
        else
        {
            objUpATK.SetActive(false);
            txtAtkUp.text = string.Empty;
        }
        if (hpUp > 0)
        {
            objUpHP.SetActive(true);
            txtHPUp.text = string.Format("{0}", hpUp);
        }
        else
        {
            objUpHP.SetActive(false);
            txtHPUp.text = string.Empty;
        }
        if (aoeUp > 0) {
            objUpAOE.SetActive(true);
            txtAoeUp.text = string.Format("{0}", aoeUp);
        } else {
            objUpAOE.SetActive(false);
            txtAoeUp.text = string.Empty;
        }
    }

    /// <summary>
    /// Fills the fragment bar as held / needed, clamped to 1. Example: 15 of 20 gives 0.75 and
    /// shows the add button; 25 of 20 gives 1.25, clamped to 1, which shows the up button instead.
    /// Buying fragments is turned off once the ship's rarity reaches 3.
    /// </summary>
    public void SetInfoExpandLevel(int id) {
        btnBuyFragment.gameObject.SetActive(listShips[id].IsUnlocked());
        int currEvolve = Singleton<GameManager>.Instance.profileUser.GetFragment((TypeAircraft)id);
        int maxEvolve = Helper.GetFragmentEvolve(id);
        txtFragment.text = string.Format("{0}/{1}", currEvolve, maxEvolve);
        float amount = (float)currEvolve / (float)maxEvolve;
        amount = amount < 1 ? amount : 1;
        imgBgLvlExpand.fillAmount = amount;
        bool isMax = amount == 1 ? true : false;
        objBtnAdd.SetActive(!isMax);
        objBtnUp.SetActive(isMax);
        bool isActieAdd = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(id) >= 3 ? false : true;
        objAddDisable.SetActive(!isActieAdd);
        objAddEnable.SetActive(isActieAdd);
        btnBuyFragment.interactable = isActieAdd;
    }

    /// <summary>
    /// Bonus from passive slot 1 of this ship: 0 at level 0, otherwise indexStart + (level - 1) *
    /// indexBonus. Example: start 50, bonus 10, level 3 gives 50 + 2 * 10 = 70.
    /// </summary>
    float ATKSkillPassive(int idShip) {
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(idShip, 1);
        listInfoSkillPassive = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)(byte)idShip];
        float indexStart = listInfoSkillPassive[TypeSkillPassive.ATKSkillSkyPhoenix].indexStart;
        float indexBonus = listInfoSkillPassive[TypeSkillPassive.ATKSkillSkyPhoenix].indexBonus;
        float atk = level == 0 ? 0 : indexStart + (level - 1) * indexBonus;

        return atk;
    }
    /// <summary>
    /// Same formula as ATKSkillPassive, read from passive slot 2 and the HP entry of the ship's
    /// table.
    /// </summary>
    float HPSkillPassive(int idShip) {
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(idShip, 2);
        listInfoSkillPassive = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)(byte)idShip];
        float indexStart = listInfoSkillPassive[TypeSkillPassive.HPSkillSkyPhoenix].indexStart;
        float indexBonus = listInfoSkillPassive[TypeSkillPassive.HPSkillSkyPhoenix].indexBonus;
        float hpBonus = level == 0 ? 0 : indexStart + (level - 1) * indexBonus;
        return hpBonus;
    }
    /// <summary>
    /// Shown attack and HP are the level base plus the equipped satellite's bonus plus the device
    /// bonus, plus passive bonuses that depend on the ship. AOE gets no bonuses.
    /// </summary>
    public void SetAttributeForShip(int idShip)
    {
        // Passing the same id twice makes SetSkillPassiveForShip only refresh this ship's skill
        // row, without hiding another ship's.
        SetSkillPassiveForShip(idShip, idShip);
        int idShipSatellite = Singleton<GameManager>.Instance.profileUser.GetCurrentSatelliteSelect();
        int atkBonusSatellite = 0;
        int hpBonusSatellite = 0;
        // A negative satellite selection means no satellite and adds nothing. Otherwise the
        // satellite's level is treated as at least 1, and its bonus arrays are read at level - 1.
        if (idShipSatellite >= 0) {
            int currLevelSatellite = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(idShipSatellite) > 0 ? Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(idShipSatellite) : 1;
            atkBonusSatellite = Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSatellite].atksUpForShip[currLevelSatellite- 1];
            hpBonusSatellite = Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSatellite].hpsUpForShip[currLevelSatellite - 1];
        }
        // Check on devices
        float _atk = Helper.GetATk(currentLevel, idShip) + atkBonusSatellite 
            + Singleton<GameManager>.Instance.profileUser.profileDevice.GetAtkBonusDevices();
        float _hp = Helper.GetHP(currentLevel, idShip) + hpBonusSatellite 
            + Singleton<GameManager>.Instance.profileUser.profileDevice.GetHpBonusDevices();
        // Ships 1 add only the attack passive; 2 and 5 only the HP passive; 4, 6, 7 and 8 add
        // both; any other id, such as 0 or 3, adds none.
        switch (idShip)
        {
            case 1:
                _atk += ATKSkillPassive(idShip);
                break;
            case 2:
                _hp += HPSkillPassive(idShip);
                break;
            case 4:
                _atk += ATKSkillPassive(idShip);
                _hp += HPSkillPassive(idShip);
                break;
            case 5:
                _hp += HPSkillPassive(idShip);
                break;
            case 6:
                _atk += ATKSkillPassive(idShip);
                _hp += HPSkillPassive(idShip);
                break;
            case 7:
                _atk += ATKSkillPassive(idShip);
                _hp += HPSkillPassive(idShip);
                break;
            case 8:
                _atk += ATKSkillPassive(idShip);
                _hp += HPSkillPassive(idShip);
                break;
        }
        txtAtk.text = string.Format("{0}", _atk);
        txtHP.text = string.Format("{0}", _hp);
        txtAoe.text = string.Format("{0}", Helper.GetAOE(currentLevel, idShip));
    }

    /// <summary>
    /// After an unlock the trial button is hidden and the skin button follows the same rule as in
    /// ActiveBtnSkin. The fragment row is redrawn because SetInfoExpandLevel shows the buy button
    /// only for unlocked ships.
    /// </summary>
    public override void SetUnlockShipSuccessed()
    {
        base.SetUnlockShipSuccessed();
        btnTryShip.gameObject.SetActive(false);
        if (Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[indexShipSelect].isSkin)
        {
            if (Singleton<PlayerDataManager>.Instance.GetSkinShip(indexShipSelect) == 0)
            {
                btnSkin.gameObject.SetActive(true);
            }
            else
            {
                btnSkin.gameObject.SetActive(false);
            }
        }
        else
        {
            btnSkin.gameObject.SetActive(false);
        }
        SetInfoExpandLevel(indexShipSelect);
        Analytics.LogUnlockAircraft(indexShipSelect);
    }

    /// <summary>
    /// Builds dictSkillPassive only while it is null, so only the first Show copies the lists. That
    /// first build also shows the equipped ship's skills.
    /// </summary>
    private void SetSkillPassiveForShip()
    {
        if (dictSkillPassive == null)
        {
            dictSkillPassive = new Dictionary<int, List<ElementSkillPassive>>();
            for(int i = 0; i < listSkillPassiveShip.Count; i++)
            {
                dictSkillPassive.Add(i, listSkillPassiveShip[i]);
            }

            SetSkillPassiveForShip(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());
        }
    }

    /// <summary>
    /// Hides the notice badge, and when the two ids differ, switches off every skill element of
    /// idShipCur. It then fills and shows each element of idShipSelect. The badge comes back if any
    /// of those elements reports IsNoti.
    /// </summary>
    private void SetSkillPassiveForShip(int idShipCur, int idShipSelect)
    {
        objNotiSkillPassive.SetActive(false);
        if (idShipCur != idShipSelect)
        {
            for (int i = 0; i < dictSkillPassive[idShipCur].Count; i++)
            {
                dictSkillPassive[idShipCur][i].ActiveSkill(false);
            }
        }

        if (dictSkillPassive != null)
        {
            for (int i = 0; i < dictSkillPassive[idShipSelect].Count; i++)
            {
                dictSkillPassive[idShipSelect][i].SetInfo(idShipSelect);
                dictSkillPassive[idShipSelect][i].ActiveSkill(true);
                if (dictSkillPassive[idShipSelect][i].IsNoti())
                {
                    objNotiSkillPassive.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// id is the position of the clicked button in btnPassiveSkill, as captured in Start, and it is
    /// passed on with the selected ship.
    /// </summary>
    private void OnClickPassiveSkill(int id)
    {
        Singleton<UIMainMenuController>.Instance.ShowUpgradePassiveSkillPanel(true);
        Singleton<UIMainMenuController>.Instance.upgradePassiveSkillPanel.SetInfo(indexShipSelect, id);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnPvpShop()
    {
        DebugCustom.LogEditor("Go Pvp shop");
        // Sends ship 4 to the map panel until Helper.CheckConditionLvlReached passes, then to the
        // PvP shop. Ship 5 goes to the diamond shop and ships 6 to 8 to the pack shop; other ships
        // do nothing.
        switch (indexShipSelect)
        {
            case 5:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopDiamond();
                break;
            case 4:
                if (!Helper.CheckConditionLvlReached())
                {
                    Singleton<UIMainMenuController>.Instance.OpenPanelChooseMap();
                }
                else
                {
                    Singleton<UIMainMenuController>.Instance.OpenPanelShopPvP();
                }
                break;
            case 6:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopPack();
                break;
            case 7:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopPack();
                break;
            case 8:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopPack();
                break;
        }
    }

    /// <summary>
    /// Starts a trial run by setting the TryShip mode, level 1 and mode 0, then loading scene 2.
    /// The ship used is the one OnClickSelect saved with SavePlayerTrial, and Show reads it back
    /// through GetPlayerTrial after the return.
    /// </summary>
    private void OnClickBtnTryShip()
    {
        Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.TryShip);
        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(1);
        Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(0);
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.None;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false);
    }

    private void OnClickBtnSkin()
    {
        Singleton<UIMainMenuController>.Instance.OpenUISkinShip((TypeAircraft)indexShipSelect);
    }

    /// <summary>
    /// The 0.6 second wait lets the panel settle before the tutorial pointer is placed at the
    /// upgrade button's position.
    /// </summary>
    IEnumerator WaitShowTut() {
        yield return new WaitForSeconds(0.6f);
        Singleton<GameManager>.Instance.tutorialController.CheckShowTutUpgradeAircraft(Singleton<UIMainMenuController>.Instance.mainCam, posBtnUpgrade(), objBtnUpgrade(), Vector3.zero, Vector3.one);
    }

    public Vector3 posBtnUpgrade() {
        return btnUpgrade.transform.position;
    }

    public GameObject objBtnUpgrade() {
        return btnUpgrade.gameObject;
    }

    public Vector3 posBtnBack() {
        return btnBack.transform.position;
    }

    public GameObject objBtnBack() {
        return btnBack.gameObject;
    }

    /// <summary>
    /// Reads currentLevel, so it is only accurate after SetInfoShip has loaded the level of this
    /// same index. A locked or maxed ship always returns false. Otherwise it returns true only when
    /// the coins and the gear both cover the current level's price.
    /// </summary>
    public override bool IsEnoughConditionUpgrade(int index)
    {
        bool isMax = currentLevel == Helper.GetMaxLevelShip(index) ? true : false;
        if (!listShips[index].IsUnlocked() || isMax) return false;
        if (Singleton<GameManager>.Instance.profileUser.GetMaterialGear() < Helper.GetMaterialUpgrade(currentLevel)
            && Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPriceUpgrade(currentLevel,
                                                index)) return false;
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPriceUpgrade(currentLevel,
                                                index))
            return false;
        if (Singleton<GameManager>.Instance.profileUser.GetMaterialGear() < Helper.GetMaterialUpgrade(currentLevel))
            return false;
        return true;
    }

    private void OnClickBtnExpandLevel()
    {
        Singleton<UIMainMenuController>.Instance.ShowPopupInfoEvoleShip(true, indexShipSelect);
    }

    /// <summary>
    /// At max level, ships where Helper.IsEvolveMax is true show both evolve buttons and hide the
    /// max labels; other ships show the max labels and hide the evolve buttons. Below max all four
    /// are hidden and only the normal upgrade buttons are shown.
    /// </summary>
    public override void SetUpgradeMax(bool isMax, int idShip)
    {
        bool possibleUpgradeMax = Helper.IsEvolveMax(idShip);
        if (possibleUpgradeMax)
        {
            if (isMax)
            {
                objUpgradeMax.SetActive(false);
                objUpgradeMaxDiamond.SetActive(false);
                btnEvolve.gameObject.SetActive(true);
                btnEvolveDiamond.gameObject.SetActive(true);
            }
        }
        else
        {
            if (isMax)
            {
                objUpgradeMax.SetActive(true);
                objUpgradeMaxDiamond.SetActive(true);
                btnEvolve.gameObject.SetActive(false);
                btnEvolveDiamond.gameObject.SetActive(false);
            }
        }
        if (!isMax)
        {
            objUpgradeMax.SetActive(false);
            objUpgradeMaxDiamond.SetActive(false);
            btnEvolve.gameObject.SetActive(false);
            btnEvolveDiamond.gameObject.SetActive(false);
        }
        btnUpgrade.gameObject.SetActive(!isMax);
        btnUpgradeDiamonds.gameObject.SetActive(!isMax);

        // Set Material
        if (isMax)
        {
            txtCurrentMaterial.text = Localization.Get("lb_max");
            imgMaterial.fillAmount = 0;
        }
    }
    /// <summary>
    /// Toggles the skill-info panel with the animator's "down" and "up" triggers. Opening it turns
    /// every ship highlight off. Closing calls the ActiveLightShip overload that takes the ship's
    /// list index.
    /// </summary>
    void OnClickBtnInfo() {
        if (!isOpenInfoSkill) {
            isOpenInfoSkill = true;
            aniInfoSkill.SetTrigger("down");
            for (int i = 0; i < listShips.Count; i++)
            {
                listShips[i].ActiveLightShip(false);
            }
        } else {
            isOpenInfoSkill = false;
            aniInfoSkill.SetTrigger("up");
            for (int i = 0; i < listShips.Count; i++)
            {
                listShips[i].ActiveLightShip(i);
            }
        }
    }

    #endregion
}
