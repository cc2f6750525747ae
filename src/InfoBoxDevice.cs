/*
 * On Start, wires the button so that a click asks uiDevices to show the device info box.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBoxDevice : MonoBehaviour
{
    [SerializeField] Button btnClick;

    private void Start()
    {
        btnClick.onClick.AddListener(OnClickBtnInfo);
    }

    void OnClickBtnInfo()
    {
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowInfoBoxDevice(true);
    }
}
