/*
 * Drives the equipment screen for six device slots and their combined stats. Awake sizes the slot
 * cache and wires the buttons, and showing the screen runs SetInfo. SetInfo refreshes notification
 * markers and activates the current ship model. It then reads each slot's device from the user
 * profile and lets every set element inspect the filled slots to add set bonuses. The totals are
 * displayed and saved to the device profile, and the best-equip button depends on the flag cached
 * by the last notification check.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class CanvasEquipDevices : UICanvas
{
    [SerializeField]
    private List<ElementDevice> listCellEquipDevice;

    [SerializeField]
    private List<ElementSetDevice> listSetDevices;

    private List<Button> listBtnSelect;

    /// <summary>
    /// Device in each of the six slots, null where a slot is empty; SetInfoCellEquipped fills it
    /// and the set elements read it.
    /// </summary>
    private BaseInfoDevice[] listInfoDeviceEquipped;

    [SerializeField]
    private Text txtTotalAtk, txtAtkSetBonus;

    [SerializeField]
    private Text txtTotalHp, txtHpSetBonus;

    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Image imgIconShip;

    [SerializeField]
    private GameObject[] listShips;

    /// <summary>
    /// All four are reset in SetInfoCellEquipped; SetInfoSetDevice then adds the set bonus sums.
    /// </summary>
    private int totalAtk, totalHp, totalAtkSetBonus, totalHpSetBonus;

    [SerializeField]
    private Button btnEquippedBest;
    private EquippedBest equippedBestController;
    private bool isBestEquipped;

    [SerializeField]
    private List<GameObject> listObjNotiCell;

    [SerializeField]
    private GameObject objNotiBestEquip;

    [SerializeField]
    private GameObject objDisableEquippedBest;

    protected override void Awake()
    {
        base.Awake();
        // Allocated before Init so the slot cache exists before any refresh can run.
        listInfoDeviceEquipped = new BaseInfoDevice[6];
        Init();
    }

    private void ActiveShip(int idShip)
    {
        HideAll();
        listShips[idShip].SetActive(true);
    }

    private void HideAll()
    {
        for (int i = 0; i < listShips.Length; i++)
        {
            listShips[i].SetActive(false);
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (isShow)
        {
            SetInfo();
        }
        else
        {
            HideAll();
        }
    }

    private void Init()
    {
        listBtnSelect = new List<Button>();
        // Expects at least six cells in listCellEquipDevice, one per slot.
        for (int i = 0; i < 6; i++)
        {
            listBtnSelect.Add(listCellEquipDevice[i].btnSelect);
        }

        for (int i = 0; i < listBtnSelect.Count; i++)
        {
            // Copies the loop counter so each listener keeps its own slot number instead of the
            // shared final value.
            int index = i;
            listBtnSelect[i].onClick.AddListener(() => OnClickSelectDevice(index));
        }

        btnClose.onClick.AddListener(OnClickBtnClose);
        btnEquippedBest.onClick.AddListener(OnClickBtnEquippedBest);

        equippedBestController = new EquippedBest();
    }

    private void CheckNoti()
    {
        //Hide all
        for (int i = 0; i < listObjNotiCell.Count; i++)
        {
            if (listObjNotiCell[i].activeSelf)
            {
                listObjNotiCell[i].SetActive(false);
            }
        }

        if (objNotiBestEquip.activeSelf)
        {
            objNotiBestEquip.SetActive(false);
        }

        // The disabled overlay is shown by default and only removed below when a better setup is
        // found.
        objDisableEquippedBest.SetActive(true);

        //Check Noti
        for (int i = 0; i < 6; i++)
        {
            if (Helper.IsNotiCellEquipDevices(i))
            {
                listObjNotiCell[i].SetActive(true);
            }
        }

        //Check Noti Best Equip
        isBestEquipped = equippedBestController.IsNotiBestEquip();
        // The result stays cached in isBestEquipped, which OnClickBtnEquippedBest checks before
        // acting.
        if (isBestEquipped)
        {
            objNotiBestEquip.SetActive(true);
            objDisableEquippedBest.SetActive(false);
        }
    }

    public void SetInfo()
    {
        // Order matters: SetInfoSetDevice reads the slot cache that SetInfoCellEquipped fills and
        // adds onto totals it resets, so the saved totals are right only after both.
        CheckNoti();

        ActiveShip(GameManager.Instance.profileUser.GetCurrentPlayerSelect());

        SetInfoCellEquipped();
        SetInfoSetDevice();
        SetInfoAttributeDevices(totalAtk, totalHp, totalAtkSetBonus, totalHpSetBonus);
    }

    private void SetInfoCellEquipped()
    {
        totalAtk = 0;
        totalHp = 0;
        totalHpSetBonus = 0;
        totalAtkSetBonus = 0;

        for (int i = 0; i < 6; i++)
        {
            int idDevice = GameManager.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i);
            // -1 marks an empty slot; the cell shows as empty and the cache entry is cleared so
            // set checks do not count a stale device.
            if (idDevice == -1)
            {
                listCellEquipDevice[i].SetInfo(null, false);
                listInfoDeviceEquipped[i] = null;
            }
            else
            {
                BaseInfoDevice info = null;
                // Slots repeat the three catalogs in order, so slot 4 gives 4 % 3 = 1, the same
                // catalog as slot 1; the index picks both the owned list and the dataDevices
                // table.
                int cat = i % 3;
                switch ((CatalogDevices)cat)
                {
                    case CatalogDevices.Gun:
                        info = GameManager.Instance.profileUser.profileDevice.listDeviceGunsOwned[idDevice];
                        break;
                    case CatalogDevices.Wing:
                        info = GameManager.Instance.profileUser.profileDevice.listDeviceWingsOwned[idDevice];
                        break;
                    case CatalogDevices.Armor:
                        info = GameManager.Instance.profileUser.profileDevice.listDeviceArmorsOwned[idDevice];
                        break;
                }

                // Base value of the star tier plus (level - 1) times the per-level ratio, summed
                // over all filled slots.
                int atk = GameManager.Instance.dataDevices[cat].listInfoDevices[info.id].dictInfoDevices[info.star].atkStart + (info.level - 1) * GameManager.Instance.dataDevices[cat].listInfoDevices[info.id].dictInfoDevices[info.star].ratioAtk;
                totalAtk += atk;
                int hp = GameManager.Instance.dataDevices[cat].listInfoDevices[info.id].dictInfoDevices[info.star].hpStart + (info.level - 1) * GameManager.Instance.dataDevices[cat].listInfoDevices[info.id].dictInfoDevices[info.star].ratioHp;
                totalHp += hp;

                listInfoDeviceEquipped[i] = info;
                listCellEquipDevice[i].SetInfo(info, true);
            }
        }
    }

    private void SetInfoSetDevice()
    {
        for (int i = 0; i < listSetDevices.Count; i++)
        {
            listSetDevices[i].SetInfo(listInfoDeviceEquipped);

            // Only sets with enough equipped pieces contribute their bonuses.
            if (listSetDevices[i].IsEnounghDevicesEquipped())
            {
                totalAtkSetBonus += listSetDevices[i].AtkSetBonus();
                totalHpSetBonus += listSetDevices[i].HpSetBouns();
            }
        }
    }

    private void SetInfoAttributeDevices(int totalAtk, int totalHp, int totalAtkSet, int totalHpSet)
    {
        txtTotalAtk.text = totalAtk.ToString();
        txtTotalHp.text = totalHp.ToString();
        // With totalAtk 200 and a set attack bonus of 30, the texts show 200 and +30, and 230 is
        // saved as the attack bonus.
        txtAtkSetBonus.text = string.Format("+{0}", totalAtkSetBonus);
        txtHpSetBonus.text = string.Format("+{0}", totalHpSetBonus);

        GameManager.Instance.profileUser.profileDevice.SaveAtkBonus(totalAtk + totalAtkSetBonus);
        GameManager.Instance.profileUser.profileDevice.SaveHpBonus(totalHp + totalHpSetBonus);
    }

    private void OnClickSelectDevice(int indexCell)
    {
        // Clears the slot's marker once the player opens it, then opens the upgrade canvas for
        // that slot index.
        if (listObjNotiCell[indexCell].activeSelf)
        {
            listObjNotiCell[indexCell].SetActive(false);
        }
        UIMainMenuController.Instance.uiDevices.ShowCanvasUpgradeDevices(true, indexCell);
    }

    private void OnClickBtnClose()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasMainDevices(false);
    }

    private void OnClickBtnEquippedBest()
    {
        // Does nothing unless the last CheckNoti found a better setup; after equipping, SetInfo
        // redraws the screen and re-saves the totals.
        if (!isBestEquipped)
            return;

        equippedBestController.SetEquippedBest();
        SetInfo();
    }
}
