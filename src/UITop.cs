/*
 * Top bar showing coin, energy and diamond counts read from the player profile. It fills all three
 * whenever it is shown, and while it exists it listens for EventUpdateUITop through EventManager
 * to refresh a single value.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITop : UICanvas
{
    [SerializeField]
    private Text txtEnergy;
    [SerializeField]
    private Text txtCoin;
    [SerializeField]
    private Text txtDiamond;

    /// <summary>
    /// Removed again in OnDestroy, so the manager does not keep calling a destroyed bar.
    /// </summary>
    private void Start()
    {
        EventManager.Instance.AddListener<EventUpdateUITop>(OnUpdateUiTop);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventUpdateUITop>(OnUpdateUiTop);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (_isShown)
        {
            SetInfo();
        }
    }

    private void SetInfo()
    {
        UpdateUiCoin(Singleton<GameManager>.Instance.profileUser.GetCoin());
        UpdateUiEnegry(Singleton<GameManager>.Instance.profileUser.GetEnergy());
        UpdateUiDiamond(Singleton<GameManager>.Instance.profileUser.GetDiamond());

    }

    private void UpdateUiEnegry(int energy)
    {
        txtEnergy.text = energy.ToString();
    }

    private void UpdateUiCoin(int coin)
    {
        txtCoin.text = coin.ToString();
    }

    private void UpdateUiDiamond(int diamond)
    {
        txtDiamond.text = diamond.ToString();
    }

    /// <summary>
    /// Only COIN and DIAMOND are handled, and any other type leaves the labels unchanged. Values
    /// are re-read from the profile, not taken from the event.
    /// </summary>
    void OnUpdateUiTop(EventUpdateUITop data)
    {
        switch (data.type)
        {
            case TypeUITop.COIN:
                UpdateUiCoin(Singleton<GameManager>.Instance.profileUser.GetCoin());
                break;
            case TypeUITop.DIAMOND:
                UpdateUiDiamond(Singleton<GameManager>.Instance.profileUser.GetDiamond());
                break;
        }
    }
}
