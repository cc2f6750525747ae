/*
 * One selectable zone card in the war lobby, driven by its Toggle. The lobby fills it in order
 * with SetConfig, SetTurn and SetShipType. These set the reward, remaining-turn and ship displays
 * and record whether the turns and the ship allow play. Whenever the toggle changes or a ship is
 * set, updateCheck runs. A checked card reports itself through OnSelect and shows its check mark
 * only when both conditions hold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class War_ZoneItem : MonoBehaviour
{
    public Image shipIcon;
    public Image imgRare;
    public Image checkImg;
    public Text turnInfoTxt;
    public Text coinTxt;
    public Text medalTxt;
    public Text zoneTxt;
    public Image zoneBg;

    //Config
    public WarZoneItemConfig config;
    /// <summary>
    /// Set by SetShipType and SetTurn respectively; IsEnable requires both to be true.
    /// </summary>
    public bool isShipEnable;
    public bool isTurnEnable;
    public int idZone;
    public int shipType;

    private Toggle toggle;
    public int turn;

    public Action<War_ZoneItem> OnSelect;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener((isCheck) =>
        {
            updateCheck();
        });
    }

    public bool IsOn()
    {
        return toggle.isOn;
    }

    public bool IsEnable()
    {
        return isShipEnable && isTurnEnable;
    }

    public bool IsShipEnable()
    {
        return isShipEnable;
    }

    public bool IsTurnEnable()
    {
        return isTurnEnable;
    }

    public int getShipType()
    {
        return shipType;
    }

    public bool IsOnAndEnable()
    {
        return IsOn() && IsEnable();
    }

    public void SetConfig(int idZone, WarZoneItemConfig config)
    {
        this.config = config;
        this.idZone = idZone;
        coinTxt.text = "x" + config.coin;
        medalTxt.text = "x" + config.medal;
        if (idZone < Singleton<PvpSprite>.Instance.warZoneBgs.Length)
        {
            zoneBg.sprite = Singleton<PvpSprite>.Instance.warZoneBgs[idZone];
        } else
        {
            Debug.LogError("id zone not exist");
        }
        zoneTxt.text = Helper.GetZoneName(idZone);
    }

    /// <summary>
    /// Needs config from SetConfig first. Below maxTurn, the text shows the turns left over the
    /// maximum in green, so 1 used of 3 gives 2/3. At or above maxTurn, turns are disabled and the
    /// text shows 0 over the turns used in red, so 4 used gives 0/4.
    /// </summary>
    public void SetTurn(int turn)
    {
        this.turn = turn;
        if (turn >= config.maxTurn)
        {
            turnInfoTxt.text = "" + 0 + "/" + turn;
            turnInfoTxt.color = Singleton<ColorManager>.Instance.red;
            isTurnEnable = false;
        } else
        {
            turnInfoTxt.text = "" + (config.maxTurn - turn) + "/" + config.maxTurn;
            turnInfoTxt.color = Singleton<ColorManager>.Instance.green;
            isTurnEnable = true;
        }
    }

    /// <summary>
    /// The turn text colour depends on isTurnEnable, so SetTurn must run first. An available ship
    /// shows its icon and current rarity. An unavailable ship uses the disabled sprite for its type
    /// and greys the text. Ends with updateCheck, so a checked card reports its selection again.
    /// </summary>
    public void SetShipType(int shipType, bool isShipEnable = true)
    {
        this.shipType = shipType;
        this.isShipEnable = isShipEnable;
        if (isShipEnable)
        {
            shipIcon.sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip(shipType);
            int currentRare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(shipType);
            imgRare.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[currentRare];
            if (isTurnEnable)
            {
                turnInfoTxt.color = Singleton<ColorManager>.Instance.green;
            } else
            {
                turnInfoTxt.color = Singleton<ColorManager>.Instance.red;
            }
        }
        else
        {
            shipIcon.sprite = Singleton<GameManager>.Instance.dataUI.spriteShipDisable[shipType];
            imgRare.sprite = Singleton<GameManager>.Instance.dataUI.sprRareDisableShip;
            turnInfoTxt.color = Singleton<ColorManager>.Instance.grey;
        }
        shipIcon.SetNativeSize();
        imgRare.SetNativeSize();
        updateCheck();
    }

    public void updateCheck()
    {
        if (GetComponent<Toggle>().isOn)
        {
            OnCheck();
        }
        else
        {
            OnUnCheck();
        }
    }

    /// <summary>
    /// OnSelect fires whenever a checked card updates, even when the card cannot be played, so the
    /// lobby recomputes the price each time.
    /// </summary>
    public void OnCheck()
    {
        if (IsEnable())
        {
            checkImg.gameObject.SetActive(true);
        }
        else
        {
            checkImg.gameObject.SetActive(false);
        }

        if (OnSelect != null)
        {
            OnSelect(this);
        }
    }

    public void OnUnCheck()
    {
        checkImg.gameObject.SetActive(false);
    }
}
