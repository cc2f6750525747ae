/*
 * Shows the outcome of combining devices: the success or failure title with matching background
 * and light sprites, the resulting device's icon for its catalog, and its attack, health and
 * localized name. Closing asks the devices UI controller to hide it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasResultCombine : UICanvas
{
    [SerializeField]
    private List<ElementDevice> listIconDisplayInfo;

    [SerializeField]
    private Image imgBgIcon;

    [SerializeField]
    private Image lightIcon;

    [SerializeField]
    private List<Sprite> sprGgIcon;

    [SerializeField]
    private List<Sprite> sprlightIcon;

    [SerializeField]
    private Text txtAtk, txtHp, txtName;

    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private GameObject objTitleSuccess;

    [SerializeField]
    private GameObject objTitleFail;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
    }

    public void SetInfo(int idCatalog, BaseInfoDevice info, bool isSucess)
    {
        objTitleFail.SetActive(!isSucess);
        objTitleSuccess.SetActive(isSucess);

        // Index into both sprite lists: 0 on success, 1 on failure, so each list needs two entries
        // with the success sprite first.
        int u = 1;
        if (isSucess)
        {
            u = 0;
        }

        imgBgIcon.sprite = sprGgIcon[u];
        lightIcon.sprite = sprlightIcon[u];

        // Hides every catalog icon before showing only the one at the catalog index.
        for (int i = 0; i < listIconDisplayInfo.Count; i++)
        {
            listIconDisplayInfo[i].gameObject.SetActive(false);
        }

        listIconDisplayInfo[idCatalog].SetInfo(info, true);
        listIconDisplayInfo[idCatalog].gameObject.SetActive(true);

        // Level-scaled stats from the star tier: with hpStart 300, ratioHp 20 and level 2, hp is
        // 300 + 1 * 20 = 320.
        int atk = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].atkStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioAtk;
        int hp = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].hpStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioHp;
        txtAtk.text = atk.ToString();
        txtHp.text = hp.ToString();
        txtName.text = Localization.Get(GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].nameDevice);
    }

    public void OnClickClose()
    {
        UIMainMenuController.Instance.uiDevices.ShowResultCombine(false, 0, null, false);
    }
}
