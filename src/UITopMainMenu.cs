/*
 * Keeps the top bar's coin, diamond and energy counters in step with the user profile and
 * regenerates energy over time. Init wires the buttons and credits energy earned since the saved
 * timestamp through GetEnergy. It then shows the three values and subscribes to update and
 * item-arrival events. SetTextCoin, SetTextDiamond and SetTextEnergy roll the shown number toward
 * a new value with one reusable tween each, while UpdateUITop writes the text at once.
 * TimeCountDownEnergy and GetEnergy share tmpTimeCountDownEnergy and the saved energy timestamp,
 * so the live countdown and the catch-up stay on the same 120-second cycle.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Singleton("CanvasTop")]
public class UITopMainMenu : MonoBehaviour
{
    public Button btnCoin;
    public Button btnDiamond;
    public Button btnEnergy;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtEnergy;
    /// <summary>
    /// Seconds left until the next energy point; reset to a full cycle at max energy and after each
    /// point, and recomputed from the saved timestamp by GetEnergy.
    /// </summary>
    private float tmpTimeCountDownEnergy;
    /// <summary>
    /// Length of one energy regeneration cycle in seconds.
    /// </summary>
    private const float timeCountDownEnergy = 120;
    [SerializeField]
    private Text txtTime;
    [SerializeField]
    private Transform transCoin, transDiamond, transEnergy;
    [SerializeField]
    private List<GameObject> listObjItem;
    private Tweener tweenCoin;
    private Tweener tweenDamond;
    private Tweener tweenEnergy;
    /// <summary>
    /// Values currently shown on screen; the tweens animate from these, so they lag the profile
    /// until a tween finishes.
    /// </summary>
    private IntProfile tmpCoin = new IntProfile(0);
    private IntProfile tmpDiamond = new IntProfile(0);
    private IntProfile tmpEnergy = new IntProfile(0);
    /// <summary>
    /// Unscaled time gathered since the countdown last advanced; it is spent in steps of at least
    /// one second.
    /// </summary>
    private float _timeEnergy;
    private TimeSpan timeSpanEnergy;
    /// <summary>
    /// True while energy is at or above max and the max label is shown, so the label is written
    /// once instead of on every call.
    /// </summary>
    private bool isMax;
    [SerializeField]
    CanvasGroup canvasGroup;


    public void Init()
    {
        btnCoin.onClick.AddListener(OnClickCoin);
        btnDiamond.onClick.AddListener(OnClickDiamond);
        btnEnergy.onClick.AddListener(OnClickEnergy);
        // Regenerated energy is added before the texts are set, so the first display already
        // includes it.
        Singleton<GameManager>.Instance.profileUser.AddEnergy(GetEnergy(Singleton<PlayerDataManager>.Instance.GetTimeEnergy()));
        SetTextCoin(Singleton<GameManager>.Instance.profileUser.GetCoin());
        SetTextDiamond(Singleton<GameManager>.Instance.profileUser.GetDiamond());
        SetTextEnergy(Singleton<GameManager>.Instance.profileUser.GetEnergy());
        EventManager.Instance.AddListener<EventUpdateUITop>(UpdateUITop);
        EventManager.Instance.AddListener<EventAniItemMoveFinish>(PlayAniMoveFinish);

        // Replaces any CanvasGroup assigned in the inspector with the one on this object; the
        // lucky wheel handlers below use it.
        canvasGroup = GetComponent<CanvasGroup>();

        // Blocks clicks on the top bar while the lucky wheel spins and restores them when it
        // stops.
        this.RegisterListener(EventID.LuckyWheelSpining, (sender) =>
        {
            canvasGroup.interactable = false;
        });

        this.RegisterListener(EventID.LuckyWheelStopSpin, (sender) =>
        {
            canvasGroup.interactable = true;
        });
    }

    public void ActiveBGTop(bool isActive)
    {
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventUpdateUITop>(UpdateUITop);
        EventManager.Instance.RemoveListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
    }

    #region Events
    private void OnClickCoin()
    {
        SingletonUIPopup<BuyResourcePopup>.Instance.Show(SkyForce.TypeNotEnoughPopup.Coin, true, false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickEnergy()
    {
        if (Singleton<UIMainMenuController>.Instance != null)
        {
            Singleton<UIMainMenuController>.Instance.OpenPanelShopEnergy();
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickDiamond()
    {
        if (Singleton<UIMainMenuController>.Instance != null)
        {
            // Acts as a toggle: a shown IAP shop is closed, otherwise it is opened; with no
            // UIMainMenuController instance nothing opens, but the click sound still plays.
            if (Singleton<UIMainMenuController>.Instance.shopIAP != null && Singleton<UIMainMenuController>.Instance.shopIAP.isShow)
            {
                Singleton<UIMainMenuController>.Instance.ClosePanelIAP();
            }
            else
            {
                Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
            }
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
    #endregion

    #region UIMainMenu
    public void SetTextCoin(int coin)
    {
        // The tween is built once and kept alive with SetAutoKill(false), so later calls reuse it
        // instead of stacking new tweens on the same label; each step writes the interpolated
        // value into tmpCoin and the text.
        tweenCoin  = tweenCoin ?? DOTween.To(() => tmpCoin.Value, x => { tmpCoin.Value = x; txtCoin.text = tmpCoin.ToString(); }, coin, 0.3f).SetAutoKill(false)
            .OnComplete(() =>
            {
                // On finish the label snaps to the profile's current coin count rather than the
                // requested target, so a change made during the 0.3 second roll is not lost.
                tmpCoin.Value = Singleton<GameManager>.Instance.profileUser.GetCoin();
                txtCoin.text = tmpCoin.ToString();
            });
        // Retargets the tween from what is shown now to the new value, e.g. shown 100 and coin 250
        // rolls 100 to 250 over 0.3 seconds.
        tweenCoin.ChangeStartValue(tmpCoin.Value);
        tweenCoin.ChangeEndValue(coin);
        tweenCoin.Play();
    }

    public void SetTextEnergy(int energy)
    {
        // Same reusable rolling tween as SetTextCoin, applied to energy.
        tweenEnergy  = tweenEnergy ?? DOTween.To(() => tmpEnergy.Value, x => { tmpEnergy.Value = x; txtEnergy.text = tmpEnergy.ToString(); }, energy, 0.3f).SetAutoKill(false)
            .OnComplete(() => 
            {
                tmpEnergy.Value = Singleton<GameManager>.Instance.profileUser.GetEnergy();
                txtEnergy.text = tmpEnergy.ToString();
            });
        tweenEnergy.ChangeStartValue(tmpEnergy.Value);
        tweenEnergy.ChangeEndValue(energy);
        tweenEnergy.Play();
    }

    public void SetTextDiamond(int diamond)
    {
        // Same reusable rolling tween as SetTextCoin, applied to diamonds.
        tweenDamond  = tweenDamond ?? DOTween.To(() => tmpDiamond.Value, x => { tmpDiamond.Value = x; txtDiamond.text = tmpDiamond.ToString(); }, diamond, 0.3f).SetAutoKill(false)
            .OnComplete(() => 
            {
                tmpDiamond.Value = Singleton<GameManager>.Instance.profileUser.GetDiamond();
                txtDiamond.text = tmpDiamond.ToString();
            });
        tweenDamond.ChangeStartValue(tmpDiamond.Value);
        tweenDamond.ChangeEndValue(diamond);
        tweenDamond.Play();
    }

    void UpdateUITop(EventUpdateUITop data)
    {
        // Writes the profile value straight into the label with no animation; tmpCoin and the
        // others are not changed, so the next SetText tween starts from the value it last showed.
        switch (data.type)
        {
            case TypeUITop.COIN:
                txtCoin.text = Singleton<GameManager>.Instance.profileUser.GetCoin().ToString();
                break;
            case TypeUITop.DIAMOND:
                txtDiamond.text = Singleton<GameManager>.Instance.profileUser.GetDiamond().ToString();
                break;
            case TypeUITop.ENERGY:
                txtEnergy.text = Singleton<GameManager>.Instance.profileUser.GetEnergy().ToString();
                break;
            default:
                break;
        }
    }
    
    private void UpdateUICoinTop(GameObject obj)
    {
        SetTextCoin(Singleton<GameManager>.Instance.profileUser.GetCoin());
        PlayAnimationScale(obj);
    }

    private void UpdateUIDiamondTop(GameObject obj)
    {
        SetTextDiamond(Singleton<GameManager>.Instance.profileUser.GetDiamond());
        PlayAnimationScale(obj);
    }

    private void UpdateUIEnergyTop(GameObject obj)
    {
        SetTextEnergy(Singleton<GameManager>.Instance.profileUser.GetEnergy());
        PlayAnimationScale(obj);
    }

    public void TimeCountDownEnergy()
    {
        // At max energy the countdown is held at a full cycle and nothing is added; the label is
        // written only on the call that enters this state.
        if (Singleton<GameManager>.Instance.profileUser.GetEnergy() >= Singleton<GameManager>.Instance.profileUser.maxEnergy)
        {
            if (!isMax)
            {
                isMax = true;
                txtTime.text = Localization.Get("lb_max");
            }
            tmpTimeCountDownEnergy = UITopMainMenu.timeCountDownEnergy;
            return;
        }
        if (isMax)
        {
            isMax = false;
        }

        // Unscaled time keeps the countdown running whatever Time.timeScale is, and it advances
        // only once a second has gathered; it needs a caller that runs each frame to track real
        // time.
        _timeEnergy += Time.unscaledDeltaTime;
        if (_timeEnergy < 1.0f)
        {
            return;
        }

        // Subtracts all the gathered time, e.g. 1.02 seconds takes 120 down to 118.98.
        tmpTimeCountDownEnergy -= _timeEnergy;
        // When the cycle runs out one energy point is added, now is saved as the new base for
        // GetEnergy and the countdown restarts at 120; any overshoot below zero is dropped.
        if (tmpTimeCountDownEnergy <= 0)
        {
            Singleton<GameManager>.Instance.profileUser.AddEnergy(1);
            Singleton<PlayerDataManager>.Instance.SaveTimeEnergy(DateTime.Now.ToString());
            tmpTimeCountDownEnergy = UITopMainMenu.timeCountDownEnergy;
        }
        // Shows the remainder as minutes and seconds, e.g. 100.5 seconds gives 1 and 40.
        timeSpanEnergy = TimeSpan.FromSeconds(tmpTimeCountDownEnergy);
        txtTime.text = Helper.FormatTime(timeSpanEnergy.Minutes, timeSpanEnergy.Seconds);
        _timeEnergy = 0;
    }

    /// <summary>
    /// Cộng năng lượng từ thời điểm hiện tại đến lúc đặt lịch
    /// </summary>
    public int GetEnergy(string stringTimeCheck)
    {
        // Below max energy, counts the full cycles since the saved timestamp; at or above max it
        // only resets the timestamp and countdown and returns 0.
        if (Singleton<GameManager>.Instance.profileUser.GetEnergy() < Singleton<GameManager>.Instance.profileUser.maxEnergy)
        {
            // With no saved timestamp nothing is credited and the countdown is left unchanged.
            if (string.IsNullOrEmpty(stringTimeCheck))
            {
                return 0;
            }

            float remainsTimeCount;
            DateTime dtCurrent = DateTime.Now;
            // DateTime.Parse throws a FormatException if the saved text cannot be read as a date.
            DateTime dtCheck = DateTime.Parse(stringTimeCheck);
            TimeSpan tsMinus = dtCurrent - dtCheck;
            // Seconds into the current cycle, e.g. 500 seconds elapsed gives 500 % 120 = 20.
            remainsTimeCount = (float)tsMinus.TotalSeconds % UITopMainMenu.timeCountDownEnergy;

            int energyAdd;
            // Cycles completed beyond the countdown that was running, truncated to an int; on a
            // first call with the countdown still 0 and 500 seconds elapsed this is 500 / 120 = 4.
            energyAdd = (int)((tsMinus.TotalSeconds - (double)tmpTimeCountDownEnergy) / UITopMainMenu.timeCountDownEnergy);
            // The next point is due after the rest of the current cycle, e.g. 120 - 20 = 100
            // seconds.
            tmpTimeCountDownEnergy = UITopMainMenu.timeCountDownEnergy - (float)remainsTimeCount;
            if (energyAdd > 0)
            {
                // Caps the credit so energy does not pass max, e.g. energy 8, max 10 and 4 earned
                // gives 2.
                energyAdd = (Singleton<GameManager>.Instance.profileUser.GetEnergy() + energyAdd < Singleton<GameManager>.Instance.profileUser.maxEnergy) ? energyAdd : (Singleton<GameManager>.Instance.profileUser.maxEnergy - Singleton<GameManager>.Instance.profileUser.GetEnergy());
                // Saves the start of the current partial cycle, now minus 20 seconds in the
                // example, so the time already spent in it still counts next time; when nothing is
                // earned the timestamp stays as it was.
                Singleton<PlayerDataManager>.Instance.SaveTimeEnergy(dtCurrent.AddSeconds(-remainsTimeCount).ToString());
                return energyAdd;
            }
            return 0;
        }
        // At max energy regeneration pauses, so the base time moves to now.
        Singleton<PlayerDataManager>.Instance.SaveTimeEnergy(DateTime.Now.ToString());
        tmpTimeCountDownEnergy = UITopMainMenu.timeCountDownEnergy;
        return 0;
    }
    #endregion
    #region AnimationMoveItem
    public Vector3 PosIconCoin()
    {
        return transCoin.position;
    }

    public Vector3 PosIconDiamond()
    {
        return transDiamond.position;
    }

    public Vector3 PosIconEnergy()
    {
        return transEnergy.position;
    }

    void PlayAniMoveFinish(EventAniItemMoveFinish data)
    {
        // An idItem at or past the list size is ignored; the same number picks the icon from
        // listObjItem and the resource kind, so the list must be ordered like
        // SkyForce.TypeMoveItem.
        if (listObjItem.Count <= data.idItem)
        {
            return;
        }
        switch ((SkyForce.TypeMoveItem)data.idItem)
        {
            case SkyForce.TypeMoveItem.Coin:
                UpdateUICoinTop(listObjItem[data.idItem]);
                break;
            case SkyForce.TypeMoveItem.Diamond:
                UpdateUIDiamondTop(listObjItem[data.idItem]);
                break;
            case SkyForce.TypeMoveItem.Enegry:
                UpdateUIEnergyTop(listObjItem[data.idItem]);
                break;
            default:
                break;
        }
    }

    void PlayAnimationScale(GameObject obj)
    {
        // Pops the icon to 1.2 times in x and y over 0.1 seconds, then shrinks it back to normal
        // size over 0.05 seconds.
        obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f)
            .OnComplete(() =>
            {
                obj.transform.DOScale(Vector3.one, 0.05f);
            });
    }
    #endregion
    public void UpdateUI()
    {
        // Rewrites the max label when the counter is already in the max state, without checking
        // energy again.
        if (isMax)
        {
            isMax = true;
            txtTime.text = Localization.Get("lb_max");
        }
    }
}
