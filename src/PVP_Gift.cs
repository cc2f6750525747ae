/*
 * Displays one PVP reward tier. SetReward writes the six resource counts, and setReceivedGift
 * switches the icons between normal and grey sprites and toggles the check marks.
 * runReceivedGiftEffect animates the same switch for a reward that was just claimed. All sprites
 * come from the PvpSprite singleton.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PVP_Gift : MonoBehaviour {
    public Text nCoin;
    public Text nDiamond;
    public Text nGas;
    public Text nGear;
    public Text nMedal;
    public Text nNut;
    public Image coin;
    public Image diamond;
    public Image gas;
    public Image gear;
    public Image medal;
    public Image nut;
    public GameObject[] checks;

    public void SetReward(PVPConfigRewardItem rewardItem)
    {
        // Concatenating with string.Empty turns each count into its default decimal text.
        nCoin.text = string.Empty + rewardItem.nCoin;
        nDiamond.text = string.Empty + rewardItem.nDiamond;
        nGas.text = string.Empty + rewardItem.nGas;
        nGear.text = string.Empty + rewardItem.nGear;
        nMedal.text = string.Empty + rewardItem.nMedal;
        nNut.text = string.Empty + rewardItem.nNut;
    }

    public void setReceivedGift(bool isReceived)
    {
        if (isReceived)
        {
            coin.sprite = Singleton<PvpSprite>.Instance.coin_grey;
            diamond.sprite = Singleton<PvpSprite>.Instance.diamond_grey;
            gas.sprite = Singleton<PvpSprite>.Instance.gas_grey;
            gear.sprite = Singleton<PvpSprite>.Instance.gear_grey;
            medal.sprite = Singleton<PvpSprite>.Instance.medal_grey;
            nut.sprite = Singleton<PvpSprite>.Instance.nut_grey;
            // The check marks are shown only in the received state and hidden otherwise.
            foreach (GameObject go in checks)
            {
                go.SetActive(true);
            }
        }
        else
        {
            coin.sprite = Singleton<PvpSprite>.Instance.coin;
            diamond.sprite = Singleton<PvpSprite>.Instance.diamond;
            gas.sprite = Singleton<PvpSprite>.Instance.gas;
            gear.sprite = Singleton<PvpSprite>.Instance.gear;
            medal.sprite = Singleton<PvpSprite>.Instance.medal;
            nut.sprite = Singleton<PvpSprite>.Instance.nut;
            foreach (GameObject go in checks)
            {
                go.SetActive(false);
            }
        }
    }

    public void runReceivedGiftEffect(Action completeAction = null)
    {
        float duration = 0.2f;
        foreach (GameObject go in checks)
        {
            go.SetActive(true);
            // From() makes each check start at scale 2 and fully transparent, then settle to its
            // current scale and alpha, both easing in over 0.2 seconds.
            go.transform.DOScale(2, duration).From().SetEase(Ease.InSine);
            go.GetComponent<Image>().DOFade(0, duration).From().SetEase(Ease.InSine);
        }
        // The timer matches the tween length, so the icons turn grey and completeAction runs once
        // the checks have landed. The checks stay active afterwards.
        Observable.Timer(System.TimeSpan.FromSeconds(duration)).Subscribe((i) =>
        {
            coin.sprite = Singleton<PvpSprite>.Instance.coin_grey;
            diamond.sprite = Singleton<PvpSprite>.Instance.diamond_grey;
            gas.sprite = Singleton<PvpSprite>.Instance.gas_grey;
            gear.sprite = Singleton<PvpSprite>.Instance.gear_grey;
            medal.sprite = Singleton<PvpSprite>.Instance.medal_grey;
            nut.sprite = Singleton<PvpSprite>.Instance.nut_grey;
            if (completeAction != null) completeAction();
        });
    }
}
