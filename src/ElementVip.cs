/*
 * Shows the player's VIP level and progress, using listDiamondsVip thresholds indexed by the
 * current level. Level 8 is treated as the maximum and uses the previous threshold. SetupVip reads
 * profilePlayer, which only SetLayout assigns, so SetLayout must run first.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementVip : MonoBehaviour
{
    [SerializeField] private GameObject objNoVip;
    [SerializeField] private GameObject objVip;
    [SerializeField] private Text txtSuggestVip;
    [SerializeField] private Text txtCountDiamonds;
    [SerializeField] private Text txtVip;
    [SerializeField] private Image imgProgressVip;
    private Profile profilePlayer;

    public void SetLayout()
    {
        profilePlayer = Singleton<GameManager>.Instance.profileUser;
        objVip.SetActive(true);
        objNoVip.SetActive(false);
        var typeVip = (int)profilePlayer.GetTypeVip();
        txtVip.text = string.Format("VIP {0}", typeVip);
        float t;
        // Below level 8 the threshold at index typeVip is the target for the next level, and the
        // hint shows how many diamonds are still needed.
        if (typeVip < 8)
        {
            txtSuggestVip.text = string.Format(Localization.Get("lb_vip"),
                Singleton<GameManager>.Instance.dataVip.listDiamondsVip[typeVip] - profilePlayer.GetNumberDiamondsBought(), typeVip + 1);
            txtCountDiamonds.text = string.Format("{0}/{1}", profilePlayer.GetNumberDiamondsBought(),
                Singleton<GameManager>.Instance.dataVip.listDiamondsVip[typeVip]);
            // decimal.Divide gives the fraction, which is clamped to 1 below. Example: 150 bought
            // against a 300 threshold fills half the bar.
            t = (float)decimal.Divide(profilePlayer.GetNumberDiamondsBought(), Singleton<GameManager>.Instance.dataVip.listDiamondsVip[typeVip]);
        }
        else
        {
            txtSuggestVip.text = Localization.Get("lb_max_vip");
            txtCountDiamonds.text = string.Format("{0}/{1}", profilePlayer.GetNumberDiamondsBought(),
                Singleton<GameManager>.Instance.dataVip.listDiamondsVip[typeVip - 1]);
            t = (float)decimal.Divide(profilePlayer.GetNumberDiamondsBought(), Singleton<GameManager>.Instance.dataVip.listDiamondsVip[typeVip - 1]);
        }
        t = t <= 1 ? t : 1;
        imgProgressVip.fillAmount = t;
    }

    /// <summary>
    /// Finds the first threshold that is greater than the diamonds bought and sets the VIP level to
    /// its index (i - 1, then + 1). If no threshold is greater, the level stays 8. Example:
    /// thresholds 100, 500, 1000 and 600 bought gives index 2, so VIP 2, while 50 bought gives VIP
    /// 0.
    /// </summary>
    public void SetupVip()
    {
        int levelVip = 8;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataVip.listDiamondsVip.Count; i++)
        {
            if (profilePlayer.GetNumberDiamondsBought() < Singleton<GameManager>.Instance.dataVip.listDiamondsVip[i])
            {
                levelVip = i - 1;
                break;
            }
        }
        int vip = levelVip == 8 ? levelVip : levelVip + 1;
        DebugCustom.LogEditor("vip" + vip);
        profilePlayer.SetTypeVip(vip);

    }
}
