/*
 * Drives one player's row on the PVP match HUD: name, flag, ship picture, score text, an HP bar
 * and short-lived item icons. setPlayerInfo fills the fixed parts once, while setScore, setFailed,
 * SetHp and SetItem are called repeatedly during play. Start hides all five item icons, so
 * afterwards only SetItem and DisableShield change them.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PVPPlayer : MonoBehaviour
{
    [SerializeField] private Text name;
    [SerializeField] private Text score;
    [SerializeField] private Image hp;
    [SerializeField] private GameObject Shield;
    [SerializeField] private GameObject Magnet;
    [SerializeField] private GameObject Health;
    [SerializeField] private GameObject Pow;
    [SerializeField] private GameObject LevelPlus;
    [SerializeField] private FlagLoader flagLoader;
    [SerializeField] private ElementShipProfile elementShip;

    private Vector3 posScale = new Vector3(1.2f, 1.2f, 1.2f);

    void Start()
    {
        Shield.SetActive(false);
        Magnet.SetActive(false);
        Health.SetActive(false);
        Pow.SetActive(false);
        LevelPlus.SetActive(false);
    }

    public void setPlayerInfo(PlayerInfo playerInfo, bool isMe)
    {
        name.text = playerInfo.name;        
        // The local player's rarity comes from their own profile, and other players' rarity is
        // derived from ship type and level.
        int shipRare = 0;
        if (isMe)
        {
            shipRare = GameManager.Instance.profileUser.GetCurrentRareShip((byte)playerInfo.shipType);
        }
        else
        {
            shipRare = Helper.GetRareOldVersion((byte)playerInfo.shipType, playerInfo.shipLevel);
        }
        elementShip.SetLayout(shipRare, (byte)playerInfo.shipType, playerInfo.shipLevel, playerInfo.skin);
        // Flag loading is put off 0.05 seconds on a UniRx timer, so it runs after this call
        // returns. The subscription is not tied to this object's lifetime.
        Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(delegate (long i)
        {
            flagLoader.LoadFlag(playerInfo.countryCode);
        });
    }

    public void setScore(int score)
    {
        this.score.text = string.Empty + score;
    }

    public void setFailed()
    {
        score.text = LocalizePvp.failed;
    }

    /// <summary>
    /// hp is written straight into the bar's horizontal scale, so 1 shows a full bar and 0.25 shows
    /// a quarter.
    /// </summary>
    public void SetHp(float hp)
    {
        this.hp.transform.SetLocalScaleX(hp);
    }

    public void SetItem(SkyForce.TypeItem typeItem, float time = 2f)
    {
        GameObject item = null;
        switch (typeItem)
        {
            case SkyForce.TypeItem.Shield:
                item = Shield;
                break;
            case SkyForce.TypeItem.Magnet:
                item = Magnet;
                break;
            case SkyForce.TypeItem.Health:
                item = Health;
                break;
            case SkyForce.TypeItem.Pow:
                item = Pow;
                break;
            case SkyForce.TypeItem.LevelPlus:
                item = LevelPlus;
                break;
            default:
                break;
        }
        // Types without a matching icon leave item null, and then nothing happens. Otherwise the
        // icon pops to 1.2 scale over 0.15 s, returns to 1 over another 0.15 s, and hides after
        // time seconds (2 by default). AddTo disposes the timer if this object is destroyed first.
        if (item != null)
        {
            item.SetActive(true);
            item.transform.DOScale(posScale, 0.15f).OnComplete(() =>
            {
                item.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);            
            });
            Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(delegate (long i)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }).AddTo(gameObject);
        }
    }

    public void DisableShield()
    {
        Shield.SetActive(false);
    }
}
