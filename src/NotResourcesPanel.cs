/*
 * Popup shown when the player lacks a resource, with the missing type read from
 * UIMainMenuController.typeNotEnoughResource. Showing it calls SetTitle, which picks the title and
 * button label and, for Gear, Nut and Gas, loads a remaining rewarded-video count into numberVideo
 * and toggles the watch-video controls. The buy button closes the panel and routes to the matching
 * shop, the IAP panel or the PvP lobby. A finished video grants the resource, decrements and saves
 * the count, and closes the panel. A separate handler spends diamonds to buy an extra play turn
 * for the event currently shown.
 */
using UnityEngine;
using UnityEngine.UI;
using AlroRex.Sdk.Services.Manager;
using SkyForce;

public class NotResourcesPanel : UIPopup
{
    /// <summary>
    /// Indexed by (int)TypeNotEnough in SetTitle, so it needs an entry for each type value the
    /// panel can show.
    /// </summary>
    public string[] listTitleNotResource;
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;
    [SerializeField] private Text txtGo;
    [SerializeField] private Text txtTitle;
    [SerializeField] private Button btnWatchVideo;
    [SerializeField] private GameObject objDisableVideo;
    [SerializeField] private Button buttonBuyTurnByDiamod;
    [SerializeField] private Text txtNumberVideo;
    [SerializeField] private Text txtNumberVideoDisable;
    [SerializeField] private Text txtDesRewardVideo;
    [SerializeField] private Text txtDesRewardVideoDisable;
    [SerializeField] private GameObject objTxtCShop;
    [SerializeField] private Text textBuyTurnByDiamod;

