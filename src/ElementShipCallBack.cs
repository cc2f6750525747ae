/*
 * Fills one ship slot in a selection list. SetInfo reads how many uses the ship has left and greys
 * out the icon, rarity frame and button when none remain, while SetSelected only toggles the
 * highlight. The type field must be set before SetInfo, because every lookup is keyed by it.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ElementShipCallBack : MonoBehaviour
{
    [SerializeField] private Image imgRare;
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text txtLvl;
    [SerializeField] private Text txtRemainingCount;
    [SerializeField] private GameObject objSelected;

    private int remainingCount;
    public TypeAircraft type;

    public void SetInfo(bool isOwned)
    {
        // PH90 is hidden unless PvP ship 4 is owned, and the early return leaves the rest of the
        // slot unfilled.
        if(type == TypeAircraft.PH90 && !Helper.IsOwnedPvPShip(4))
        {
            gameObject.SetActive(false);
            return;
        }

        // A ship that is not owned counts as zero remaining, so it takes the same disabled path as
        // a used-up ship.
        if (isOwned)
        {
            remainingCount = Singleton<PlayerDataManager>.Instance.GetRemainingCountCallBackShip((byte)type);
        } else
        {
            remainingCount = 0;
        }

        imgIcon.sprite = remainingCount > 0 ? Singleton<GameManager>.Instance.dataUI.GetIconShip((byte)type) : Singleton<GameManager>.Instance.dataUI.spriteShipDisable[(int)type];
        imgIcon.SetNativeSize();

        int rare = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip((byte)type);

        if (remainingCount == 0)
        {
            imgRare.sprite = Singleton<GameManager>.Instance.dataUI.sprRareDisableShip;
        }
        else
        {
            imgRare.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[rare];
        }

        GetComponent<Button>().interactable = remainingCount > 0 ? true : false;

        txtLvl.text = string.Format("{0}", Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((byte)type));
        txtRemainingCount.text = string.Format("{0}/{1}", remainingCount, Singleton<GameManager>.Instance.dataUI.numberMax);
    }

    public void SetSelected(bool isSelect)
    {
        objSelected.SetActive(isSelect);
    }
}
