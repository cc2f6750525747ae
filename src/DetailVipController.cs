/*
 * Fills the VIP detail panel with one row per tier and refreshes it after a successful diamond
 * purchase. Init should run once the panel is shown. Purchase events arrive from EventManager,
 * which redraws the summary element and every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetailVipController : MonoBehaviour {
    [SerializeField] private List<ElementDetailVip> listDetailVip;
    [SerializeField] private ElementVip elementVip;

    /// <summary>
    /// The listener is keyed by this exact method delegate, so OnDestroy removes it with the same
    /// method.
    /// </summary>
    private void Start() {
        EventManager.Instance.AddListener<EventPurchaseDiamondSuccess>(OnPurchaseSucess);
    }

    private void OnDestroy() {
        EventManager.Instance.RemoveListener<EventPurchaseDiamondSuccess>(OnPurchaseSucess);
    }

    public void Init() {
        elementVip.SetLayout();
        SetLayout((int)Singleton<GameManager>.Instance.profileUser.GetTypeVip());
    }

    /// <summary>
    /// Row i shows tier i+1 and is marked done when that tier is at or below the current one. With
    /// currentTypeVip 2, rows 0 and 1 are done and row 2 is not.
    /// </summary>
    public void SetLayout(int currentTypeVip) {
        for (int i = 0; i < listDetailVip.Count; i++) {
            bool isDoneVip = (i + 1) <= currentTypeVip ? true : false;
            listDetailVip[i].SetupVip(i + 1, isDoneVip);
        }
    }

    private void OnPurchaseSucess(EventPurchaseDiamondSuccess data) {
        if (data.isSucess) {
            elementVip.SetLayout();
            SetLayout((int)Singleton<GameManager>.Instance.profileUser.GetTypeVip());
        }
    }
}
