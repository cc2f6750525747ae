/*
 * Runs the chest shop screen, where the player opens a rare or an epic chest, either one at a time
 * or ten at once. For a single chest, one of three sub-objects is active: a free button, a
 * watch-ad button or a paid button. That visible state decides how the next single open is paid
 * for. Init and the Check methods build this state from the persisted ad timestamps, the daily
 * video count and the free-chest counts. Every open runs the same sequence: raise the chest
 * canvas, play the move animation through OpenChest, play the open animation, then hand the random
 * gifts to UIMainMenuController. Update ticks the ad cooldown countdowns once per frame.
 */
using AlroRex.Sdk.Services.Manager;
using SkyForce;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestController : UICanvas
{

    #region Referen

    /// <summary>
    /// The chest canvases sit at sortingoderUI normally and are raised to sortingoderChest only
    /// while an open animation plays.
    /// </summary>
    public Canvas canvasChest_Rare;
    public Canvas canvasChest_Epic;

    /// <summary>
    /// Backdrop shown behind the chest during an open and hidden again in the open-animation
    /// callback.
    /// </summary>
    public GameObject bgOpenChest;
    public Animator animMoveChestRare;
    public Animator animMoveChestEpic;
    public AnimationChest animChestRare;
    public AnimationChest animChestEpic;

    #region Chest Rare
    public GameObject gAds;

    #region Chest Rare One

    public Button btRareOne;

    /// <summary>
    /// The free, ads and coin objects act as the single-open state: RareOne checks them in order
    /// free, ads, else currency, so whichever is active picks the payment path.
    /// </summary>
    public GameObject rareFree;
    public Text txtRareFree;

    public GameObject rareAds;

    public GameObject rareCoin;

    #endregion
    #region Chest Rare Ten

    public Button btRareTen;

    #endregion

    public Text txtTimeRare;

    #endregion

    #region Chest Epic

    #region Chest Epic One

    public Button btEpicOne;

    public GameObject epicFree;
    public Text txtEpicFree;

    public GameObject epicAds;

    public GameObject epicDiamon;

    #endregion
    #region Chest Epic Ten

    public Button btEpicTen;

    #endregion

    public Text txtTimeEpic;

    #endregion

    #region Text Info Price

    public Text txtPriceRareOne;

    public Text txtPriceRareTen;

    public Text txtPriceEpicOne;

    public Text txtpriceEpicTen;

    #endregion

    public Button btBack;

    #endregion
    #region Param

    /// <summary>
    /// Base prices before any VIP discount; GetPrice derives the shown and charged amounts from
    /// these values.
    /// </summary>
    private IntProfile priceRareOne;

    private IntProfile priceRareTen;

    private IntProfile priceEpicOne;

    private IntProfile priceEpicTen;

    /// <summary>
    /// Cooldowns in seconds between rewarded opens: 300 is five minutes for rare, 86400 is 24 hours
    /// for epic.
    /// </summary>
    private const float timeRareAds = 300f;
    private const float timeEpicAds = 86400f; // 1 ng√†y

    /// <summary>
    /// Rare chest video opens allowed per day; once numShowVideoRare reaches this, the rare single
    /// stays on the coin button until a new day.
    /// </summary>
    private const int maxShowVideoRare = 5;

    /// <summary>
    /// Mirror of the persisted daily video count, kept in step with PlayerDataManager's
    /// SetCountShowVideo and GetCountShowVideo.
    /// </summary>
    private int numShowVideoRare = 0;

    /// <summary>
    /// While true, Update's timer methods count the matching cooldown down and show it.
    /// </summary>
    private bool isWaitShowVideoAds_ChestRare = false;
    private bool isWaitShowVideoAds_ChestEpic = false;

    /// <summary>
    /// Remaining cooldown in seconds, seeded by CheckChestRare and reduced in one-second steps by
    /// TimeRareAds.
    /// </summary>
    private float tmpTimeRareAds;

    private TimeSpan timeSpanRare;

    private float tmpTimeEpicAds;

    private TimeSpan timeSpanEpic;

    private bool isFreeChestEpic = false;

    [SerializeField] private GameObject panel;

    #endregion

    /// <summary>
    /// 5 is the resting order, 25 lifts the chest canvas above the rest of the UI while it opens.
    /// </summary>
    private int sortingoderUI = 5;
    private int sortingoderChest = 25;

    #region Function Time

    /// <summary>
    /// Frame time gathered since the last countdown step; the timer methods act only once this
    /// reaches one second.
    /// </summary>
    float _timeRareAds = 0f;

    float _timeEpicAds = 0f;

    #endregion

    #region Function

    protected override void Awake()
    {
        base.Awake();

        // Init runs in Awake, so the listeners and the first button states are set up before the
        // panel is first shown.
        Init();
    }

    /// <summary>
    /// Rebuilds the rare single-chest state from the last saved video time. With no saved time, the
    /// ads button is shown. On a new day, the daily count is reset to zero and persisted, and the
    /// wait goes back to the full 300 seconds. Otherwise, the persisted count and the time elapsed
    /// choose between the ads button, a running countdown on the coin button, and the coin button
    /// with no countdown once the daily limit is used up.
    /// </summary>
    public void CheckChestRare()
    {
        string value = Singleton<PlayerDataManager>.Instance.GetTimeShowVideoOpenChestRare();
        if (string.IsNullOrEmpty(value))
        {
            HideAllStatusRareOne();
            rareAds.SetActive(true);
            isWaitShowVideoAds_ChestRare = false;
            txtTimeRare.text = String.Empty;
            tmpTimeRareAds = timeRareAds;
        }
        else
        {
            // The same stored string is later parsed with DateTime.Parse, so it has to stay in a
            // form that the current culture can read back.
            bool isNewDay = Helper.CheckNewDay(value);
            if (isNewDay)
            {
                numShowVideoRare = 0;
                tmpTimeRareAds = timeRareAds;
                Singleton<PlayerDataManager>.Instance.SetCountShowVideo(numShowVideoRare);
            }
            else
            {
                numShowVideoRare = Singleton<PlayerDataManager>.Instance.GetCountShowVideo();
                if (numShowVideoRare < maxShowVideoRare)
                {
                    DateTime now = DateTime.Now;
                    DateTime lastClaimTime = DateTime.Parse(value);
                    TimeSpan delta = now - lastClaimTime;
                    // Example: last video at 10:00:00, now 10:02:00 gives delta 120, which is
                    // below 300, so the else branch runs and leaves 180 seconds on the countdown.
                    if (delta.TotalSeconds >= timeRareAds)
                    {
                        HideAllStatusRareOne();
                        rareAds.SetActive(true);
                        isWaitShowVideoAds_ChestRare = false;
                        txtTimeRare.text = String.Empty;
                        tmpTimeRareAds = timeRareAds;
                    }
                    else
                    {
                        tmpTimeRareAds = timeRareAds - (float)delta.TotalSeconds;
                        isWaitShowVideoAds_ChestRare = true;
                        HideAllStatusRareOne();
                        rareCoin.SetActive(true);
                    }
                }
                else
                {
                    // Daily limit reached: no countdown runs, and the coin button stays until a
                    // new day resets the count.
                    HideAllStatusRareOne();
                    rareCoin.SetActive(true);
                    isWaitShowVideoAds_ChestRare = false;
                    txtTimeRare.text = String.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Epic version of CheckChestRare with no daily count: the ads button shows when nothing is
    /// saved or a full 86400 seconds have passed, otherwise the diamond button shows while the
    /// countdown runs. A new day only resets the remaining wait to 86400.
    /// </summary>
    public void CheckChestEpic()
    {
        string strTimeShowAds = Singleton<PlayerDataManager>.Instance.GetTimeShowVideoOpenChestEpic();
        if (string.IsNullOrEmpty(strTimeShowAds))
        {
            HideAllStatusEpicOne();
            epicAds.SetActive(true);
            isWaitShowVideoAds_ChestEpic = false;
            txtTimeEpic.text = String.Empty;
            tmpTimeEpicAds = timeEpicAds;
        }
        else
        {
            bool isNewDay = Helper.CheckNewDay(strTimeShowAds);
            if (isNewDay)
            {
                tmpTimeEpicAds = timeEpicAds;
            }
            else
            {
                DateTime now = DateTime.Now;
                DateTime lastClaimTime = DateTime.Parse(strTimeShowAds);
                TimeSpan delta = now - lastClaimTime;

                if (delta.TotalSeconds >= timeEpicAds) // 1 ng√†y
                {
                    HideAllStatusEpicOne();
                    epicAds.SetActive(true);
                    txtTimeEpic.text = String.Empty;
                    isWaitShowVideoAds_ChestEpic = false;
                    tmpTimeEpicAds = timeEpicAds;
                }
                else
                {
                    // Example: a video watched one hour ago gives delta 3600, so 86400 - 3600 =
                    // 82800 seconds remain and TimeEpicAds counts down from there.
                    tmpTimeEpicAds = timeEpicAds - (float)delta.TotalSeconds;
                    isWaitShowVideoAds_ChestEpic = true;
                    HideAllStatusEpicOne();
                    epicDiamon.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Index 0 is used for the rare chest's free-open count throughout this class. When that count
    /// is positive, it overrides whatever state CheckChestRare chose and shows the free button with
    /// the count.
    /// </summary>
    private void CheckFreeRareChest()
    {
        int quantityFreeRareChest = Singleton<GameManager>.Instance.profileUser.GetQuantityFreeOpenChest(0);

        if (quantityFreeRareChest <= 0)
        {
            return;
        }

        HideAllStatusRareOne();
        rareFree.SetActive(true);
        SetLayoutTxtFreeRareChest(quantityFreeRareChest);
    }

    /// <summary>
    /// Appends the count to the localized free label, e.g. a count of 3 gives the label followed by
    /// " (x3)".
    /// </summary>
    private void SetLayoutTxtFreeRareChest(int count)
    {
        string str = Localization.Get("lb_free") + " (x{0})";
        txtRareFree.text = string.Format(str, count);
    }

    private void SetLayoutTxtFreeEpicChest(int count)
    {
        string str = Localization.Get("lb_free") + " (x{0})";
        txtEpicFree.text = string.Format(str, count);
    }

    /// <summary>
    /// Epic counterpart of CheckFreeRareChest, reading free-open index 1.
    /// </summary>
    private void CheckFreeEpicChest()
    {
        int quantityFreeEpicChest = Singleton<GameManager>.Instance.profileUser.GetQuantityFreeOpenChest(1);

        if (quantityFreeEpicChest <= 0)
        {
            return;
        }

        HideAllStatusEpicOne();
        epicFree.SetActive(true);
        SetLayoutTxtFreeEpicChest(quantityFreeEpicChest);
    }

    /// <summary>
    /// Sets the base prices (5, 45, 10 and 90), wires the buttons and fills in the price labels and
    /// the single-chest states.
    /// </summary>
    public void Init()
    {
        priceRareOne = new IntProfile(5);
        priceRareTen = new IntProfile(45);
        priceEpicOne = new IntProfile(10);
        priceEpicTen = new IntProfile(90);
        btRareOne.onClick.AddListener(RareOne);
        btRareTen.onClick.AddListener(RareTen);
        btEpicOne.onClick.AddListener(EpicOne);
        btEpicTen.onClick.AddListener(EpicTen);
        btBack.onClick.AddListener(Close);
        SetInfoPrice();

        txtTimeEpic.text = String.Empty;
        txtTimeRare.text = String.Empty;
        panel.SetActive(false);
        // The free checks run after the ad checks so that a positive free count wins over the ads
        // or coin state just set.
        CheckChestRare();
        CheckChestEpic();
        CheckFreeRareChest();
        CheckFreeEpicChest();
    }

    /// <summary>
    /// Deactivates all three rare single-chest states and clears both countdown labels; callers
    /// then activate the one state they want.
    /// </summary>
    public void HideAllStatusRareOne()
    {
        rareFree.SetActive(false);
        rareAds.SetActive(false);
        rareCoin.SetActive(false);
        txtTimeEpic.text = String.Empty;
        txtTimeRare.text = String.Empty;
    }

    public void HideAllStatusEpicOne()
    {
        epicFree.SetActive(false);
        epicAds.SetActive(false);
        epicDiamon.SetActive(false);
    }

    /// <summary>
    /// Single rare open, paid according to the active state object. The free path grants the gift
    /// and then spends one free count. The ads path needs interstitial id 5 to be loaded and
    /// continues in ActionOpenChestRare. The currency path checks and deducts the VIP-discounted
    /// price before the animation starts.
    /// </summary>
    public void RareOne()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        // Ki·ªÉm tra ƒë√£ nh·∫≠n qu√† ch∆∞a
        if (rareFree.activeSelf)
        {
            // isNoBack is held true from the start of the open until the gift panel is requested,
            // then set false inside the open-animation callback.
            Singleton<GameManager>.Instance.isNoBack = true;

            panel.SetActive(true);
            //New design
            bgOpenChest.SetActive(true);
            canvasChest_Rare.sortingOrder = sortingoderChest;

            StartCoroutine(OpenChest(animMoveChestRare, () =>
            {
                animChestRare.SetAnimOpen(() =>
                {
                    Gift gift = Helper.RandomGiftRareOne();
                    Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Rare);
                    panel.SetActive(false);

                    //New design
                    bgOpenChest.SetActive(false);
                    animMoveChestRare.SetBool("IsMoveOpen", false);
                    canvasChest_Rare.sortingOrder = sortingoderUI;

                    Singleton<GameManager>.Instance.isNoBack = false;

                    // The label is updated from the stored count minus one before the store is
                    // changed, e.g. a stored 2 shows x1, and a stored 1 gives 0, which switches to
                    // the ads button.
                    int quantityFreeRareChest = Singleton<GameManager>.Instance.profileUser.GetQuantityFreeOpenChest(0);
                    quantityFreeRareChest--;
                    if (quantityFreeRareChest <= 0)
                    {
                        HideAllStatusRareOne();
                        rareAds.SetActive(true);
                    }
                    else
                    {
                        SetLayoutTxtFreeRareChest(quantityFreeRareChest);
                    }
                    Singleton<GameManager>.Instance.profileUser.SetQuantityFreeOpenChest(0, -1);
                    return;
                });
            }));
        }
        else if (rareAds.activeSelf)
        {
            // When the ad is not loaded, only the network attention dialog is shown and nothing is
            // opened or charged.
            if (!SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
            {
                DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
                return;
            }
            else
            {
                // ActionOpenChestRare is passed as the last callback argument, so the chest opens
                // only through that callback.
                SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, ActionOpenChestRare);
            }
        }
        else
        {
            // mua qu√† b·∫±ng kim c∆∞∆°ng
            Singleton<GameManager>.Instance.isNoBack = true;

            // Compares against the discounted price from GetPrice, the same figure shown in
            // txtPriceRareOne.
            if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPrice(priceRareOne.Value))
            {
                Analytics.LogOpenTreasureOneRareByCoin();

                // Diamonds are deducted here, before the coroutine starts, so the charge is
                // already made by the time the animation begins.
                Singleton<GameManager>.Instance.profileUser.AddDiamond(-1 * GetPrice(priceRareOne.Value), Analytics.TREASURE_RARE);

                panel.SetActive(true);

                //New design
                bgOpenChest.SetActive(true);
                canvasChest_Rare.sortingOrder = sortingoderChest;

                StartCoroutine(OpenChest(animMoveChestRare, () =>
                {
                    animChestRare.SetAnimOpen(() =>
                    {
                        Gift gift = Helper.RandomGiftRareOne();
                        Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Rare);
                        panel.SetActive(false);

                        //New design
                        bgOpenChest.SetActive(false);
                        animMoveChestRare.SetBool("IsMoveOpen", false);
                        canvasChest_Rare.sortingOrder = sortingoderUI;

                        Singleton<GameManager>.Instance.isNoBack = false;
                        return;
                    });
                }));
            }
            else
            {
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
                // On the not-enough path, isNoBack is cleared straight away, since no animation
                // will clear it.
                Singleton<GameManager>.Instance.isNoBack = false;
            }
        }
    }

    /// <summary>
    /// Ten rare chests for the discounted priceRareTen in a single animation. It has no free or ad
    /// path.
    /// </summary>
    public void RareTen()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        // Check kim c∆∞∆°ng
        Singleton<GameManager>.Instance.isNoBack = true;

        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPrice(priceRareTen.Value))
        {
            Analytics.LogOpenTreasureTenRareByCoin();

            Singleton<GameManager>.Instance.profileUser.AddDiamond(-1 * GetPrice(priceRareTen.Value), Analytics.TREASURE_RARE);

            panel.SetActive(true);

            //New design
            bgOpenChest.SetActive(true);
            canvasChest_Rare.sortingOrder = sortingoderChest;

            StartCoroutine(OpenChest(animMoveChestRare, () =>
            {
                animChestRare.SetAnimOpen(() =>
                {
                    // Ten independent rolls of the single rare gift table, shown together through
                    // ShowPanelGift.
                    List<Gift> ListGift = new List<Gift>(10);

                    for (int i = 0; i < 10; ++i)
                    {
                        Gift gift = Helper.RandomGiftRareOne();
                        ListGift.Add(gift);
                    }

                    Singleton<UIMainMenuController>.Instance.ShowPanelGift(ListGift, TypeTreasure.Rare);
                    panel.SetActive(false);

                    //New design
                    bgOpenChest.SetActive(false);
                    animMoveChestRare.SetBool("IsMoveOpen", false);
                    canvasChest_Rare.sortingOrder = sortingoderUI;

                    Singleton<GameManager>.Instance.isNoBack = false;
                });
            }));
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
            Singleton<GameManager>.Instance.isNoBack = false;
        }
    }

    /// <summary>
    /// Epic twin of RareOne: free count index 1, the same interstitial id 5 with
    /// ActionOpenChestEpic, and priceEpicOne charged in diamonds.
    /// </summary>
    public void EpicOne()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // Ki·ªÉm tra ƒë√£ nh·∫≠n qu√† ch∆∞a
        if (epicFree.activeSelf)
        {
            Singleton<GameManager>.Instance.isNoBack = true;

            panel.SetActive(true);

            //New design
            bgOpenChest.SetActive(true);
            canvasChest_Epic.sortingOrder = sortingoderChest;

            StartCoroutine(OpenChest(animMoveChestEpic, () =>
            {
                animChestEpic.SetAnimOpen(() =>
                {
                    Gift gift = Helper.RandomGiftEpicOne();
                    Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Epic);
                    panel.SetActive(false);

                    //New design
                    bgOpenChest.SetActive(false);
                    animMoveChestEpic.SetBool("IsMoveOpen", false);
                    canvasChest_Epic.sortingOrder = sortingoderUI;

                    Singleton<GameManager>.Instance.isNoBack = false;
                    // Same count-then-store order as the rare free path: the label shows stored
                    // minus one, and at zero the ads button takes over.
                    int quantityFreeEpicChest = Singleton<GameManager>.Instance.profileUser.GetQuantityFreeOpenChest(1);
                    quantityFreeEpicChest--;
                    if (quantityFreeEpicChest <= 0)
                    {
                        HideAllStatusEpicOne();
                        epicAds.SetActive(true);
                    }
                    else
                    {
                        SetLayoutTxtFreeEpicChest(quantityFreeEpicChest);
                    }
                    Singleton<GameManager>.Instance.profileUser.SetQuantityFreeOpenChest(1, -1);
                    return;
                });
            }));
        }
        else if (epicAds.activeSelf)
        {
            if (!SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
            {
                DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
                return;
            }
            else
            {
                SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, ActionOpenChestEpic);
            }
        }
        else
        {
            // chon mua qu√† b·∫±ng kim c∆∞∆°ng
            Singleton<GameManager>.Instance.isNoBack = true;

            if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPrice(priceEpicOne.Value))
            {
                Analytics.LogOpenTreasureOneEpicByDiamond();

                Singleton<GameManager>.Instance.profileUser.AddDiamond(
                    -1 * GetPrice(priceEpicOne.Value),
                    Analytics.TREASURE_EPIC
                    );

                panel.SetActive(true);

                //New design
                bgOpenChest.SetActive(true);
                canvasChest_Epic.sortingOrder = sortingoderChest;

                StartCoroutine(OpenChest(animMoveChestEpic, () =>
                {
                    animChestEpic.SetAnimOpen(() =>
                    {
                        Gift gift = Helper.RandomGiftEpicOne();
                        Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Epic);
                        panel.SetActive(false);

                        //New design
                        bgOpenChest.SetActive(false);
                        animMoveChestEpic.SetBool("IsMoveOpen", false);
                        canvasChest_Epic.sortingOrder = sortingoderUI;

                        Singleton<GameManager>.Instance.isNoBack = false;
                        return;
                    });
                }));
            }
            else
            {
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
                Singleton<GameManager>.Instance.isNoBack = false;
            }
        }
    }

    /// <summary>
    /// Ten epic chests for the discounted priceEpicTen, built like RareTen from ten
    /// RandomGiftEpicOne rolls.
    /// </summary>
    public void EpicTen()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // Check kim c∆∞∆°ng
        Singleton<GameManager>.Instance.isNoBack = true;

        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPrice(priceEpicTen.Value))
        {
            Analytics.LogOpenTreasureTenEpicByDiamond();

            Singleton<GameManager>.Instance.profileUser.AddDiamond(
                -1 * GetPrice(priceEpicTen.Value),
                Analytics.TREASURE_EPIC
                );

            panel.SetActive(true);

            //New design
            bgOpenChest.SetActive(true);
            canvasChest_Epic.sortingOrder = sortingoderChest;

            StartCoroutine(OpenChest(animMoveChestEpic, () =>
            {
                animChestEpic.SetAnimOpen(() =>
                {
                    List<Gift> ListGift = new List<Gift>(10);

                    for (int i = 0; i < 10; ++i)
                    {
                        Gift gift = Helper.RandomGiftEpicOne();
                        ListGift.Add(gift);
                    }

                    Singleton<UIMainMenuController>.Instance.ShowPanelGift(ListGift, TypeTreasure.Epic);
                    panel.SetActive(false);

                    //New design
                    bgOpenChest.SetActive(false);
                    animMoveChestEpic.SetBool("IsMoveOpen", false);
                    canvasChest_Epic.sortingOrder = sortingoderUI;

                    Singleton<GameManager>.Instance.isNoBack = false;
                });
            }));
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
            Singleton<GameManager>.Instance.isNoBack = false;
        }
    }
    /// <summary>
    /// The back button only asks UIMainMenuController to close the chest panel.
    /// </summary>
    public void Close()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelChest();
    }

    #region Action Open Chest Paid

    /// <summary>
    /// Ad callback for the rare single chest. It runs the standard open sequence, then bumps the
    /// daily video count and persists it. It starts the countdown only while the count is below the
    /// limit and saves the current time that CheckChestRare later reads.
    /// </summary>
    private void ActionOpenChestRare(int idAds)
    {
        Analytics.LogOpenTreasureOneRareByVideo();
        Analytics.LogClickVideo(Analytics.video_chest_rare);

        Singleton<GameManager>.Instance.isNoBack = true;

        panel.SetActive(true);

        //New design
        bgOpenChest.SetActive(true);
        canvasChest_Rare.sortingOrder = sortingoderChest;

        // Open chest
        StartCoroutine(OpenChest(animMoveChestRare, () =>
        {
            animChestRare.SetAnimOpen(() =>
            {
                HideAllStatusRareOne();
                rareCoin.SetActive(true);
                // Example: the fourth video of the day makes the count 4, below 5, so the
                // countdown starts; the fifth makes it 5, so the coin button stays with no
                // countdown.
                numShowVideoRare++;
                Singleton<PlayerDataManager>.Instance.SetCountShowVideo(numShowVideoRare);
                if (numShowVideoRare < maxShowVideoRare)
                {
                    isWaitShowVideoAds_ChestRare = true;
                }
                else
                {
                    isWaitShowVideoAds_ChestRare = false;
                }
                Gift gift = Helper.RandomGiftRareOne();
                Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Rare);

                Singleton<PlayerDataManager>.Instance.SaveTimeShowVideoOpenChestRare(DateTime.Now.ToString());
                panel.SetActive(false);

                //New design
                bgOpenChest.SetActive(false);
                animMoveChestRare.SetBool("IsMoveOpen", false);
                canvasChest_Rare.sortingOrder = sortingoderUI;

                Singleton<GameManager>.Instance.isNoBack = false;
                return;
            });
        }));
    }
    /// <summary>
    /// Ad callback for the epic single chest. It has no daily count, so each video starts the
    /// 24-hour countdown and saves the current time for CheckChestEpic.
    /// </summary>
    private void ActionOpenChestEpic(int idAds)
    {
        Analytics.LogOpenTreasureOneEpicByVideo();
        Analytics.LogClickVideo(Analytics.video_chest_epic);

        Singleton<GameManager>.Instance.isNoBack = true;

        panel.SetActive(true);

        //New design
        bgOpenChest.SetActive(true);
        canvasChest_Epic.sortingOrder = sortingoderChest;

        // Open chest
        StartCoroutine(OpenChest(animMoveChestEpic, () =>
        {
            animChestEpic.SetAnimOpen(() =>
            {
                HideAllStatusEpicOne();
                epicDiamon.SetActive(true);
                isWaitShowVideoAds_ChestEpic = true;
                Gift gift = Helper.RandomGiftEpicOne();
                Singleton<UIMainMenuController>.Instance.ShowPanelGiftChest(gift, TypeTreasure.Epic);

                Singleton<PlayerDataManager>.Instance.SaveTimeShowVideoOpenChestEpic(DateTime.Now.ToString());
                panel.SetActive(false);

                //New design
                bgOpenChest.SetActive(false);
                animMoveChestEpic.SetBool("IsMoveOpen", false);
                canvasChest_Epic.sortingOrder = sortingoderUI;

                Singleton<GameManager>.Instance.isNoBack = false;
                return;
            });
        }));
    }

    #endregion

    /// <summary>
    /// Each time the panel is shown, it refreshes the prices and free counts, so a VIP or
    /// free-count change made elsewhere shows up here.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow == true)
        {
            SetInfoPrice();
            CheckFreeEpicChest();
            CheckFreeRareChest();
        }
    }

    /// <summary>
    /// Shows each price after the VIP discount, so the labels match what the buy paths charge.
    /// </summary>
    private void SetInfoPrice()
    {
        txtPriceRareOne.text = GetPrice(priceRareOne.Value).ToString();
        txtPriceRareTen.text = GetPrice(priceRareTen.Value).ToString();
        txtPriceEpicOne.text = GetPrice(priceEpicOne.Value).ToString();
        txtpriceEpicTen.text = GetPrice(priceEpicTen.Value).ToString();
    }

    #region Function Time

    /// <summary>
    /// Counts the rare cooldown down in whole steps of at least one second of unscaled time, so it
    /// keeps running when the time scale is changed. Labels are only written while the panel is
    /// shown. At zero, it switches back to the ads button and reloads the full 300 seconds.
    /// </summary>
    private void TimeRareAds()
    {
        if (isWaitShowVideoAds_ChestRare == true)
        {
            _timeRareAds += Time.unscaledDeltaTime;
            if (_timeRareAds >= 1)
            {
                // x·ª≠ l√Ω text Rare Chest
                tmpTimeRareAds -= _timeRareAds;
                // Example: 300 remaining and 1.02 gathered leaves 298.98, shown from the TimeSpan
                // as 4 minutes 58 seconds.
                timeSpanRare = TimeSpan.FromSeconds(tmpTimeRareAds);
                if (isShow)
                {
                    txtTimeRare.text = Helper.FormatTime(timeSpanRare.Minutes, timeSpanRare.Seconds);
                }
                if (tmpTimeRareAds <= 0)
                {
                    HideAllStatusRareOne();
                    rareAds.SetActive(true);
                    isWaitShowVideoAds_ChestRare = false;
                    if (isShow)
                    {
                        txtTimeRare.text = String.Empty;
                    }
                    tmpTimeRareAds = timeRareAds;
                }
                _timeRareAds = 0f;
            }
        }
    }

    /// <summary>
    /// Epic version of TimeRareAds, shown as hours, minutes and seconds. At zero it only stops the
    /// countdown and shows 00:00:00.
    /// </summary>
    private void TimeEpicAds()
    {
        if (isWaitShowVideoAds_ChestEpic == true)
        {
            _timeEpicAds += Time.unscaledDeltaTime;
            if (_timeEpicAds >= 1)
            {
                tmpTimeEpicAds -= _timeEpicAds;
                timeSpanEpic = TimeSpan.FromSeconds(tmpTimeEpicAds);
                if (isShow)
                {
                    txtTimeEpic.text = Helper.FormatTime(timeSpanEpic.Hours, timeSpanEpic.Minutes, timeSpanEpic.Seconds);
                }
                if (tmpTimeEpicAds <= 0)
                {
                    isWaitShowVideoAds_ChestEpic = false;
                    if (isShow)
                    {
                        txtTimeEpic.text = "00:00:00";
                    }
                }
                _timeEpicAds = 0f;
            }
        }
    }

    #endregion

    /// <summary>
    /// Replaces the base Update; both countdowns tick each frame whether or not the panel is shown.
    /// </summary>
    protected override void Update()
    {
        TimeRareAds();
        TimeEpicAds();
    }

    #endregion
    /// <summary>
    /// Starts the chest's move animation, waits one second of scaled time, then runs the callback,
    /// which starts the open animation and grants the gifts.
    /// </summary>
    IEnumerator OpenChest(Animator anim, Action action)
    {
        anim.SetBool("IsMoveOpen", true);
        yield return new WaitForSeconds(1f);
        action.Invoke();
    }

    /// <summary>
    /// Applies cumulative VIP discounts to a base price. Each VIP tier reached (2, 4, 6 and 8)
    /// subtracts its own configured percentage of the base value. VIP 8 reads listConfigs[1], while
    /// the other tiers read listConfigs[0].
    /// </summary>
    private int GetPrice(int value)
    {
        int result = value;
        // Adding 0.1 before Mathf.RoundToInt pushes an exact half upward. Example: base 45 with a
        // config of 10 gives 4.5 + 0.1 = 4.6, which rounds to 5, so the price is 40.
        if(Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_2)
            result -= Mathf.RoundToInt(value * Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_2].listConfigs[0] / 100f + 0.1f);
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_4)
            result -= Mathf.RoundToInt(value * Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_4].listConfigs[0] / 100f + 0.1f);
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_6)
            result -= Mathf.RoundToInt(value * Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_6].listConfigs[0] / 100f + 0.1f);
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_8)
            result -= Mathf.RoundToInt(value * Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_8].listConfigs[1] / 100f + 0.1f);
        return result;
    }
}
