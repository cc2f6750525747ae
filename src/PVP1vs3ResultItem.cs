/*
 * Fills one row of the four-player result screen from a PVPResult1vs3ItemData: name, avatar, ship,
 * score, bonus and reward deltas, plus a background and highlight that mark the local player's
 * row. setInfo does all the work, using _setText for signed numbers and setColor to tint the three
 * reward texts.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class PVP1vs3ResultItem : MonoBehaviour
{
    public Text name;
    public Image avatar;

    [SerializeField]
    private ElementShipProfile elementShip;
    public Text score;
    public Text luckyScore;
    public Text pvpPoint;
    public Text medal;
    public Text money;
    public Image bg;
    public Text moneyLabel;
    public Image moneyIcon;
    public GameObject light;

    public void setInfo(PVPResult1vs3ItemData item)
    {
        name.text = item.playerInfo.name;
        // An empty URL picks a built-in avatar by index from the pooled list. Otherwise the sprite
        // is fetched and set in the callback, so the previous image stays until loading finishes.
        if (string.IsNullOrEmpty(item.playerInfo.avatarUrl))
        {
            avatar.sprite = Singleton<GameManager>.Instance.objectPooler.listAvatar[item.playerInfo.avatar];
        }
        else
        {
            SpriteLoader.GetSprite(item.playerInfo.avatarUrl, (spr) =>
            {
                avatar.sprite = spr;
            }, null);
        }
        

        int rareShip = 0;

        // The local player's ship rarity comes from the profile; any other player's is derived
        // from ship type and level.
        if(!item.isMe)
        {
            rareShip = Helper.GetRareOldVersion((byte)item.playerInfo.shipType, item.playerInfo.shipLevel);
        }
        else
        {
            rareShip = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)item.playerInfo.shipType);
        }

        elementShip.SetLayout(rareShip, (byte)item.playerInfo.shipType, item.playerInfo.shipLevel, item.playerInfo.skin);
        // FAIL_SCORE is a marker value and is shown as the localized failed text, not as a number.
        if(item.score == PvP_PlayerManager.FAIL_SCORE)
        {
            score.text = LocalizePvp.failed;
        }
        else
        {
            score.text = "" + item.score;
        }
            

        if(item.luckyScore > 0)
        {
            luckyScore.text = "+" + item.luckyScore;
        }
        else
        {
            luckyScore.text = "";
        }
        _setText(pvpPoint, item.pvpPoint);
        _setText(medal, item.medal);
        _setText(money, item.money);

        if(item.isMe)
        {
            bg.sprite = Singleton<PvpSprite>.Instance.meBg;
            light.SetActive(true);
        }
        else
        {
            bg.sprite = Singleton<PvpSprite>.Instance.oppBg;
            light.SetActive(false);
        }

        // Money types other than Coin and Diamond leave the label and icon as they were.
        if(item.typeMoney == TypeMoney.Coin)
        {
            moneyLabel.text = LocalizePvp.lb_coins;
            moneyIcon.sprite = Singleton<PvpSprite>.Instance.coinSprite;
        }
        else if(item.typeMoney == TypeMoney.Diamond)
        {
            moneyLabel.text = LocalizePvp.lb_diamonds;
            moneyIcon.sprite = Singleton<PvpSprite>.Instance.diamondSprite;
        }

        // Zero counts as a loss here: a pvpPoint of 0 or below tints all three reward texts red.
        if(item.pvpPoint <= 0)
        {
            setColor(Singleton<PvpSprite>.Instance.red);
        }
        else
        {
            setColor(Singleton<PvpSprite>.Instance.green);
        }
        
    }

    private void setColor(Color color)
    {
        pvpPoint.color = color;
        money.color = color;
        medal.color = color;
    }

    /// <summary>
    /// A plus is added only for positive numbers: 5 becomes "+5", 0 stays "0", and -3 already
    /// carries its own minus sign.
    /// </summary>
    private void _setText(Text text, int number)
    {
        if (number > 0)
        {
            text.text = "+" + number;
        }
        else
        {
            text.text = "" + number;
        }
    }
}
