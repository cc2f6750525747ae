/*
 * Shows a daily premium reward screen. Init grants each reward in a list through the IAP
 * controller, shows the day number, and animates diamond and energy icons toward the top bar. The
 * claim button only hides the panel, because Init has already granted the rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;
public class PremiumPanel : UICanvas
{
    [SerializeField]
    private Text txtDay;

    [SerializeField]
    private Text txtTitle;

    [SerializeField]
    private Button btnClaim;

    [SerializeField]
    private Transform transDiamond;

    [SerializeField]
    private Transform transEnergy;

    void Start()
    {
        btnClaim.onClick.AddListener(OnClickClaim);
    }

    /// <summary>
    /// Passes straight to the base Show with no extra work.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
    }

    /// <summary>
    /// Reads rewards from the daily premium config and tags them as "iap". It then increments and
    /// saves the stored day counter before showing it: a stored 3 is saved and shown as day 4.
    /// </summary>
    void Init()
    {
        List<RewardIap> listReward = Singleton<GameManager>.Instance.iapConfig.dailyPremium.listRewardPack;
        for (int j = 0; j < listReward.Count; j++)
        {
            Singleton<GameManager>.Instance.iapController.SetRewardPurchase(listReward[j], "iap");
        }

        int day = Singleton<PlayerDataManager>.Instance.GetNumerDailyPremium();
        day++;
        Singleton<PlayerDataManager>.Instance.SaveNumberDayPremium(day);
        txtDay.text = string.Format(Localization.Get("lb_day"), day);
        ShowAniMoveItem();
    }

    /// <summary>
    /// Grants the given rewards under the title text and shows _day + 1 without saving anything, so
    /// a caller passing 0 shows day 1.
    /// </summary>
    public void Init(int _day, List<RewardIap> listReward, string name)
    {
        txtTitle.text = name;
        for (int j = 0; j < listReward.Count; j++)
        {
            Singleton<GameManager>.Instance.iapController.SetRewardPurchase(listReward[j], name);
        }

        int day = _day + 1;
        txtDay.text = string.Format(Localization.Get("lb_day"), day);
        ShowAniMoveItem();
    }

    void ShowAniMoveItem()
    {
        // Each animation starts at this panel's diamond or energy anchor and ends at the matching
        // top-bar icon.
        StartCoroutine(Helper.RunAniMoveItem(SkyForce.TypeMoveItem.Diamond, transDiamond.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond(), 0));
        StartCoroutine(Helper.RunAniMoveItem(SkyForce.TypeMoveItem.Enegry, transEnergy.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy(), 0));
    }

    void OnClickClaim()
    {
        Singleton<UIMainMenuController>.Instance.ShowPremiumReward(false);
    }
}
