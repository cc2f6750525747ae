/*
 * Popup describing a ship earned at a level. SetLayout picks the PvE or PvP unlock text by mode
 * and fills in the level, the icon and the localized ship name. Closing reports back through
 * UIMainMenuController with zeroed arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoRewardShip : UIPopup
{
    [SerializeField] private Text txtDescription;
    [SerializeField] private Text txtNameShip;
    [SerializeField] private Text txtLvl;
    [SerializeField] private Image iconShip;
    [SerializeField] private Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(OnClickBtnClose);
    }

    public void SetLayout(int mode, int idAircraft, int lvl)
    {
        // Mode 0 uses the PvE key and any other value uses the PvP key; lvl is inserted into
        // either format.
        if (mode == 0)
        {
            txtDescription.text = string.Format(Localization.Get("lb_unlock_air"), lvl);
        }
        else
        {
            txtDescription.text = string.Format(Localization.Get("lb_unlock_air_1"), lvl);
        }

        txtLvl.text = string.Format("Level {0}", lvl);
        iconShip.sprite = GameManager.Instance.dataUI.spriteShipEnable[idAircraft];
        txtNameShip.text = Localization.Get(GameManager.Instance.dataLevelPlayer.listPlayerData[idAircraft].name) ;

    }

    private void OnClickBtnClose()
    {
        UIMainMenuController.Instance.ShowPopupInfoRewardShip(false, 0, 0, 0);
    }
}
