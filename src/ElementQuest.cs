/*
 * Drives one quest row in one of two modes. Init with ElementProgressQuestData sets up a
 * single-claim progress quest, and Init with ElementDailyQuestData sets up a tiered daily quest. A
 * null dataProgressQuest marks daily mode for the shared methods. In daily mode the stored tier
 * index picks the target from data.progress and the reward from data.quantity. Claim pays the
 * reward and either advances the tier or marks the quest claimed, and in daily mode it also raises
 * the HomeComing count that DailyQuestController uses for its chests. Rows that become claimable
 * move to the top of the layout, and daily rows also move to the front of the controller's list
 * through Swap.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ElementQuest : MonoBehaviour
{
    public Image icon;
    public Image imgProgress;
    public Text txtProgress;
    public Text txtQuantity;
    public Text txtQuestName;
    public Text txtIndex;
    public Text txtDescription;
    public Button btnGo;
    public Button btnClaim;
    public Image bg;
    public Text txtGo;
    public Image imgBtnGo;

    [SerializeField]
    private Transform group;

    private ElementProgressQuestData dataProgressQuest;
    private ElementDailyQuestData dataDailyQuest;

    /// <summary>
    /// isEndMission only hides the Go button; isClaimed decides whether the row is hidden or slid
    /// away.
    /// </summary>
    private bool isEndMission, isClaimed;
    /// <summary>
    /// Position in DailyQuestController's list; Swap rewrites it whenever the rows are reordered.
    /// </summary>
    public int id;
    private RectTransform rect;
    public void SetAnimRight(float timeDelay)
    {
    }

    public void SetAnimLeft(float timeDelay)
    {
        // Vector3.right is (1,0,0), so the group starts flattened to zero height. After timeDelay
        // it grows back to full height over 0.1 s, then gives a short shake. Any tweens keyed on
        // group are restarted before the new ones are queued.
        group.transform.localScale = Vector3.right;
        DOTween.Restart(group, true, -1f);
        group.DOScaleY(1, 0.1f).SetDelay(timeDelay).SetEase(Ease.OutCubic);
        group.DOShakeScale(0.1f, 0.03f, 0, 1, true).SetDelay(timeDelay + 0.1f);
    }
    public void Init(ElementProgressQuestData data, int _id)
    {
        id = _id;
        rect = GetComponent<RectTransform>();
        isClaimed = PlayerDataManager.Instance.IsClamedProgressQuest(data.typeQuest);
        dataProgressQuest = data;
        // The claimed flag is saved before Claim pays out.
        btnClaim.onClick.AddListener(() =>
        {
            PlayerDataManager.Instance.SetClamedProgressQuest(data.typeQuest, true);
            Claim(data.typeGift, data.quantity);
        }
        );
        // The gift type's byte value indexes the lobby sprite list.
        icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSpriteGiftQuest[(byte)data.typeGift];
        icon.SetNativeSize();
        txtQuantity.text = string.Format("x{0}", data.quantity);

        SetUpTextLocalize(txtDescription, data.description);
        SetUpTextLocalize(txtQuestName, data.name);
        int progress = PlayerDataManager.Instance.GetProgressQuest(data.typeQuest);

        // A finished quest moves to the top of its layout with a full bar; otherwise the bar shows
        // progress over the target.
        if (progress >= data.progress)
        {
            btnClaim.gameObject.SetActive(true);
            imgProgress.fillAmount = 1f;
            rect.SetAsFirstSibling();
            txtProgress.text = string.Format("{0}/{1}", progress, data.progress);
        }
        else
        {
            txtProgress.text = string.Format("{0}/{1}", progress, data.progress);
            imgProgress.fillAmount = ((float)progress) / ((float)data.progress);
            btnClaim.gameObject.SetActive(false);
        }

        // Background by reward kind: coins use the first sprite, diamonds and energy the second,
        // materials, nuts and gas the third; other types keep the prefab sprite.
        switch (data.typeGift)
        {
            case TypeGiftQuest.COIN:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[0];
                break;
            case TypeGiftQuest.DIAMON1:
            case TypeGiftQuest.DIAMON2:
            case TypeGiftQuest.DIAMON3:
            case TypeGiftQuest.ENERGY:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[1];
                break;
            case TypeGiftQuest.MATERIAL_GEAR:
            case TypeGiftQuest.NUT:
            case TypeGiftQuest.GAS:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[2];
                break;
            default:
                break;
        }
    }

    public void Init(ElementDailyQuestData data, int _id, bool _isEndMission = false)
    {
        // Tier index for this quest, read once here; both data.progress and data.quantity need an
        // entry at this index.
        int quantitygift = PlayerDataManager.Instance.GetProgressDailyQuest(data.typeQuest);
        id = _id;
        rect = GetComponent<RectTransform>();
        isEndMission = _isEndMission;
        isClaimed = PlayerDataManager.Instance.IsClamedDailyQuest(data.typeQuest);
        dataDailyQuest = data;
        btnGo.onClick.AddListener(() =>
        {
            GoToTarget(data.typeTarget);
        }
        );
        btnClaim.onClick.AddListener(() =>
        {
            // In daily mode Claim replaces this amount with the current tier's amount, so the tier
            // captured here does not limit later claims.
            Claim(data.typeGift, data.quantity[quantitygift]);
        }
        );

        // Shows the raw config amount; the refresh methods show it with the VIP bonus from
        // GetQuantityGift.
        txtQuantity.text = string.Format("x{0}", data.quantity[quantitygift]);

        txtDescription.text = string.Format(Localization.Get(data.description), data.progress[quantitygift]);

        SetUpTextLocalize(txtQuestName, data.name);

        // The tier number shown is one-based: tier index 0 shows "(1)".
        txtIndex.text = string.Format("({0})", quantitygift + 1);
        // When the VIP type's numeric value is at least 4, an unclaimed Video quest has its count
        // set to 1 without a video being watched.
        if ((((byte)GameManager.Instance.profileUser.GetTypeVip()) >= 4) && !isClaimed && data.typeQuest == TypeDailyQuest.Video)
        {
            PlayerDataManager.Instance.SetDailyQuest(TypeDailyQuest.Video, 1);
        }

        int progress = PlayerDataManager.Instance.GetDailyQuest(data.typeQuest);

        // A met target shows Claim instead of Go, moves the row to the top of the layout and calls
        // Swap so the controller's list matches.
        if (progress >= data.progress[quantitygift])
        {
            btnClaim.gameObject.SetActive(true);
            btnGo.gameObject.SetActive(false);
            imgProgress.fillAmount = 1f;
            txtProgress.text = string.Format("{0}/{1}", progress, data.progress[quantitygift]);
            rect.SetAsFirstSibling();
            UIMainMenuController.Instance.questController.dailyQuestController.Swap(id);
        }
        else
        {
            btnClaim.gameObject.SetActive(false);
            btnGo.gameObject.SetActive(true);
            txtProgress.text = string.Format("{0}/{1}", progress, data.progress[quantitygift]);
            imgProgress.fillAmount = ((float)progress) / ((float)data.progress[quantitygift]);
        }
        // End-of-mission rows never show Go, whatever their progress.
        if (isEndMission)
        {
            btnGo.gameObject.SetActive(false);
        }
        switch (data.typeGift)
        {
            case TypeGiftQuest.COIN:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[0];
                break;
            case TypeGiftQuest.DIAMON1:
            case TypeGiftQuest.DIAMON2:
            case TypeGiftQuest.DIAMON3:
            case TypeGiftQuest.ENERGY:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[1];
                break;
            case TypeGiftQuest.MATERIAL_GEAR:
            case TypeGiftQuest.NUT:
            case TypeGiftQuest.GAS:
                bg.sprite = UIMainMenuController.Instance.questController.listBG[2];
                break;
            default:
                break;
        }
        // This switch runs after the reward switch, so a WatchVideo quest's fourth background and
        // video icon replace the reward-based choice.
        switch (data.typeTarget)
        {
            case TypeTargerQuest.WatchVideo:
                txtGo.text = Localization.Get("btn_watch");
                imgBtnGo.sprite = GameManager.Instance.txtCollection.dictButtomPopup[TypeButtonPopup.Green];
                bg.sprite = UIMainMenuController.Instance.questController.listBG[3];
                icon.sprite = UIMainMenuController.Instance.questController.sprGiftVideo;
                icon.SetNativeSize();
                break;
            default:
                txtGo.text = Localization.Get("btn_go");
                imgBtnGo.sprite = GameManager.Instance.txtCollection.dictButtomPopup[TypeButtonPopup.Blue];
                icon.sprite = UIMainMenuController.Instance.dataLobby.listSpriteGiftQuest[(byte)data.typeGift];
                icon.SetNativeSize();
                break;
        }

    }
    /// <summary>
    /// Adds a UILocalize component for the key and calls OnLocalize once, so the text is set
    /// straight away.
    /// </summary>
    private void SetUpTextLocalize(Text txt, string str)
    {
        UILocalize uILocalize = txt.gameObject.AddComponent<UILocalize>();
        uILocalize.key = str;
        uILocalize.OnLocalize();
    }

    public void UpdateTextQuest()
    {
        // Only daily rows are refreshed here; in progress mode the method does nothing.
        if (dataProgressQuest == null)
        {
            if (dataDailyQuest.typeTarget == TypeTargerQuest.WatchVideo)
            {
                txtGo.text = Localization.Get("btn_watch");
                icon.SetNativeSize();
            }
            else
            {
                txtGo.text = Localization.Get("btn_go");
            }
            int quantitygift = PlayerDataManager.Instance.GetProgressDailyQuest(dataDailyQuest.typeQuest);
            txtIndex.text = string.Format("({0})", quantitygift + 1);
            txtQuantity.text = string.Format("x{0}", GetQuantityGift(dataDailyQuest.quantity[quantitygift]));
            txtDescription.text = string.Format(Localization.Get(dataDailyQuest.description), dataDailyQuest.progress[quantitygift]);
        }

    }

    /// <summary>
    /// Uses isClaimed as last set by Init or Claim, without rereading stored data.
    /// </summary>
    public void ShowDataMissionProgressQuest()
    {
        UpdateTextQuest();
        if (isClaimed)
        {
            gameObject.SetActive(false);
        }
        else
        {
            int progress = PlayerDataManager.Instance.GetProgressQuest(dataProgressQuest.typeQuest);
            if (progress >= dataProgressQuest.progress)
            {
                btnClaim.gameObject.SetActive(true);
                btnGo.gameObject.SetActive(false);
                rect.SetAsFirstSibling();
                imgProgress.fillAmount = 1f;
                txtProgress.text = string.Format("{0}/{1}", progress, dataProgressQuest.progress);
            }
            else
            {
                btnClaim.gameObject.SetActive(false);
                btnGo.gameObject.SetActive(true);
                txtProgress.text = string.Format("{0}/{1}", progress, dataProgressQuest.progress);
                imgProgress.fillAmount = ((float)progress) / ((float)dataProgressQuest.progress);
            }
        }

    }

    public void ShowDataMissionDailyQuest()
    {
        UpdateTextQuest();
        // Rereads the claimed flag, so a claim made elsewhere or a daily reset shows or hides the
        // row.
        isClaimed = PlayerDataManager.Instance.IsClamedDailyQuest(dataDailyQuest.typeQuest);
        if (isClaimed)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
        int quantity = PlayerDataManager.Instance.GetDailyQuest(dataDailyQuest.typeQuest);

        int quantitygift = PlayerDataManager.Instance.GetProgressDailyQuest(dataDailyQuest.typeQuest);

        txtQuantity.text = string.Format("x{0}", GetQuantityGift(dataDailyQuest.quantity[quantitygift]));
        txtDescription.text = string.Format(Localization.Get(dataDailyQuest.description), dataDailyQuest.progress[quantitygift]);
        txtIndex.text = string.Format("({0})", quantitygift + 1);

        // The accumulated count is compared with the current tier's target; because fillAmount is
        // clamped, a count above the target shows a full bar.
        if (quantity >= dataDailyQuest.progress[quantitygift])
        {
            btnClaim.gameObject.SetActive(true);
            btnGo.gameObject.SetActive(false);
            rect.SetAsFirstSibling();

            UIMainMenuController.Instance.questController.dailyQuestController.Swap(id);
        }
        else
        {
            btnClaim.gameObject.SetActive(false);
            btnGo.gameObject.SetActive(true);
        }

        if (isEndMission)
        {
            btnGo.gameObject.SetActive(false);
        }
        txtProgress.text = string.Format("{0}/{1}", quantity, dataDailyQuest.progress[quantitygift]);
        imgProgress.fillAmount = ((float)quantity) / ((float)dataDailyQuest.progress[quantitygift]);

    }

    /// <summary>
    /// Placement 5 is used both to check for and to show the interstitial; the reward is handled by
    /// the listener that DailyQuestController.Show registers.
    /// </summary>
    public void GoToTarget(TypeTargerQuest type)
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        switch (type)
        {
            case TypeTargerQuest.WatchVideo:
                if (!AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
                {
                    DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention,
                        TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
                }
                else
                {
                    AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.ShowInterstitial(5);
                }
                break;
            case TypeTargerQuest.ChooseMap:
                UIMainMenuController.Instance.OpenPanelChooseMap();
                break;
            case TypeTargerQuest.UpdateAircraif:
                UIMainMenuController.Instance.ShowAircraftSelectPanel();
                break;
            default:
                break;
        }
    }

    public void Claim(TypeGiftQuest typeGift, int quantity)
    {
        // Stays 0 for material, nut and gas rewards, so a claimed row slides away at once; coin,
        // diamond and energy rewards wait 0.25 s behind their fly-in animation.
        float targetFade = 0f;
        if (dataProgressQuest == null)
        {
            // Every daily claim of any quest raises the HomeComing count by one, which feeds the
            // chest thresholds in DailyQuestController.
            int qq = PlayerDataManager.Instance.GetDailyQuest(TypeDailyQuest.HomeComing);
            qq = qq + 1;
            PlayerDataManager.Instance.SetDailyQuest(TypeDailyQuest.HomeComing, qq);

            int quantitygift = PlayerDataManager.Instance.GetProgressDailyQuest(dataDailyQuest.typeQuest);
            // The reward is recomputed from the stored tier with the VIP bonus, replacing the
            // quantity argument.
            quantity = GetQuantityGift(dataDailyQuest.quantity[quantitygift]);

            // On the last tier the quest is marked fully claimed, and the Video quest also starts
            // its reset timer.
            if (quantitygift == (dataDailyQuest.progress.Count - 1))
            {
                isClaimed = true;
                PlayerDataManager.Instance.SetClamedDailyQuest(dataDailyQuest.typeQuest, true);
                if (dataDailyQuest.typeQuest == TypeDailyQuest.Video)
                {
                    UIMainMenuController.Instance.questController.ActiveTimeResetVideo();
                }
            }
            else
            {
                // Otherwise the tier advances and the same accumulated count is checked against
                // the next target. For example, with targets [3,5] and a count of 6, claiming tier
                // 0 leaves Claim showing for tier 1, since 6 ≥ 5.
                quantitygift = quantitygift + 1;
                PlayerDataManager.Instance.SetProgressDailyQuest(dataDailyQuest.typeQuest, quantitygift);

                int progress = PlayerDataManager.Instance.GetDailyQuest(dataDailyQuest.typeQuest);

                if (progress >= dataDailyQuest.progress[quantitygift])
                {
                    btnClaim.gameObject.SetActive(true);
                    btnGo.gameObject.SetActive(false);
                    imgProgress.fillAmount = 1f;
                    txtProgress.text = string.Format("{0}/{1}", progress, dataDailyQuest.progress[quantitygift]);
                    rect.SetAsFirstSibling();
                    UIMainMenuController.Instance.questController.dailyQuestController.Swap(id);
                }
                else
                {
                    btnClaim.gameObject.SetActive(false);
                    btnGo.gameObject.SetActive(true);
                    txtProgress.text = string.Format("{0}/{1}", progress, dataDailyQuest.progress[quantitygift]);
                    imgProgress.fillAmount = ((float)progress) / ((float)dataDailyQuest.progress[quantitygift]);
                }
                UIMainMenuController.Instance.questController.UpdateUIQuest();
            }
            // After the last tier quantitygift is unchanged, so the labels keep showing that tier.
            txtIndex.text = string.Format("({0})", quantitygift + 1);
            txtQuantity.text = string.Format("x{0}", GetQuantityGift(dataDailyQuest.quantity[quantitygift]));
            txtDescription.text = string.Format(Localization.Get(dataDailyQuest.description), dataDailyQuest.progress[quantitygift]);
        }
        else
        {
            // Progress quests are single-claim: the honor is saved and the row is marked claimed.
            // The stored flag was already set by the button handler in Init.
            GameManager.Instance.profileUser.SaveListHonor(dataProgressQuest.typeHonor);

            isClaimed = true;
        }
        switch (typeGift)
        {
            // Coin and diamond payouts are tagged with the daily or progress source, depending on
            // the mode.
            case TypeGiftQuest.COIN:
                if (dataProgressQuest == null)
                {
                    GameManager.Instance.profileUser.AddCoin(quantity, Analytics.DAILY_QUEST, true);
                }
                else
                {
                    GameManager.Instance.profileUser.AddCoin(quantity, Analytics.PROGRESS_QUEST, true);
                }
                targetFade = 0.25f;
                this.MoveCollectCoin();

                break;
            case TypeGiftQuest.DIAMON1:
            case TypeGiftQuest.DIAMON2:
            case TypeGiftQuest.DIAMON3:
                if (dataProgressQuest == null)
                {
                    GameManager.Instance.profileUser.AddDiamond(quantity, Analytics.DAILY_QUEST, true);
                }
                else
                {
                    GameManager.Instance.profileUser.AddDiamond(quantity, Analytics.PROGRESS_QUEST, true);
                }
                targetFade = 0.25f;
                this.MoveCollectDiamond();

                break;
            case TypeGiftQuest.ENERGY:
                GameManager.Instance.profileUser.AddEnergy(quantity, true);
                targetFade = 0.25f;
                this.MoveCollectEnergy();

                break;
            case TypeGiftQuest.MATERIAL_GEAR:
                GameManager.Instance.profileUser.AddMaterialGear(quantity);
                break;
            case TypeGiftQuest.NUT:
                GameManager.Instance.profileUser.AddNut(quantity);
                break;
            case TypeGiftQuest.GAS:
                GameManager.Instance.profileUser.AddGas(quantity);
                break;
        }

        UIMainMenuController.Instance.questController.CheckNotiDailyQuest();
        UIMainMenuController.Instance.topUIMenuPanel.CheckNotiQuest();
        SoundManager.Instance.PlayFxSound("button-click 1");
        // A claimed row hides its buttons and shows a full bar without text. It then slides 1000
        // units right with an InBack ease, refreshes the quest UI and deactivates.
        if (isClaimed)
        {
            btnClaim.gameObject.SetActive(false);
            if (btnGo != null)
                btnGo.gameObject.SetActive(false);

            txtProgress.text = string.Empty;
            imgProgress.fillAmount = 1f;
            transform.DOLocalMoveX(transform.localPosition.x + 1000, 0.75f, false).SetDelay(targetFade).SetEase(Ease.InBack).OnComplete(() =>
            {
                UIMainMenuController.Instance.questController.UpdateUIQuest();
                gameObject.SetActive(false);
            });
        }
    }

    private void MoveCollectCoin()
    {
        StartCoroutine(this.InstanceItemMove(TypeMoveItem.Coin, UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin()));
    }

    private void MoveCollectDiamond()
    {
        StartCoroutine(this.InstanceItemMove(TypeMoveItem.Diamond, UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond()));
    }

    private void MoveCollectEnergy()
    {
        StartCoroutine(this.InstanceItemMove(TypeMoveItem.Enegry, UIMainMenuController.Instance.uiTopMainMenu.PosIconEnergy()));
    }

    /// <summary>
    /// Spawns numberItemMove flying items 0.05 s apart. Each starts at the icon, passes a point
    /// within ±offsetXInstanceItemMove horizontally and offsetYInstanceItemMove vertically from it,
    /// and ends at the top-bar target.
    /// </summary>
    private System.Collections.IEnumerator InstanceItemMove(TypeMoveItem _type, Vector3 target)
    {
        Vector3 target1 = Vector3.zero;
        for (int i = 0; i < GameManager.Instance.dataPlayer.numberItemMove; i++)
        {
            IMove moveItem = new MoveLine();
            target1.x = UnityEngine.Random.Range(icon.transform.position.x - GameManager.Instance.dataPlayer.offsetXInstanceItemMove,
            icon.transform.position.x + GameManager.Instance.dataPlayer.offsetXInstanceItemMove);
            target1.y = icon.transform.position.y + GameManager.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(_type, icon.transform.position, target1, target);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Adds a VIP bonus when the VIP type's value is at least 4, treating config entry 2 of VIP_4
    /// as a percentage. The +0.1 pushes exact halves up, since RoundToInt rounds halves to even.
    /// For example, 25 at 10% gives 2.5 + 0.1 = 2.6, which rounds to 3, so 28; 50 at 10% gives 5.1,
    /// which rounds to 5, so 55.
    /// </summary>
    private int GetQuantityGift(int quantity)
    {
        int result = quantity;
        if (((byte)GameManager.Instance.profileUser.GetTypeVip() >= 4))
        {
            result += Mathf.RoundToInt(((float)(quantity * GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_4].listConfigs[2])) / 100 + 0.1f);
        }
        return result;
    }
}
