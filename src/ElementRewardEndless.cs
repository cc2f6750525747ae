/*
 * Shows one reward tier cell in the endless-mode prestart panel. Init must be given the owning
 * panel before SetInfo runs, because SetInfo reads that panel's sprite list. SetInfo reads whether
 * the tier was already claimed and sets the tick, glow and box animation to match. It fills each
 * reward slot from the endless reward config entry at the same tier index and prints the required
 * play time. Clicking opens the claim panel for an unlocked, unclaimed tier and shows a
 * not-enough-time dialog for a locked one.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementRewardEndless : MonoBehaviour
{
    [SerializeField] private Button btnClaim;
    [SerializeField] private Image imgIcon;
    [SerializeField] private Image imgTick;
    [SerializeField] private Image imgLight;
    [SerializeField] private Image imgCellLight;

    [SerializeField] private List<InfoRewardEndless> listInfoRewardEndless;
    [SerializeField] private Text txtTimeClaimed;
    [SerializeField] private Animator aniBox;
    private bool isClaimed;
    private bool isCanReciveGift;
    private int index;
    private PrestartEndlessMode controller;

    private string keyNotenoughTime = "lb_not_enough_time";

    public void Init(PrestartEndlessMode _controller)
    {
        controller = _controller;
    }

    void Start()
    {
        btnClaim.onClick.AddListener(OnClickBtnClaim);
    }

    public void SetInfo(int indexEpic, bool _isCanReciveGift)
    {
        int indexSpriteEpic = 0;

        isCanReciveGift = _isCanReciveGift;
        index = indexEpic;
        isClaimed = Singleton<PlayerDataManager>.Instance.IsReviceEpicEndless(indexEpic);

        if (isCanReciveGift)
        {
            // Sprite 1 marks a claimed, unlocked tier. Unclaimed or locked tiers use sprite 0.
            if (isClaimed)
            {
                indexSpriteEpic = 1;
            }
            else
            {
                indexSpriteEpic = 0;
            }
            imgTick.gameObject.SetActive(isClaimed);
            imgLight.gameObject.SetActive(!isClaimed);
            imgCellLight.enabled = !isClaimed;
            SetAniBtnUpgrade(!isClaimed);
        }
        else
        {
            imgTick.gameObject.SetActive(false);
            imgLight.gameObject.SetActive(false);
            imgCellLight.enabled = false;
            SetAniBtnUpgrade(false);
        }

        imgIcon.sprite = controller.listSpriteEpic[indexSpriteEpic];

        // Slot i takes gift i of this tier's config entry, so the entry needs at least as many
        // gifts as there are slots.
        for (int i = 0; i < listInfoRewardEndless.Count; i++)
        {
            listInfoRewardEndless[i].SetInfo(Singleton<GameManager>.Instance.endlessModeController.dataReward.listDataRewardEndless[indexEpic].listDataGift[i].count, Singleton<GameManager>.Instance.endlessModeController.dataReward.listDataRewardEndless[indexEpic].listDataGift[i].type);
        }

        // The claimed flag comes from saved data even for locked tiers. An unclaimed locked tier
        // stays clickable, which lets the click reach the not-enough-time dialog.
        btnClaim.interactable = !isClaimed;

        // timeClaim is in minutes. For example, 90 becomes Hours 1 and Minutes 30, and only those
        // two components are printed.
        var interval = System.TimeSpan.FromMinutes(Singleton<GameManager>.Instance.endlessModeController.dataReward.listDataRewardEndless[indexEpic].timeClaim);
        txtTimeClaimed.text = Helper.FormatTimeIgnorSecond(interval.Hours, interval.Minutes);
    }

    private void OnClickBtnClaim()
    {
        if (isCanReciveGift)
        {
            if (isClaimed)
            {
                return;
            }
            Singleton<UIMainMenuController>.Instance.uiEndless.ShowClaimRewardPanel(true, Singleton<GameManager>.Instance.endlessModeController.dataReward, index);
        }
        else
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.None, Localization.Get(keyNotenoughTime), TypeButtonPopup.Blue);
        }


    }
    private void SetAniBtnUpgrade(bool isClaim)
    {
        aniBox.SetBool("isUpgrade", isClaim);
    }
}
