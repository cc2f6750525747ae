/*
 * Runs the ship skin offer popup. SetupIdPack records which aircraft is offered and maps it to its
 * store pack, then Show displays that ship's model and its localized price. The buy button starts
 * a purchase of that pack, test drive saves the ship as a trial and loads the play scene, and any
 * skin purchase success closes the popup. SetupIdPack has to run before Show, because Show indexes
 * gShip and the price table with the stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class SkinShipController : UIPopup
{
    public Button btnTestDrive;
    public Button btnBuy;
    public Button btnBack;
    public Text txtProgress;
    public Text txtPrice;
    public GameObject[] gShip;
    public IdPackIap idPack;

    TypeAircraft typeShip;

    void Start()
    {
        btnTestDrive.onClick.AddListener(OnclickTestDrive);
        btnBuy.onClick.AddListener(OnClickBuy);
        btnBack.onClick.AddListener(Back);

        EventManager.Instance.AddListener<EventBuySuccess>(OnBuySuccess);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventBuySuccess>(OnBuySuccess);
    }

    void OnclickTestDrive()
    {
        // Sets up a trial run: it saves the trial ship and sets the flag, sets the mode to TryShip
        // with level 1 and mode 0, and loads scene index 2 asynchronously.
        Singleton<GameManager>.Instance.profileUser.SavePlayerTrial((byte)typeShip);
        Singleton<GameManager>.Instance.isTrySkinShip = true;
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.TryShip);

        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(1);
        Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(0);
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.None;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
    }

    void OnClickBuy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.iapController.PurchaseProduct((IdPackIap)idPack, false);
    }

    void Back()
    {
        Singleton<UIMainMenuController>.Instance.CloseUISkinShip();
    }

    void SetData()
    {
        // The price dictionary indexer throws if idPack has no entry.
        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[this.idPack].localizedPrice;
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        // Every non-null model is hidden first, so after a show only the offered ship is visible,
        // and after a hide none are.
        for (int i = 0; i < gShip.Length; i++)
        {
            if (gShip[i] != null)
            {
                gShip[i].SetActive(false);
            }
        }
        if (_isShown)
        {
            // gShip is indexed by the aircraft enum value, so its order must match TypeAircraft
            // and this slot must be filled.
            gShip[((int)typeShip)].SetActive(true);
            SetData();
        }
    }

    public void SetupIdPack(TypeAircraft typeShip)
    {
        this.typeShip = typeShip;
        // Aircraft outside these four cases keep whatever idPack was set before.
        switch (typeShip)
        {
            case TypeAircraft.LinnetAircraft:
                this.idPack = IdPackIap.Skin_Ship_Linnet;
                break;
            case TypeAircraft.LarkAircraft:
                this.idPack = IdPackIap.Skin_Ship_Lark;
                break;
            case TypeAircraft.SwallowAircraft:
                this.idPack = IdPackIap.Skin_Ship_Swallow;
                break;
            case TypeAircraft.DarkBatAircraft:
                this.idPack = IdPackIap.Skin_Ship_DarkBat;
                break;
        }
    }

    void OnBuySuccess(EventBuySuccess _data)
    {
        DebugCustom.LogEditor(_data.typeIdPack);
        // Reacts to any of the four skin packs, not only this popup's idPack: it hides the skin
        // button, refreshes the shop if one exists and closes the popup.
        switch (_data.typeIdPack)
        {
            case IdPackIap.Skin_Ship_Linnet:
            case IdPackIap.Skin_Ship_Lark:
            case IdPackIap.Skin_Ship_Swallow:
            case IdPackIap.Skin_Ship_DarkBat:

                Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.btnSkin.gameObject.SetActive(false);
                if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                {
                    Singleton<UIMainMenuController>.Instance.shopCoinController.UpdateUI();
                }
                Back();

                break;
        }
    }
}
