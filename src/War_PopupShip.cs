/*
 * Popup naming the ship a zone needs, with its localized name, message and icon; both buttons just
 * close it.
 */
using UnityEngine;
using UnityEngine.UI;

[Singleton("War/PopupShip")]
public class War_PopupShip : SingletonUIPopupAutoClose<War_PopupShip>
{
    [SerializeField]
    private Text shipTxt;

    [SerializeField]
    private Text informTxt;

    [SerializeField]
    private Image shipImg;

    [SerializeField]
    private Button exitButton;

    [SerializeField]
    private Button okButton;

    private void Awake()
    {
        base.Awake();
        exitButton.onClick.AddListener(() =>
        {
            Show(false);
        });
        okButton.onClick.AddListener(() =>
        {
            Show(false);
        });
    }
    
    /// <summary>
    /// idShip indexes the ship data list directly, so it must be a valid index. The stored name is
    /// a localization key, so it goes through Localization.Get before being shown and inserted into
    /// the message.
    /// </summary>
    public void SetShipType(int idShip)
    {
        var ship = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShip].name;
        var shipName = Localization.Get(ship);
        shipTxt.text = shipName;
        Debug.Log(LocalizePvp.need_ship);
        informTxt.text = string.Format(LocalizePvp.need_ship, shipName);

        shipImg.sprite = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShip].icon;
    }
}
