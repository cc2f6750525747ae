/*
 * Shows one reward type for a boss-mode win and pays it out. Setup picks the sprite by gift type,
 * decides visibility for the two aircraft-related rewards and fills count from the reward table
 * for the given mode index. SaveGift later credits that count to the profile and skips hidden
 * entries, so Setup must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementGiftBossMode : MonoBehaviour
{
    [SerializeField] private Text txtCount;
    [SerializeField] private Image icon;
    [SerializeField] private TypeGift type;
    int zoneSelect;
    IntProfile count = new IntProfile(0);

    public void Setup(int typeMode)
    {
        // The zone value plus one becomes the multiplier used for ordinary rewards, so zone 0
        // gives ×1 and zone 2 gives ×3.
        zoneSelect = Helper.currentZoneIgnoreStar();
        ++zoneSelect;
        icon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)type];
        if (type == TypeGift.PvPCoin)
        {
            // PvPCoin is hidden only when the DarkBat ship level is 0 or less and typeMode is 0;
            // otherwise it shows an amount not scaled by zone.
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((int)TypeAircraft.DarkBatAircraft) <= 0 && typeMode == 0)
            {
                this.gameObject.SetActive(false);
                return;
            }
            this.gameObject.SetActive(true);
            count.Value = Singleton<GameManager>.Instance.rewardBossMode.dictReward[type].counts[typeMode];
            txtCount.text = "x" + count.Value;
            return;
        }
        else if (type == TypeGift.DarkBat)
        {
            // DarkBat uses the opposite condition: it is shown only in that same case, with an
            // unscaled amount.
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((int)TypeAircraft.DarkBatAircraft) <= 0 && typeMode == 0)
            {
                this.gameObject.SetActive(true);
                count.Value = Singleton<GameManager>.Instance.rewardBossMode.dictReward[type].counts[typeMode];
                txtCount.text = "x" + count.Value;
                return;
            } else
            {
                this.gameObject.SetActive(false);
                return;
            }
        }
        // Types missing from the reward table keep their previous count and label.
        if (Singleton<GameManager>.Instance.rewardBossMode.dictReward.ContainsKey(type))
        {
            // Example: a table value of 100 with zoneSelect 3 gives 300.
            count.Value = Singleton<GameManager>.Instance.rewardBossMode.dictReward[type].counts[typeMode] * zoneSelect;
            txtCount.text = "x" + count.Value;
        }
    }

    public void SaveGift()
    {
        // Hidden entries grant nothing, which keeps the PvPCoin and DarkBat visibility rules in
        // effect at payout.
        if (!this.gameObject.activeSelf) return;
        switch (type)
        {
            case TypeGift.Coin:
                Singleton<GameManager>.Instance.profileUser.AddCoin(count.Value, Analytics.LEVEL_WIN_MODE_BOSS);
                // Coins are also added to the GameController's data in addition to the profile.
                Singleton<GameController>.Instance.data.coin += count.Value;
                break;
            case TypeGift.MaterialGear:
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(count.Value);
                break;
            case TypeGift.Nut:
                Singleton<GameManager>.Instance.profileUser.AddNut(count.Value);
                break;
            case TypeGift.Gas:
                Singleton<GameManager>.Instance.profileUser.AddGas(count.Value);
                break;
            case TypeGift.PvPCoin:
                Singleton<GameManager>.Instance.profileUser.AddPvpMedal(count.Value);
                break;
            case TypeGift.DarkBat:
                Singleton<GameManager>.Instance.profileUser.AddFragment(TypeAircraft.DarkBatAircraft, count.Value);
                break;
            default:
                break;
        }
    }
}
