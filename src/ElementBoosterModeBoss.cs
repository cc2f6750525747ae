/*
 * Shows one booster's price and owned count in a UI row and sells single units of it for coins.
 * Setup reads the price from player data and the owned count from the user profile for the
 * configured booster type, then offers the buy button only while the count is below maxCount. A
 * buy click checks coins, deducts the price, adds one booster and calls Setup again so labels and
 * button state refresh; with too few coins it opens the not-enough-coins panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementBoosterModeBoss : MonoBehaviour
{
    [SerializeField] public Text txtPriceOn;
    [SerializeField] public Text txtPriceOff;
    /// <summary>
    /// Assigned only by Setup and read by OnClickBtnBuy, so Setup must have run before the first
    /// click.
    /// </summary>
    IntProfile priceBooster;
    [SerializeField] private Text txtCount;
    [SerializeField] private Text txtCountCurrent;
    [SerializeField] private Button btnBuy;
    [SerializeField] private GameObject objBtnDisable;
    [SerializeField] private TypeBooster typeBoosterIngame;
    int count;
    /// <summary>
    /// Purchase cap: at or above this count the buy button is hidden and the disabled placeholder
    /// is shown.
    /// </summary>
    int maxCount = 3;

    // Start is called before the first frame update
    void Start()
    {
        // The listener is added once here; Setup can run many times without adding more.
        btnBuy.onClick.AddListener(OnClickBtnBuy);
    }

    public void Setup()
    {
        switch (typeBoosterIngame)
        {
            case TypeBooster.Shield:
                priceBooster = new IntProfile(Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield));
                SetupShield();
                break;
            case TypeBooster.Missle:
                // The count is read before the price in this case only, which makes no difference
                // because the two values are independent.
                SetupMissile();
                priceBooster = new IntProfile(Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb));
                break;
            case TypeBooster.Pow:
                priceBooster = new IntProfile(Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.pricePow));
                SetupPow();
                break;
            case TypeBooster.Hp:
                priceBooster = new IntProfile(Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceHp));
                SetupHP();
                break;
            default:
                break;
        }
        txtPriceOn.text = priceBooster.Value + "";
        txtPriceOff.text = priceBooster.Value + "";

        txtCountCurrent.text = "x" + count;

        // The displayed count is clamped to the cap, so count 5 shows "3/3" while txtCountCurrent
        // still shows "x5"; count 2 shows "2/3".
        txtCount.text = (count > maxCount ? maxCount : count) + "/" + maxCount;
        // Example: count 3 gives active false, so objBtnDisable is shown and btnBuy is hidden;
        // count 2 keeps btnBuy visible.
        bool active = count >= maxCount ? false : true;
        objBtnDisable.SetActive(!active);
        btnBuy.gameObject.SetActive(active);
    }

    void SetupShield()
    {
        count = Singleton<GameManager>.Instance.profileUser.GetShield();
    }

    void SetupMissile()
    {
        count = Singleton<GameManager>.Instance.profileUser.GetBomb();
    }

    void SetupPow()
    {
        count = Singleton<GameManager>.Instance.profileUser.getNumberPow();
    }

    void SetupHP()
    {
        count = Singleton<GameManager>.Instance.profileUser.getNumberBoosterHP();
    }

    void OnClickBtnBuy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // The coin balance is checked before any change, so a failed purchase leaves the profile
        // untouched.
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= priceBooster.Value)
        {
            switch (typeBoosterIngame)
            {
                case TypeBooster.Shield:
                    // A negative amount deducts the price, and each booster type passes its own
                    // analytics tag.
                    Singleton<GameManager>.Instance.profileUser.AddCoin(-priceBooster.Value, Analytics.SHIELD);
                    Singleton<GameManager>.Instance.profileUser.AddShield(1);
                    break;
                case TypeBooster.Missle:
                    Singleton<GameManager>.Instance.profileUser.AddCoin(-priceBooster.Value, Analytics.BOMB);
                    Singleton<GameManager>.Instance.profileUser.AddBomb(1);
                    break;
                case TypeBooster.Pow:
                    Singleton<GameManager>.Instance.profileUser.AddCoin(-priceBooster.Value, Analytics.POW);
                    Singleton<GameManager>.Instance.profileUser.AddPow(1);
                    break;
                case TypeBooster.Hp:
                    Singleton<GameManager>.Instance.profileUser.AddCoin(-priceBooster.Value, Analytics.BOOSTER_HP);
                    Singleton<GameManager>.Instance.profileUser.AddBoosterHp(1);
                    break;
                default:
                    break;
            }
            // Re-running Setup refreshes the labels; for example, buying at count 2 reaches 3 and
            // hides the buy button.
            Setup();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true,TypeNotEnough.Coin);
        }
    }
}
