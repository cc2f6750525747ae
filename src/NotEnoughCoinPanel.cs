using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game notice that the player has too few coins; it only closes.
/// </summary>
public class NotEnoughCoinPanel : UIPopup
{
    [SerializeField] private Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(Close);
    }

    public void Close()
    {
        Singleton<GameController>.Instance.uiController.ShowNotEnoughCoinsPanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
}
