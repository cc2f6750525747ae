/*
 * Shows one AE slot as unlocked when the player's AE level for its id is above zero. It picks the
 * matching enabled or disabled sprite and ties the button's interactability to the SetBtnSelect
 * argument.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementAE : ElementShip
{
    [SerializeField]
    Button btn;
    public override void SetInfo(int idAE)
    {
        this.id = idAE;
        int data = Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(idAE);
        isUnlock = data <= 0 ? false : true;

        SetStateImageShip(isUnlock, id);
    }
    protected override void SetStateImageShip(bool isUnlock, int id)
    {
        // The id indexes both sprite arrays, so each array needs an entry for every id shown.
        imgShip.sprite = isUnlock ? Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAELobby.imgEnableAE[id] : Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAELobby.imgDisableAE[id];
        imgShip.SetNativeSize();
    }
    public override void SetBtnSelect(bool isDisable)
    {
        base.SetBtnSelect(isDisable);
        btn.interactable = isDisable;

    }

}
