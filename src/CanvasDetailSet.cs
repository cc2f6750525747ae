/*
 * Shows a device set's pieces, flagging each piece as equipped or not from a parallel array, and
 * passes the same array on to the set summary panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasDetailSet : UIPopup
{
    [SerializeField]
    private List<ElementDetailSet> listElementDetailSet;

    [SerializeField]
    private ElementInfoSet infoSet;

    [SerializeField]
    private Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
    }

    public void SetInfo(int idSet, int[] numberDeviceEquipped)
    {
        for (int i = 0; i < listElementDetailSet.Count; i++)
        {
            // The array is read by element position, so it needs at least as many entries as
            // listElementDetailSet; only a value of exactly 1 counts as equipped.
            if (numberDeviceEquipped[i] == 1)
            {
                listElementDetailSet[i].SetInfo(i, idSet, true);
            }
            else
            {
                listElementDetailSet[i].SetInfo(i, idSet, false);
            }
        }

        infoSet.SetInfoSet(idSet, numberDeviceEquipped);
    }

    public void OnClickClose()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasSetDetail(false, null);
    }
}
