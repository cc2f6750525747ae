/*
 * A popup that sells energy for diamonds a limited number of times and grants the same energy for
 * a rewarded ad. Each time it is shown, Init rereads the purchase and video counts from
 * PlayerDataManager and rebuilds the labels and disabled overlays. A purchase or a finished ad
 * adds energy through the player profile and writes the new count back. It then starts a coroutine
 * that flies energy icons from tranIntanceItemMove to the top bar's energy icon.
 */
using System.Collections;
using AlroRex.Sdk.Services.Manager;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ShopEnergyController : UIPopup
{
    public GameObject btnBuyDisable;
    public Button btnBuy, btnClose;
    public Text txtNumEnergyPuchase, txtEnergyBonus, txtBuyOn, txtBuyOff;

    private const int MaxPucharseEnergy = 3;
    private IntProfile price;
    private IntProfile energyBonus;
    /// <summary>
    /// Purchases still allowed: the maximum from Helper less the stored count of purchases made.
    /// </summary>
    private int num;
    public Transform tranIntanceItemMove;
    public Button btnWatchVideo;
    public GameObject btnDisableVideo;
    public Text txtNumberWatchVideo, txtNumberWatchVideoDisable;
    /// <summary>
    /// Remaining ad rewards, read from and written to PlayerDataManager under key 1.
    /// </summary>
    private int numberWatchVideo;

    protected override void Awake()
    {
        base.Awake();
        btnBuy.onClick.AddListener(BuyEnergy);
        btnClose.onClick.AddListener(Close);
        btnWatchVideo.onClick.AddListener(OnClickBtnWatchVideo);
    }

    public void Init()
    {
        price = new IntProfile(20);
        energyBonus = new IntProfile(50);
        int numEnery = Singleton<PlayerDataManager>.Instance.GetNumEnergyPuchase();
        // With a maximum of 3 and one purchase stored, num is 2 and the label reads 2/3.
        num = Helper.GetMaxPurchaseEnergy() - numEnery;
        txtNumEnergyPuchase.text = string.Format("{0}/{1}", num, Helper.GetMaxPurchaseEnergy());
        txtBuyOn.text = Localization.Get("btn_buy") + " " + price.Value;
        txtBuyOff.text = Localization.Get("btn_buy") + " " + price.Value;
        txtEnergyBonus.text = "x" + energyBonus.Value;
        if (num > 0)
        {
            btnBuyDisable.SetActive(false);
        }
        else
        {
            btnBuyDisable.SetActive(true);
        }

        SetInfoVideo();
    }

    private void SetInfoVideo()
    {
        numberWatchVideo = Singleton<PlayerDataManager>.Instance.GetNumberWatchVideo(1);
        // A count at or below zero is shown as 0 with the button covered, so a negative stored
        // count never reaches the label.
        if (numberWatchVideo <= 0)
        {
            btnDisableVideo.SetActive(true);
            txtNumberWatchVideo.text = string.Format("{0}/{1}", 0,
                Singleton<GameManager>.Instance.dataPlayer.numberVideoReward);
        }
        else
        {
            btnDisableVideo.SetActive(false);
            txtNumberWatchVideo.text = string.Format("{0}/{1}", numberWatchVideo,
                Singleton<GameManager>.Instance.dataPlayer.numberVideoReward);
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        // isShow is the base popup state after base.Show, so the counts are reread on every
        // opening.
        if (isShow)
        {
            Init();
        }
    }

    private void BuyEnergy()
    {
        // With no purchases left, the button does nothing but play the click sound.
        if (num > 0)
        {
            if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= price.Value)
            {
                Singleton<GameManager>.Instance.profileUser.AddDiamond(-price.Value, Analytics.ENERGY,false);
                Singleton<GameManager>.Instance.profileUser.AddEnergy(energyBonus.Value, true);
                num--;
                // Stores purchases made, not purchases left: after buying with 2 of 3 left, num
                // becomes 1 and 2 is saved.
                Singleton<PlayerDataManager>.Instance.SetNumEnergyPuchase(Helper.GetMaxPurchaseEnergy() - num);
                txtNumEnergyPuchase.text = string.Format("{0}/{1}", num, Helper.GetMaxPurchaseEnergy());
                if (num == 0)
                {
                    btnBuyDisable.SetActive(true);
                }

                MoveCollectEnergy();
            }
            else
            {
                // The popup closes before the not-enough panel opens.
                Close();
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
            }
        }

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void Close()
    {
        Singleton<UIMainMenuController>.Instance.ClosePanelEnergy();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
    
    IEnumerator InstanceItemMove()
    {
        Vector3 target;
        target = Vector3.zero;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            IMove moveItem;
            moveItem = new MoveLine();
            // Each icon starts at the anchor and goes to a random point within offsetX on either
            // side and offsetY above it, then on to the energy icon. With the anchor at x 0 and
            // offsetX 100, the point's x lies between -100 and 100.
            target.x = Random.Range(tranIntanceItemMove.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove,
                tranIntanceItemMove.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            target.y = tranIntanceItemMove.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(TypeMoveItem.Enegry, tranIntanceItemMove.position, target,
                Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy());
            // Icons launch 0.1 seconds apart.
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void OnClickBtnWatchVideo()
    {
        var ads =  SdkManager.Instance.AdsManager;
        // The same ad identifier is used for the loaded check and the show call. If nothing is
        // loaded, the attention dialog is shown and no ad plays.
        if (!ads.IsInterstitialLoaded(5))
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
            return;
        }

        ads.ShowInterstitial(5, null, null, null, OnRewardVideo);
    }
    
    void OnRewardVideo(int reward)
    {
        Analytics.LogClickVideo(Analytics.video_energy);
        Singleton<GameManager>.Instance.profileUser.AddEnergy(energyBonus.Value, true);
        MoveCollectEnergy();
        // Spends one ad reward and writes it back before SetInfoVideo refreshes the label and
        // overlay.
        numberWatchVideo--;
        Singleton<PlayerDataManager>.Instance.SetNumberWatchVideo(1, numberWatchVideo);
        SetInfoVideo();
    }

    void MoveCollectEnergy()
    {
        StartCoroutine(InstanceItemMove());
    }
}
