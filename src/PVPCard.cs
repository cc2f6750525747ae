/*
 * Builds a player card showing name, rank, win rate, avatar, ship and flag, and for an opponent
 * card flips between a placeholder and the real details. PVPCard holds two serialized panels:
 * PVPCard_PlayerInfo fills the detail widgets, and PVPCard_Anonymous holds the placeholder. Show
 * and Hide squash the card's X scale to zero, swap the visible panel at that midpoint, then scale
 * it back. ShowNoEffect and HideNoEffect swap the panels at once. PVPRoomInfo is static state that
 * the result screens read for the room's money type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using SkyForce;

[Serializable]
public class PVPCard_PlayerInfo
{
    public GameObject container;
    public Text name;
    public Image avatar;
    public Text rank;
    public Text winRate;
    public Image rankImg;
    public Text shipName;
    public FlagLoader flagLoader;

    [SerializeField]
    private ElementShipProfile shipProfile;

    public void SetPlayerInfo(PlayerInfo playerInfo, bool isCompetitor)
    {
        name.text = playerInfo.name;
        rank.text = PVPRankHelper.getRankTxt(playerInfo.rank) + " " + PVPRankHelper.getLevelRankTxt(playerInfo.rank);
        // Win rate is stored as a fraction. For example, 0.625 gives Math.Round(62.5), which
        // rounds to even as 62 and is shown as "62%".
        winRate.text = "" + Math.Round(playerInfo.winRate * 100) + "%";
        // The rank's enum value indexes rankSprites, so that list must have an entry for every
        // rank.
        rankImg.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)playerInfo.rank];
        if (string.IsNullOrEmpty(playerInfo.avatarUrl))
        {            
            avatar.sprite = Singleton<GameManager>.Instance.objectPooler.listAvatar[playerInfo.avatar];
        }
        else
        {
            SpriteLoader.GetSprite(playerInfo.avatarUrl, (spr) =>
            {
                avatar.sprite = spr;
            }, null);
        }

        var shipTypeName = playerInfo.shipType.ToString();
        // The eight-letter "Aircraft" suffix is removed from the enum name, so a type named
        // XAircraft is shown as X.
        if (shipTypeName.EndsWith("Aircraft"))
        {
            shipTypeName = shipTypeName.Substring(0, shipTypeName.Length - 8);
        }
        shipName.text = shipTypeName;


        int rareShip = 0;

        

        // An opponent's rarity is derived from ship type and level; the local player's comes from
        // the profile.
        if (isCompetitor)
        {
            rareShip = Helper.GetRareOldVersion((byte)playerInfo.shipType, playerInfo.shipLevel);
        }
        else
        {
            rareShip = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)playerInfo.shipType);
        }

        shipProfile.SetLayout(rareShip, (byte)playerInfo.shipType, playerInfo.shipLevel, playerInfo.skin);
        // The flag is not loaded in this call but after a 0.05-second timer, and only when a
        // FlagLoader is assigned.
        if (flagLoader != null)
            Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(_ =>
            {
                flagLoader.LoadFlag(playerInfo.countryCode);
            });
    }

    public void ActiveLight(bool isActive)
    {
        shipProfile.SetActiveLight(isActive);
    }
}

[Serializable]
public class PVPCard_Anonymous
{
    public GameObject container;
    public Image bg;
    public Image anonymous;
    public Sprite AnonymousSprite;
    public Sprite QuestionMarkSprite;
}

public class PVPCard : MonoBehaviour
{
    public Image frame;
    public Image avatarFrame;

    public PVPCard_PlayerInfo playerInfo;
    public PVPCard_Anonymous anonymous;

    public bool isOpponent;

    private Tween showTween;
    private Tween hideTween;

    void Start()
    {
        // Whether a placeholder panel is assigned decides the card's role. An opponent card starts
        // with the placeholder shown and the details hidden.
        if (anonymous.container != null)
        {
            isOpponent = true;
            anonymous.container.SetActive(true);
            playerInfo.container.SetActive(false);
        }
        else
        {
            isOpponent = false;
        }
    }

    public void Show(PlayerInfo info)
    {
        if (isOpponent)
        {
            // The flag is reset to "unknown" before the flip; SetPlayerInfo loads the real country
            // afterwards.
            if (playerInfo.flagLoader != null)
                playerInfo.flagLoader.LoadFlag("unknown");
            // A running hide is killed so that its completion callback cannot swap the panels back
            // after this show.
            if (hideTween != null)
            {
                hideTween.Kill();
                hideTween = null;
            }

            showTween = transform.DOScaleX(0, 0.15f).SetEase(Ease.InSine).OnComplete(() =>
            {
                anonymous.container.SetActive(false);
                playerInfo.container.SetActive(true);
                // The details are filled while the card is edge-on, at X scale 0, so the swap is
                // not visible.
                playerInfo.SetPlayerInfo(info, isOpponent);

                showTween = transform.DOScaleX(1, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    showTween = null;
                });
            });

        }
        else
        {
            playerInfo.SetPlayerInfo(info, isOpponent);
        }
    }

    public void Hide()
    {
        if (showTween != null)
        {
            showTween.Kill();
            showTween = null;
        }

        // This mirrors Show. A running show is killed first so that its callbacks cannot reopen
        // the details mid-hide.
        hideTween = transform.DOScaleX(0, 0.15f).SetEase(Ease.InSine).OnComplete(() =>
        {
            playerInfo.container.SetActive(false);
            anonymous.container.SetActive(true);

            hideTween = transform.DOScaleX(1, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                hideTween = null;
            });
        });
    }

    public void ShowNoEffect(PlayerInfo info)
    {
        if (isOpponent)
        {
            anonymous.container.SetActive(false);
            playerInfo.container.SetActive(true);
            playerInfo.SetPlayerInfo(info, isOpponent);
        }
        else
        {
            playerInfo.SetPlayerInfo(info, isOpponent);
        }
    }

    public void HideNoEffect()
    {
        if (isOpponent)
        {
            playerInfo.container.SetActive(false);
            anonymous.container.SetActive(true);
        }
    }
}

public class PVPRoomInfo
{
    public static SkyForce.TypeMoney typeMoney;
    public static int n;
}
