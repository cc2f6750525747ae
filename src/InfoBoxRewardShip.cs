using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward box for a whole aircraft; clicking opens the reward popup for the stored ship, level and
/// mode.
/// </summary>
public class InfoBoxRewardShip : MonoBehaviour
{
    [SerializeField] private Button btnInfo;
    private int _idShip;
    [SerializeField] private Image iconShip;
    private int lvl;
    private int _mode;

    void Start()
    {
        btnInfo.onClick.AddListener(OnClickBtnInfoShip);
    }

    /// <summary>
    /// setinfo for reward ship
    /// </summary>
    /// <param name="idShip"></param>
    /// <param name="lvlReward"></param>
    /// <param name="mode">0 is mode pve, 1 is mode pvp</param>
    public void SetInfo(int idShip, int lvlReward, int mode)
    {
        lvl = lvlReward;
        _mode = mode;
        _idShip = idShip;
        iconShip.sprite = GameManager.Instance.dataUI.spriteShipEnable[idShip];
        iconShip.SetNativeSize();
    }

    private void OnClickBtnInfoShip()
    {
        UIMainMenuController.Instance.ShowPopupInfoRewardShip(true, _idShip, lvl, _mode);
    }
}