    /// <summary>
    /// Localized format keys for the reward line; each format receives
    /// dataPlayer.numberRewardVideo.
    /// </summary>
    private const string keyGas = "lb_get_gas_video";
    private const string keyNut = "lb_get_nut_video";
    private const string keygear = "lb_get_gear_video";
    /// <summary>
    /// Remaining video views for the shown type, cached by SetTitle and decremented in
    /// OnRewardVideo before being saved back.
    /// </summary>
    private int numberVideo;


    
    /// <summary>
    /// Wires each button once, when the object first starts.
    /// </summary>
    void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnBuy.onClick.AddListener(OnClickBuy);
        btnWatchVideo.onClick.AddListener(OnClickBtnWatchVideo);
        buttonBuyTurnByDiamod.onClick.AddListener(OnClickBuyTurn);
    }

    void OnClickClose()
    {
        // Hides the panel with None rather than the current type, then plays the click sound.
        Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(false, TypeNotEnough.None);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        // The title is refreshed only on showing, so the panel reflects whatever type the main
        // menu controller set beforehand.
        if (_isShown)
            SetTitle(Singleton<UIMainMenuController>.Instance.typeNotEnoughResource);
    }

   
    void OnClickBuy()
    {
        // The panel is closed before routing, passing the same type still stored on the
        // controller.
        Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(false, Singleton<UIMainMenuController>.Instance.typeNotEnoughResource);
        switch (Singleton<UIMainMenuController>.Instance.typeNotEnoughResource)
        {
            case TypeNotEnough.Gear:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(TypeNotEnoughPopup.Gear, true, false);
                break;
            case TypeNotEnough.Nut:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(TypeNotEnoughPopup.Nut, true, false);
                break;
            case TypeNotEnough.Gas:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(TypeNotEnoughPopup.Gas, true, false);
                break;
            case TypeNotEnough.Coin:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(TypeNotEnoughPopup.Coin, true, false);
                break;
            case TypeNotEnough.Diamond:
                Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
                break;
            case TypeNotEnough.Energy:
                Singleton<UIMainMenuController>.Instance.OpenPanelShopEnergy();
                break;
            // For PvP coins the player is sent to the lobby, and the PvP shop is closed first when
            // it is showing.
            case TypeNotEnough.PvPCoin:
                if (Singleton<UIMainMenuController>.Instance.shopPVPController.isShow)
                {
                    Singleton<UIMainMenuController>.Instance.ClosePanelShopPvP();
                }
                Singleton<PVPControler>.Instance.ShowLobbyFromMainMenu();
                break;
            // War medals only close the war shop if it is open; no other screen is opened.
            case TypeNotEnough.War_Medail:
                if (Singleton<UIMainMenuController>.Instance.shopWarZoneController.isShow)
                {
                    Singleton<UIMainMenuController>.Instance.ClosePanelShopWar();
                }
                break;
        }
        // Types without a case only close the panel and play the sound.
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }


    /// <summary>
    /// Sets the title from listTitleNotResource, a button label (play PvP, play war, or buy), and
    /// the controls beneath it according to type.
    /// </summary>
    private void SetTitle(TypeNotEnough type)
    {
        txtTitle.text = Localization.Get(listTitleNotResource[(int)type]);
        if (type == TypeNotEnough.PvPCoin)
        {
            txtGo.text = Localization.Get("btn_playpvp");
        }
        else if (type == TypeNotEnough.War_Medail)
            txtGo.text = Localization.Get("btn_play_war");
        else
        {
            txtGo.text = Localization.Get("btn_buy");
        }

        // Gear, Nut and Gas read separate saved video counts under keys 2, 3 and 4, the same keys
        // OnRewardVideo writes.
        switch (type)
        {
            case TypeNotEnough.Gear:
                btnBuy.gameObject.SetActive(true);
                buttonBuyTurnByDiamod.gameObject.SetActive(false);
                numberVideo = Singleton<PlayerDataManager>.Instance.GetNumberWatchVideo(2);
                // SetInfoBtnVideo must run after numberVideo is loaded, since it reads that field.
                SetInfoBtnVideo();
                txtDesRewardVideo.text = string.Format(Localization.Get(keygear), Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                break;
            case TypeNotEnough.Nut:
                btnBuy.gameObject.SetActive(true);
                buttonBuyTurnByDiamod.gameObject.SetActive(false);
                numberVideo = Singleton<PlayerDataManager>.Instance.GetNumberWatchVideo(3);
                SetInfoBtnVideo();
                txtDesRewardVideo.text = string.Format(Localization.Get(keyNut), Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                break;
            case TypeNotEnough.Gas:
                btnBuy.gameObject.SetActive(true);
                buttonBuyTurnByDiamod.gameObject.SetActive(false);
                numberVideo = Singleton<PlayerDataManager>.Instance.GetNumberWatchVideo(4);
                SetInfoBtnVideo();
                txtDesRewardVideo.text = string.Format(Localization.Get(keyGas), Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                break;
            case TypeNotEnough.TurnPlayEvent:
                SetInfoNotEnoughtTurnPlayEvent();
                break;
            // Other types hide both video states, the shop text object and the diamond turn
            // button, leaving only the buy button.
            default:
                btnBuy.gameObject.SetActive(true);
                btnWatchVideo.gameObject.SetActive(false);
                objDisableVideo.SetActive(false);
                objTxtCShop.SetActive(false);
                buttonBuyTurnByDiamod.gameObject.SetActive(false);
                break;
        }
        // Copies the reward line to the disabled video variant so both states read the same.
        txtDesRewardVideoDisable.text = txtDesRewardVideo.text;
    }

    /// <summary>
    /// Shows either the active watch button with numberVideo/numberVideoReward, or the disabled
    /// object with 0 over the same maximum; for example, 2 of 5 left reads "2/5", while a count of
    /// 0 or less reads "0/5".
    /// </summary>
    void SetInfoBtnVideo()
    {
        objTxtCShop.SetActive(false);
        buttonBuyTurnByDiamod.gameObject.SetActive(false);
        if (numberVideo <= 0)
        {
            btnWatchVideo.gameObject.SetActive(false);
            objDisableVideo.SetActive(true);
            txtNumberVideoDisable.text = string.Format("{0}/{1}",0, Singleton<GameManager>.Instance.dataPlayer.numberVideoReward);
        }
        else
        {
            btnWatchVideo.gameObject.SetActive(true);
            objDisableVideo.SetActive(false);
            txtNumberVideo.text = string.Format("{0}/{1}", numberVideo, Singleton<GameManager>.Instance.dataPlayer.numberVideoReward);
        }
        
    }

    void OnClickBtnWatchVideo()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		// Without a loaded ad for index 5, a network attention dialog is shown and nothing else
		// happens; OnRewardVideo is passed as the last callback of the same ad call.
		if (!SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
		{
			DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
			return;
		}
        SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, OnRewardVideo);

    }

    /// <summary>
    /// Reads the type from the main menu controller at reward time and spends one view, saving it
    /// under the key SetTitle read. It then grants dataPlayer.numberRewardVideo of the resource,
    /// refreshes the related main menu info and logs the video analytics event. Other types grant
    /// nothing, but every path closes the panel.
    /// </summary>
    void OnRewardVideo(int reward)
    { 
        switch (Singleton<UIMainMenuController>.Instance.typeNotEnoughResource)
        {
            case TypeNotEnough.Gear:
                // Decrementing the cached field relies on SetTitle having loaded it for this same
                // type.
                numberVideo--;
                Singleton<PlayerDataManager>.Instance.SetNumberWatchVideo(2, numberVideo);
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
                }
                Analytics.LogClickVideo(Analytics.video_gear);
                break;
            case TypeNotEnough.Nut:
                numberVideo--;
                Singleton<PlayerDataManager>.Instance.SetNumberWatchVideo(3, numberVideo);
                Singleton<GameManager>.Instance.profileUser.AddNut(Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoAE();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSE();
                }
                Analytics.LogClickVideo(Analytics.video_nut);
                break;
            case TypeNotEnough.Gas:
                numberVideo--;
                Singleton<PlayerDataManager>.Instance.SetNumberWatchVideo(4, numberVideo);
                Singleton<GameManager>.Instance.profileUser.AddGas(Singleton<GameManager>.Instance.dataPlayer.numberRewardVideo);
                if (Singleton<UIMainMenuController>.Instance != null)
                {
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSatellite();
                }
                Analytics.LogClickVideo(Analytics.video_gas);
                break;
            default:
                break;
        }
        Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(false, Singleton<UIMainMenuController>.Instance.typeNotEnoughResource);
    }

    void SetInfoNotEnoughtTurnPlayEvent()
    {
    }

    /// <summary>
    /// Buys one extra play turn for the event shown in CanvasEventGame, priced at numAddDiamod
    /// times numBuyTurnPlay; for example, 20 with 3 stored gives 60 diamonds.
    /// </summary>
    private void OnClickBuyTurn()
    {
        EventActiving _event = EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing];
        int priceDiamond = _event.numAddDiamod * _event.numBuyTurnPlay;
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= priceDiamond)
        {
            // On success the stored turn count drops by one and play passes rise by one, each
            // saved to ObscuredPrefs; then the event text shows passes over numMaxPlay and the
            // panel closes.
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceDiamond, Analytics.BUY_TURN_HALLOWEEN, false);
            EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numBuyTurnPlay--;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(CanvasEventGame.Instance.typeEventShowing + "_TurnBoughtTurnPlay", EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numBuyTurnPlay);
            EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(_event.typeEvent + "_PlayPass", EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass);
            CanvasEventGame.Instance.numTurnPlayText.text = EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass.ToString() + "/" + EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numMaxPlay.ToString();
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(false, TypeNotEnough.None);
        }
        else
        {
            // When diamonds are short, the panel is reopened in its Diamond state, whose buy
            // button leads to the IAP panel.
            Debug.Log("Không đủ kim cương");
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
    }
}
