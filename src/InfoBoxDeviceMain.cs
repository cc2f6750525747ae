/*
 * On Start, wires the close button so that a click asks uiDevices to hide the device info box.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBoxDeviceMain : UIPopup
{
    [SerializeField] Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickBtnClose);
    }

    void OnClickBtnClose()
    {
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowInfoBoxDevice(false);
    }
}
