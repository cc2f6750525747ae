/*
 * One benefit line of a VIP tier: its text and a tick sprite that shows whether the tier has been
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementBenefitVip : MonoBehaviour {
    [SerializeField] private Image iconTick = null;
    [SerializeField] private Text txtBenefit = null;
    public void Setup(int typeVip, string benefit, bool isDoneVip = false) {
        txtBenefit.text = benefit;
        // Index 0 picks the reached-tier tick and index 1 the unreached one in
        // dataVip.listSpriteTick.
        int indexColor = (isDoneVip) ? 0 : 1;
        iconTick.sprite = Singleton<GameManager>.Instance.dataVip.listSpriteTick[indexColor];
        iconTick.SetNativeSize();
    }
}
