/*
 * Shows a popup that compares a ship's current rarity tier with the next one and lets the player
 * spend fragments and diamonds to advance it. SetInfo reads the ship's level, rarity, fragment
 * count and the next tier's material entry from the game singletons. It fills every label and
 * sprite, and caches idShip, lvlExpand, priceEvole and fragExpand in fields. The button handlers
 * wired in Start act on those cached values, so SetInfo must have run first. Closing and evolving
 * both end with ShowPopupInfoEvoleShip(false, 0).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SkyForce;
using DG.Tweening;

public class PopupInfoEvoleShip : UIPopup
{
    [SerializeField] private Text txtNameAir;
    [SerializeField] private Image []imgIconShip;
    [SerializeField] private Image imgRareCurrent;
    [SerializeField] private Image imgRareEvolve;
    [SerializeField] private Text []listTxtLvlShip;
    [SerializeField] private Text txtFragShip;
    [SerializeField] private Button btnShop;
    [SerializeField] private Text txtBtnShop;
    [SerializeField] private Button btnEvole;
    [SerializeField] private GameObject btnEvoleDisable;
    [SerializeField] private Button btnEvoleNow;
    [SerializeField] private Button btnClose;
    [SerializeField] private Text txtPrice;
    [SerializeField] private GameObject objBtnDisable;
    [SerializeField] private Text txtPriceDisable;
    [SerializeField] private Image imgBgLvlExpand;
    [SerializeField] private Image rareCurrent;
    [SerializeField] private Image rareEvole;
    /// <summary>
    /// Cached by SetInfo for OnClickBtnEvole: the diamond cost, the rarity tier read when the popup
    /// was filled, and the ship id.
    /// </summary>
    int priceEvole = 0;
    int lvlExpand = 0;
    int idShip = 0;
    /// <summary>
    /// Fragments owned and fragments needed for the next tier; OnClickBtnEvole subtracts fragExpand
    /// from the profile.
    /// </summary>
    int numbreFragOwned;
    int fragExpand;
    [SerializeField] private Text txtAtkCurrent;
    [SerializeField] private Text txtHPCurrent;
    [SerializeField] private Text txtAOECurrent;
    [SerializeField] private Text txtAtkEvolve;
    [SerializeField] private Text txtHPEvolve;
    [SerializeField] private Text txtAOEEvolve;
    [SerializeField] private Text txtAtkUP;
    [SerializeField] private Text txtHPUP;
    [SerializeField] private List<GameObject> listObjLight;
    [SerializeField] private List<GameObject> listObjLightShip1;
	// Use this for initialization
	void Start () 
    {
        btnClose.onClick.AddListener (OnClickBtnClose);
        btnEvole.onClick.AddListener (OnClickBtnEvole);
        btnShop.onClick.AddListener(OnClickBtnShop);
        btnEvoleNow.onClick.AddListener (OnClickEvolNow);
    }

    /// <summary>
    /// Turns off every object in both light lists, whatever ship is shown.
    /// </summary>
    public void DisableLight()
    {
        for (int k = 0; k < listObjLight.Count; k++) {
            listObjLight [k].SetActive (false);
        }

        for (int k = 0; k < listObjLightShip1.Count; k++) {
            listObjLightShip1 [k].SetActive (false);
        }
    }

    /// <summary>
    /// Fills the popup for one ship. While isShow is false it returns at once, and the cached
    /// fields keep the previous ship's values.
    /// </summary>
    public void SetInfo(int _idShip)
    {
        if (!isShow) {
            return;
        }
        idShip = _idShip;
        string dataKey = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShip].name;
        txtNameAir.text = Localization.Get(dataKey);
        for (int i = 0; i < imgIconShip.Length; i++)
        {
            // Every icon slot gets the same ship sprite, and SetNativeSize resizes each image to
            // that sprite's pixel size.
            imgIconShip[i].sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip(idShip);
            imgIconShip [i].SetNativeSize ();
        }

        txtAtkCurrent.text = Helper.GetATk (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade (_idShip), _idShip).ToString();
        txtHPCurrent.text = Helper.GetHP (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade (_idShip), _idShip).ToString();
        txtAOECurrent.text = Helper.GetAOE (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade (_idShip), _idShip).ToString();

        // The evolve column repeats the current values with a trailing plus. The bonus itself goes
        // in txtAtkUP and txtHPUP, and AOE gets no bonus text.
        txtAtkEvolve.text = txtAtkCurrent.text + " +";
        txtHPEvolve.text = txtHPCurrent.text + " +";
        txtAOEEvolve.text = txtAOECurrent.text;

        // The next tier's entry sits at index rarity + 1 in listMaterialEvolveRare, and its
        // indexBonus is shown as both the attack and the HP increase; for rarity 0, entry 1 is
        // read.
        int indexRare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip (_idShip);
        txtAtkUP.text = Singleton<GameManager>.Instance.dataLevelPlayer.listMaterialEvolveRare [indexRare + 1].indexBonus.ToString();
        txtHPUP.text = txtAtkUP.text;


        numbreFragOwned = Singleton<GameManager>.Instance.profileUser.GetFragment((TypeAircraft)(byte)idShip);
        fragExpand = Helper.GetFragmentEvolve(idShip);
        txtFragShip.text = string.Format("{0}/{1}", numbreFragOwned, fragExpand) ;
        // The fill ratio is clamped at 1: 30 owned of 20 needed gives 1.5, drawn as a full bar
        // while the label still reads 30/20.
        float value = (float)numbreFragOwned / (float)fragExpand;
        value = value < 1 ? value : 1;
        imgBgLvlExpand.fillAmount = value;

        lvlExpand = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip (idShip);
        int maxLevel = Helper.GetMaxLevelShip(idShip);
        // The cap after evolving is the ship's max level plus the shared levelsEvoleBonus; max 30
        // with a bonus of 10 at level 12 shows Lvl 12/30 and Lvl 12/40.
        int maxLevelAfterExand = maxLevel + Singleton<GameManager>.Instance.dataLevelPlayer.levelsEvoleBonus;
        int lvlShip = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(idShip);
        listTxtLvlShip[0].text = string.Format("Lvl {0}/{1}", lvlShip, maxLevel);
        listTxtLvlShip[1].text = string.Format("Lvl {0}/{1}", lvlShip, maxLevelAfterExand);

        // The price is also copied to the disabled button's label, so both button states show the
        // same cost.
        priceEvole = GetDiamondEvolve (idShip);
        txtPrice.text = priceEvole.ToString();
        txtPriceDisable.text = txtPrice.text;
        // Only the fragment count decides which evolve button is active; diamonds are checked
        // later, at click time.
        if (numbreFragOwned < fragExpand) {
            btnEvole.gameObject.SetActive (false);
            btnEvoleDisable.SetActive (true);
        }
        else
        {
            btnEvole.gameObject.SetActive (true);
            btnEvoleDisable.SetActive (false);
        }
        // The shop label uses the same ship grouping as OnClickBtnShop: the listed ships get the
        // diamond shop label and PH90 the PvP shop label. Any other type keeps whatever label it
        // had before.
        TypeAircraft type = (TypeAircraft)(byte)idShip;
        switch (type)
        {
            case TypeAircraft.LinnetAircraft:
                case TypeAircraft.LarkAircraft:
                case TypeAircraft.SwallowAircraft:
                case TypeAircraft.EagleAircraft:
                case TypeAircraft.HawkT2:
                case TypeAircraft.DarkBatAircraft:
                case TypeAircraft.Tr15:
                case TypeAircraft.H370:
                txtBtnShop.text = Localization.Get("btn_dshop");
                break;
                case TypeAircraft.PH90:
                txtBtnShop.text = Localization.Get("btn_pvp_shop");
                break;
            default:
                break;
        }
        SetLight (idShip);
        SetRareShip (idShip);
        // The evolve-now button hides once the ship's rarity reaches the numEvoleNow threshold in
        // its player data.
        int curRare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(idShip);
        if (curRare >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShip].numEvoleNow)
        {
            btnEvoleNow.gameObject.SetActive (false);
        }
        else
        {
            btnEvoleNow.gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Sets the current and next tier badges from two sprite tables, each indexed by rarity and
    /// rarity + 1.
    /// </summary>
    void SetRareShip(int id)
    {
        int curRare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(id);
        imgRareCurrent.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[curRare];
        imgRareEvolve.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[curRare + 1];
        rareCurrent.sprite   = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSpecialEvoleShip[curRare];
        rareEvole.sprite     = Singleton<UIMainMenuController>.Instance.dataLobby.listIconSpecialEvoleShip[curRare + 1];
    }

    /// <summary>
    /// The cost comes from the next tier's entry (rarity + 1), the same index SetInfo uses for the
    /// bonus.
    /// </summary>
    int GetDiamondEvolve(int idShip)
    {
        int diamond = 0;
        int rareCurrent = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(idShip);
        diamond = Singleton<GameManager>.Instance.dataLevelPlayer.listMaterialEvolveRare[rareCurrent + 1].diamondEvolve;
        return diamond;
    }

    /// <summary>
    /// Clears both lists for each index of listObjLight. It then lights the current tier in
    /// listObjLightShip1 and the next tier in listObjLight, only for tiers 2 and up. Rarity 1
    /// lights only listObjLight[2]; rarity 2 lights listObjLightShip1[2] and listObjLight[3].
    /// </summary>
    void SetLight(int idShip)
    {
        for (int i = 0; i < listObjLight.Count; i++) {
            listObjLight [i].SetActive (false);
            listObjLightShip1 [i].SetActive (false);
        }
        int rareCurrent = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip (idShip);
        if (rareCurrent >= 2) {
            listObjLightShip1 [rareCurrent].SetActive (true);
        }
        if (rareCurrent + 1 >= 2)
        {
            listObjLight [rareCurrent + 1].SetActive (true);
        }
    }

	void OnClickBtnClose()
	{
        Singleton<UIMainMenuController>.Instance.ShowPopupInfoEvoleShip(false, 0);
	}

    /// <summary>
    /// Checks only the diamond balance; the fragment requirement is enforced by which button
    /// SetInfo activated.
    /// </summary>
    void OnClickBtnEvole()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < priceEvole)
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
            return;
        }

        // Sets rarity to the tier cached by SetInfo plus one rather than re-reading the profile.
        // The ship select panel is refreshed before the popup closes.
        Singleton<GameManager>.Instance.profileUser.AddFragment((TypeAircraft)(byte)idShip, -fragExpand);
        Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceEvole, Analytics.EVOLE_SHIP, false);
        Singleton<GameManager>.Instance.profileUser.SetCurrentRareShip(idShip, lvlExpand + 1);
        Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.SetInfoAllShip();
        Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.SetInfoShip(idShip);
		Singleton<UIMainMenuController>.Instance.ShowPopupInfoEvoleShip(false, 0);
    }

    void OnClickBtnShop()
    {
        TypeAircraft type = (TypeAircraft)(byte)idShip;
        switch (type)
        {
            case TypeAircraft.LinnetAircraft:
            case TypeAircraft.LarkAircraft:
            case TypeAircraft.SwallowAircraft:
            case TypeAircraft.EagleAircraft:
            case TypeAircraft.HawkT2:
            case TypeAircraft.DarkBatAircraft:
            case TypeAircraft.Tr15:
            case TypeAircraft.H370:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopDiamond();
                break;
            case TypeAircraft.PH90:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopPvP();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the ship id from the last SetInfo call made while shown, or 0 if none has run.
    /// </summary>
    public int GetIdShipSelected()
    {
        return idShip;
    }

    /// <summary>
    /// Opens the evolve pack offer for this ship, with the cached id cast to TypeAircraft.
    /// </summary>
    void OnClickEvolNow()
    {
        Singleton<UIMainMenuController>.Instance.ShowPackEvol(((TypeAircraft)(byte)idShip));
    }
}
