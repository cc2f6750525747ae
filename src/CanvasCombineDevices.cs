/*
 * Runs a screen where the player picks up to four owned devices of one catalog (gun, wing or
 * armor) and merges them into one new device through a weighted random roll. SetInfo is the entry
 * point. It resets state, lists each owned, non-equipped device that passes IsCombine as a pooled
 * ElementDevice button, and shows the matching catalog panel. Clicks toggle element indexes in and
 * out of the four-entry listIndexDevicesSelected array. Each toggle recomputes the success
 * percent, the slot displays, the merge preview and which elements stay clickable. The combine
 * button adds an optional paid extra percent and a stored lucky bonus, charges diamonds and rolls.
 * It then saves the resulting device, removes the consumed devices from the profile and resets the
 * screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All three catalogs share one set of selection slots, percent fields and result controls.
/// idCatalogDevice decides which element lists and display lists the shared code reads, so SetInfo
/// must set it before any click handler runs.
/// </summary>
public class CanvasCombineDevices : UICanvas
{
    /// <summary>
    /// One panel per catalog, indexed by the catalog id. SetupDisplayCombine activates only the
    /// panel for the current catalog.
    /// </summary>
    [SerializeField] private List<GameObject> listCatalogDisplayDevices;
    /// <summary>
    /// One merge-preview element per catalog, indexed by catalog id. DisplayDeviceMerge fills and
    /// shows the current one, and DisableDeviceMerge hides all of them.
    /// </summary>
    [SerializeField] private List<ElementDevice> listElementDisplayMerge;
    /// <summary>
    /// One prefab per catalog, indexed by catalog id. SetInfoDevice clones it when the pool has no
    /// inactive element left.
    /// </summary>
    [SerializeField] private List<ElementDevice> listElementDevices;
    /// <summary>
    /// Pool of listed gun elements. It only grows: elements are hidden rather than destroyed. While
    /// guns are shown, positions in this list are the values stored in listIndexDevicesSelected.
    /// </summary>
    private List<ElementDevice> listElementDeviceGuns;
    /// <summary>
    /// Pool of listed armor elements, handled the same way as the gun pool.
    /// </summary>
    private List<ElementDevice> listElementDeviceArmors;
    /// <summary>
    /// Pool of listed wing elements, handled the same way as the gun pool.
    /// </summary>
    private List<ElementDevice> listElementDeviceWings;
    /// <summary>
    /// Device data in the order SetInfoDevice listed it. SetInfo hides every pooled element first,
    /// and SetInfoDevice always takes the first inactive one. So the k-th listed device lands in
    /// element k, and an element index also serves as an index into this list.
    /// </summary>
    private List<BaseInfoDevice> listBaseInfoCombine;

    //Parent Devices
    [SerializeField] private Transform transParentDevices;
    /// <summary>
    /// Select buttons of the pooled gun elements. They stay parallel to listElementDeviceGuns
    /// because both lists are appended together.
    /// </summary>
    private List<Button> listBtnElementDevicesGun;
    private bool isAddListenerGun = false;
    private List<Button> listBtnElementDevicesWing;
    private bool isAddListenerWing = false;
    private List<Button> listBtnElementDevicesArmor;
    private bool isAddListenerArmor = false;
    /// <summary>
    /// Catalog id given to SetInfo. It is cast to CatalogDevices for branching and also used
    /// directly as an index into the per-catalog lists and GameManager.dataDevices.
    /// </summary>
    private int idCatalogDevice;
    /// <summary>
    /// Cell id handed back to the upgrade canvas when leaving this screen.
    /// </summary>
    private int idCell;
    /// <summary>
    /// Four selection slots, each holding an element index or -1 for empty. The slot position picks
    /// the display cell, the pipe image and the info button; the stored value picks the element.
    /// </summary>
    private int[] listIndexDevicesSelected;

    /// <summary>
    /// Slot display elements for guns, indexed by slot position 0 to 3.
    /// </summary>
    [SerializeField] private List<ElementDevice> listDisplayDeviceGuns;
    [SerializeField] private List<ElementDevice> listDisplayDeviceWing;
    [SerializeField] private List<ElementDevice> listDisplayDeviceArmor;
    /// <summary>
    /// Pipe sprites: entry 0 is drawn for an empty slot and entry 1 for a filled slot.
    /// </summary>
    [SerializeField] private List<Sprite> listSprPipe;
    [SerializeField] private List<Image> listImgPipe;
    /// <summary>
    /// Info buttons above the slots. Init wires each one to OnClickBtnInfoDeviceCombine with its
    /// list position as the slot index, the same way for all three catalogs.
    /// </summary>
    [SerializeField] private List<Button> listBtnDeviceGunCombine;
    [SerializeField] private List<Button> listBtnDeviceWingCombine;
    [SerializeField] private List<Button> listBtnDeviceArmorCombine;
    /// <summary>
    /// Fill of the base percent bar, set to totalPercentOfDevice / 100.
    /// </summary>
    [SerializeField] private Image imgRatioPercent;
    /// <summary>
    /// Fill of the bar that includes the paid extra, set to (percentExtra + totalPercentOfDevice) /
    /// 100.
    /// </summary>
    [SerializeField] private Image imgRatioPercentExtra;
    [SerializeField] private Text txtPercent;
    [SerializeField] private Text txtExtra;
    [SerializeField] private Text txtDiamondExtra;
    [SerializeField] private Toggle toggleExtra;
    [SerializeField] private Button btnCombine;
    [SerializeField] private Button btnBack;

    /// <summary>
    /// Sum of the rarity-based percents of the selected devices, recomputed by
    /// GetTotalPercentOfDevices on every toggle.
    /// </summary>
    private int totalPercentOfDevice = 0;
    /// <summary>
    /// Extra percent bought with the toggle: either 0 or dataCombine.percentExtra.
    /// </summary>
    private int percentExtra = 0;
    /// <summary>
    /// Final chance used by the roll, including the lucky bonus. It is written only when combining.
    /// </summary>
    private int totalPercentCombine = 0;
    /// <summary>
    /// Star count of the first filled slot's device. Every other device must match it to stay
    /// clickable, and it also picks the diamond price and the result's star.
    /// </summary>
    private int starDeviceCombine = 0;
    /// <summary>
    /// Diamond cost charged on combine. It stays 0 unless the extra toggle is on.
    /// </summary>
    private int priceDiamond;
    /// <summary>
    /// Set by SetInfoDevice when at least one device passes IsCombine. It selects the description
    /// text.
    /// </summary>
    private bool isHaveDeviceToCombine;
    [SerializeField] private Text txtDescription;
    [SerializeField] private GameObject objBtnDisableCombine;
    /// <summary>
    /// Highest rarity among the selected devices, or -1 when no slot is filled. It keys both the
    /// read and the update of the lucky bonus.
    /// </summary>
    private int rareCombine;


    /// <summary>
    /// Init runs only here, so the fixed listeners it adds are not duplicated. The per-device
    /// listeners are rewired on every SetInfo instead.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    /// <summary>
    /// Creates the runtime lists and wires the fixed buttons. Each loop copies i into index so
    /// every lambda keeps its own slot number; a for-loop variable captured directly would bind
    /// every button to the loop's final value.
    /// </summary>
    private void Init()
    {
        listElementDeviceArmors = new List<ElementDevice>();
        listElementDeviceGuns = new List<ElementDevice>();
        listElementDeviceWings = new List<ElementDevice>();
        listBtnElementDevicesArmor = new List<Button>();
        listBtnElementDevicesWing = new List<Button>();
        listBtnElementDevicesGun = new List<Button>();
        listBaseInfoCombine = new List<BaseInfoDevice>();
        // Allocated once. ResetPercent later empties it in place rather than reallocating.
        listIndexDevicesSelected = new int[4] { -1, -1, -1, -1 };
        toggleExtra.onValueChanged.AddListener(OnValueChangeExtra);
        btnCombine.onClick.AddListener(OnClickBtnCombine);
        btnBack.onClick.AddListener(OnClickBtnBack);

        for (int i = 0; i < listBtnDeviceGunCombine.Count; i++)
        {
            int index = i;
            listBtnDeviceGunCombine[i].onClick.AddListener(() => OnClickBtnInfoDeviceCombine(index));
        }

        for (int i = 0; i < listBtnDeviceWingCombine.Count; i++)
        {
            int index = i;
            listBtnDeviceWingCombine[i].onClick.AddListener(() => OnClickBtnInfoDeviceCombine(index));
        }

        for (int i = 0; i < listBtnDeviceArmorCombine.Count; i++)
        {
            int index = i;
            listBtnDeviceArmorCombine[i].onClick.AddListener(() => OnClickBtnInfoDeviceCombine(index));
        }

    }

    /// <summary>
    /// Clears the percent and price fields and empties all slots. It does not touch the UI;
    /// DisplayInfoDeviceStart resets that.
    /// </summary>
    private void ResetPercent()
    {
        totalPercentOfDevice = 0;
        percentExtra = 0;
        totalPercentCombine = 0;
        priceDiamond = 0;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            listIndexDevicesSelected[i] = -1;
        }
    }

    /// <summary>
    /// Shows the screen for one catalog. The order matters: the info list and slots are cleared and
    /// every pooled element hidden before the fill. SetInfoDevice reuses the first inactive element
    /// and relies on this to keep element indexes aligned with listBaseInfoCombine.
    /// </summary>
    public void SetInfo(int _idDevice, int _idCell)
    {
        idCatalogDevice = _idDevice;
        idCell = _idCell;

        // Removes every entry, so the list starts empty for this pass.
        listBaseInfoCombine.RemoveRange(0, listBaseInfoCombine.Count);
        ResetPercent();

        DisableAllDevices();

        isHaveDeviceToCombine = false;
        SetupDisplayCombine(idCatalogDevice);
        // An id outside the three catalogs lists nothing, so the no-device description is shown.
        switch ((CatalogDevices)idCatalogDevice)
        {
            case CatalogDevices.Gun:
                SetInfoAllDevicesGun();
                break;
            case CatalogDevices.Wing:
                SetInfoAllDevicesWing();
                break;
            case CatalogDevices.Armor:
                SetInfoAllDevicesArmor();
                break;
            default:
                break;
        }

        // isHaveDeviceToCombine was reset above and is set only by SetInfoDevice during the fill.
        if (isHaveDeviceToCombine)
        {
            txtDescription.text = Localization.Get("lb_choise_combine");
        }
        else
        {
            txtDescription.text = Localization.Get("lb_choise_combine_no_device");
        }
    }

    /// <summary>
    /// idDevice must be a valid index into listCatalogDisplayDevices; otherwise the indexer throws
    /// after every panel has already been hidden.
    /// </summary>
    private void SetupDisplayCombine(int idDevice)
    {
        for (int i = 0; i < listCatalogDisplayDevices.Count; i++)
        {
            listCatalogDisplayDevices[i].SetActive(false);
        }

        listCatalogDisplayDevices[idDevice].SetActive(true);
    }

    /// <summary>
    /// Hides pooled elements of all three catalogs, not just the current one. All of them share
    /// transParentDevices, so this keeps elements from a previously shown catalog from staying
    /// visible.
    /// </summary>
    private void DisableAllDevices()
    {
        for (int i = 0; i < listElementDeviceArmors.Count; i++)
        {
            if (listElementDeviceArmors[i].gameObject.activeSelf)
            {
                listElementDeviceArmors[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < listElementDeviceWings.Count; i++)
        {
            if (listElementDeviceWings[i].gameObject.activeSelf)
            {
                listElementDeviceWings[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < listElementDeviceGuns.Count; i++)
        {
            if (listElementDeviceGuns[i].gameObject.activeSelf)
            {
                listElementDeviceGuns[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets the slot displays, then offers each owned gun except the two owned-list positions
    /// that GetIndexDeviceEquip returns for arguments 0 and 3. The comparison is against the loop
    /// index into listDeviceGunsOwned. Listeners are rewired afterwards because the fill may have
    /// added new buttons.
    /// </summary>
    private void SetInfoAllDevicesGun()
    {
        DisplayInfoDeviceStart(listDisplayDeviceGuns);

        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned.Count; i++)
        {

            if (i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(0) || i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(3))
            {
                continue;
            }
            SetInfoDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned[i], listElementDeviceGuns, listBtnElementDevicesGun);
        }
        AddAlllistenerForDevicesGun();
    }

    /// <summary>
    /// Same flow as the gun version over listDeviceWingsOwned, skipping the positions returned for
    /// arguments 1 and 4.
    /// </summary>
    private void SetInfoAllDevicesWing()
    {
        DisplayInfoDeviceStart(listDisplayDeviceWing);
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned.Count; i++)
        {
            if (i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(1) || i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(4))
            {
                continue;
            }
            SetInfoDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned[i], listElementDeviceWings, listBtnElementDevicesWing);
        }

        AddAlllistenerForDevicesWing();
    }

    /// <summary>
    /// Same flow over listDeviceArmorsOwned, skipping the positions returned for arguments 2 and 5.
    /// </summary>
    private void SetInfoAllDevicesArmor()
    {
        DisplayInfoDeviceStart(listDisplayDeviceArmor);
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned.Count; i++)
        {
            if (i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(2) || i == Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(5))
            {
                continue;
            }
            SetInfoDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned[i], listElementDeviceArmors, listBtnElementDevicesArmor);
        }

        AddAlllistenerForDevicesArmor();
    }

    /// <summary>
    /// Lists one device if it is eligible. An ineligible device returns before touching the pool,
    /// so it takes no element and no listBaseInfoCombine entry. A new element and its button are
    /// appended to the two pool lists together, keeping them parallel.
    /// </summary>
    private void SetInfoDevice(BaseInfoDevice info, List<ElementDevice> listElementDevice, List<Button> listBtnDevices)
    {
        if (!IsCombine(info)) { return; }
        isHaveDeviceToCombine = true;
        ElementDevice device = null;
        for (int i = 0; i < listElementDevice.Count; i++)
        {
            if (!listElementDevice[i].gameObject.activeSelf)
            {
                device = listElementDevice[i];
                break;
            }
        }
        if (device == null)
        {
            // Pool exhausted: clone the current catalog's prefab under the shared parent.
            device = Instantiate(listElementDevices[idCatalogDevice], transParentDevices);
            listElementDevice.Add(device);
            listBtnDevices.Add(device.btnSelect);
        }
        device.SetInfo(info, true);
        device.gameObject.SetActive(true);
        // Appended in the same order elements are taken, which keeps element k paired with entry
        // k.
        listBaseInfoCombine.Add(info);

        //Reset state all devices
        for (int i = 0; i < listElementDevice.Count; i++)
        {
            // Clears the selected and equipped marks and makes every element in this pool
            // clickable again, hidden ones included. This runs after each listed device, and every
            // pass sets the same values.
            listElementDevice[i].OnSelect(false);
            listElementDevice[i].OnEquip(false);
            listElementDevice[i].SetInfoClickSelectCombine(true);
        }
    }

    /// <summary>
    /// Rebinds every gun button. Old listeners are removed first so repeated SetInfo calls do not
    /// stack handlers and fire one click several times. Each lambda captures its own copy of the
    /// list position, which is the element index.
    /// </summary>
    private void AddAlllistenerForDevicesGun()
    {

        for (int i = 0; i < listBtnElementDevicesGun.Count; i++)
        {
            listBtnElementDevicesGun[i].onClick.RemoveAllListeners();
        }

        for (int i = 0; i < listBtnElementDevicesGun.Count; i++)
        {
            int index = i;
            listBtnElementDevicesGun[i].onClick.AddListener(() => OnClickSelectDeviceGun(index));
        }
    }

    /// <summary>
    /// Wing version of the rebinding, over listBtnElementDevicesWing.
    /// </summary>
    private void AddAlllistenerForDevicesWing()
    {
        for (int i = 0; i < listBtnElementDevicesWing.Count; i++)
        {
            listBtnElementDevicesWing[i].onClick.RemoveAllListeners();
        }

        for (int i = 0; i < listBtnElementDevicesWing.Count; i++)
        {
            int index = i;
            listBtnElementDevicesWing[i].onClick.AddListener(() => OnClickSelectDeviceWing(index));
        }
    }

    /// <summary>
    /// Armor version of the rebinding, over listBtnElementDevicesArmor.
    /// </summary>
    private void AddAlllistenerForDevicesArmor()
    {
        for (int i = 0; i < listBtnElementDevicesArmor.Count; i++)
        {
            listBtnElementDevicesArmor[i].onClick.RemoveAllListeners();
        }

        for (int i = 0; i < listBtnElementDevicesArmor.Count; i++)
        {
            int index = i;
            listBtnElementDevicesArmor[i].onClick.AddListener(() => OnClickSelectDeviceArmor(index));
        }
    }

    /// <summary>
    /// Toggles a gun element index in the slots, scanning them in order. A device not yet selected
    /// goes into the first empty slot; a selected device is cleared from the slot that holds it.
    /// Trace from {-1,-1,-1,-1}: click 5 gives {5,-1,-1,-1}, click 7 gives {5,7,-1,-1}, click 5
    /// again gives {-1,7,-1,-1}. When all four slots are full, a click on a new device changes
    /// nothing.
    /// </summary>
    private void OnClickSelectDeviceGun(int index)
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            //First combine
            if (listIndexDevicesSelected[i] == -1 && !IsDeviceSelected(index))
            {
                listIndexDevicesSelected[i] = index;
                listElementDeviceGuns[index].OnEquip(true);
                listElementDeviceGuns[index].OnSelect(true);
                // Slot display data built from the element's id, rarity and star, with the
                // remaining constructor arguments fixed.
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceGuns[index].GetId(), listElementDeviceGuns[index].GetRare()
                , listElementDeviceGuns[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceGuns, listElementDeviceGuns, info, true);
                break;
            }
            else if (listIndexDevicesSelected[i] == index)
            {
                listIndexDevicesSelected[i] = -1;
                listElementDeviceGuns[index].OnEquip(false);
                listElementDeviceGuns[index].OnSelect(false);
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceGuns[index].GetId(), listElementDeviceGuns[index].GetRare()
                , listElementDeviceGuns[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceGuns, listElementDeviceGuns, info, false);
                break;
            }

        }

        // Finds the element in the first filled slot, or -1 when all are empty.
        // CheckDevicesCombine uses it to set the star filter.
        int indexSelect = -1;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                indexSelect = listIndexDevicesSelected[i];
                break;
            }
        }

        CheckDevicesCombine(indexSelect, listElementDeviceGuns);
    }

    /// <summary>
    /// Wing version of OnClickSelectDeviceGun: same slot toggling and star filter, over the wing
    /// pool and wing slot displays.
    /// </summary>
    private void OnClickSelectDeviceWing(int index)
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            //First combine
            if (listIndexDevicesSelected[i] == -1 && !IsDeviceSelected(index))
            {
                listIndexDevicesSelected[i] = index;

                listElementDeviceWings[index].OnEquip(true);
                listElementDeviceWings[index].OnSelect(true);
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceWings[index].GetId(), listElementDeviceWings[index].GetRare()
                , listElementDeviceWings[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceWing, listElementDeviceWings, info, true);
                break;
            }
            else if (listIndexDevicesSelected[i] == index)
            {
                listIndexDevicesSelected[i] = -1;
                listElementDeviceWings[index].OnEquip(false);
                listElementDeviceWings[index].OnSelect(false);
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceWings[index].GetId(), listElementDeviceWings[index].GetRare()
                , listElementDeviceWings[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceWing, listElementDeviceWings, info, false);
                break;
            }

        }

        int indexSelect = -1;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                indexSelect = listIndexDevicesSelected[i];
                break;
            }
        }

        CheckDevicesCombine(indexSelect, listElementDeviceWings);
    }

    /// <summary>
    /// Armor version of OnClickSelectDeviceGun: same slot toggling and star filter, over the armor
    /// pool and armor slot displays.
    /// </summary>
    private void OnClickSelectDeviceArmor(int index)
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            //First combine
            if (listIndexDevicesSelected[i] == -1 && !IsDeviceSelected(index))
            {
                listIndexDevicesSelected[i] = index;

                listElementDeviceArmors[index].OnEquip(true);
                listElementDeviceArmors[index].OnSelect(true);
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceArmors[index].GetId(), listElementDeviceArmors[index].GetRare()
                , listElementDeviceArmors[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceArmor, listElementDeviceArmors, info, true);
                break;
            }
            else if (listIndexDevicesSelected[i] == index)
            {
                listIndexDevicesSelected[i] = -1;
                listElementDeviceArmors[index].OnEquip(false);
                listElementDeviceArmors[index].OnSelect(false);
                BaseInfoDevice info = new BaseInfoDevice(listElementDeviceArmors[index].GetId(), listElementDeviceArmors[index].GetRare()
                , listElementDeviceArmors[index].GetNumberStar(), 10, false, 0, false);
                DisplayInfoDeviceSelected(i, listDisplayDeviceArmor, listElementDeviceArmors, info, false);
                break;
            }

        }

        int indexSelect = -1;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                indexSelect = listIndexDevicesSelected[i];
                break;
            }
        }

        CheckDevicesCombine(indexSelect, listElementDeviceArmors);
    }

    /// <summary>
    /// Redraws after a toggle of slot cell. It fills or clears that slot's display and recomputes
    /// the highest rarity and total percent over all filled slots. It then swaps the pipe sprite
    /// and updates both bars and the merge preview. Example: totalPercentOfDevice 45 with
    /// percentExtra 20 gives fills of 0.45 and 0.65.
    /// </summary>
    private void DisplayInfoDeviceSelected(int cell, List<ElementDevice> listDisplay, List<ElementDevice> listDeviceOwned, BaseInfoDevice info, bool isSelected)
    {
        listDisplay[cell].SetInfo(info, isSelected);
        int rare = GetRareHighestOfCombineDevice(listDeviceOwned);

        totalPercentOfDevice = GetTotalPercentOfDevices(listDeviceOwned, rare);

        int status = isSelected ? 1 : 0;
        listImgPipe[cell].sprite = listSprPipe[status];

        txtPercent.text = string.Format("{0}%", totalPercentOfDevice);

        // decimal.Divide on the two ints avoids integer division, which would floor 45/100 to 0.
        float percentShow = (float)decimal.Divide(totalPercentOfDevice, 100);
        imgRatioPercent.fillAmount = percentShow;
        float percentFullShow = (float)decimal.Divide(percentExtra + totalPercentOfDevice, 100);
        imgRatioPercentExtra.fillAmount = percentFullShow;

        // Also updates rareCombine, which the combine handlers read for the lucky bonus.
        SetDisplayDeviceMerge(rare);
    }

    /// <summary>
    /// Each filled slot adds percentRareOfDevice[rareHighest - its rarity]. A device at the top
    /// rarity uses entry 0, and lower ones use higher entries. Example: rarities 3, 3 and 2 add
    /// entries 0, 0 and 1. The table needs an entry for the widest rarity gap that can be selected.
    /// Empty slots add nothing, so with no selection the result is 0.
    /// </summary>
    private int GetTotalPercentOfDevices(List<ElementDevice> listDeviceOwned, int rareHighest)
    {
        int percentDevices = 0;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] >= 0)
            {
                int delta = rareHighest - listDeviceOwned[listIndexDevicesSelected[i]].GetRare();
                percentDevices += Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.percentRareOfDevice[delta];
            }
        }

        return percentDevices;
    }

    /// <summary>
    /// Largest GetRare among the filled slots, starting from -1, so a result of -1 means nothing is
    /// selected.
    /// </summary>
    private int GetRareHighestOfCombineDevice(List<ElementDevice> listDeviceOwned)
    {
        int rightDevice = -1;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] >= 0 && rightDevice < listDeviceOwned[listIndexDevicesSelected[i]].GetRare())
            {
                rightDevice = listDeviceOwned[listIndexDevicesSelected[i]].GetRare();
            }
        }

        return rightDevice;
    }

    /// <summary>
    /// Returns the screen to its empty state for a catalog. It clears the given slot displays,
    /// pipes, texts and bars, and turns the extra toggle off. It locks both the toggle and the
    /// combine button, then empties the slots and hides the preview.
    /// </summary>
    private void DisplayInfoDeviceStart(List<ElementDevice> listDevicesDisplay)
    {
        for (int i = 0; i < listDevicesDisplay.Count; i++)
        {
            listDevicesDisplay[i].SetInfo(null, false);
        }

        RestPipe();
        txtPercent.text = string.Format("{0}%", 0);
        txtExtra.text = string.Format("+{0}%", 0);
        txtDiamondExtra.text = "0";
        imgRatioPercent.fillAmount = 0;
        imgRatioPercentExtra.fillAmount = 0;
        // Setting isOn fires onValueChanged when the value changes. A toggle that was on therefore
        // runs OnValueChangeExtra(false) here, clearing its price and percent.
        toggleExtra.isOn = false;
        toggleExtra.interactable = false;
        btnCombine.interactable = false;
        objBtnDisableCombine.SetActive(true);
        // Runs after the toggle reset, so the slots and percent fields end up cleared whatever the
        // toggle handler did.
        ResetPercent();
        DisplayDeviceMerge(false);
    }

    /// <summary>
    /// Shows every pipe as empty.
    /// </summary>
    private void RestPipe()
    {
        for (int i = 0; i < listImgPipe.Count; i++)
        {
            listImgPipe[i].sprite = listSprPipe[0];
        }
    }

    /// <summary>
    /// Applies the star rule. Once a slot is filled, combining is allowed and every element whose
    /// star differs from the first filled device's star becomes unclickable. With no selection,
    /// every element is clickable again and the extra option is reset. Elements are only disabled
    /// here, never re-enabled while a selection exists; all selected devices share one star.
    /// </summary>
    private void CheckDevicesCombine(int indexSelected, List<ElementDevice> listElements)
    {
        if (indexSelected != -1)
        {
            // Kept for the diamond price and for the result's star.
            starDeviceCombine = listElements[indexSelected].GetNumberStar();
            for (int i = 0; i < listElements.Count; i++)
            {
                if (listElements[i].GetNumberStar() != starDeviceCombine)
                {
                    listElements[i].SetInfoClickSelectCombine(false);
                }
            }
            btnCombine.interactable = true;
            objBtnDisableCombine.SetActive(false);
            toggleExtra.interactable = true;
        }
        else
        {
            for (int i = 0; i < listElements.Count; i++)
            {
                listElements[i].SetInfoClickSelectCombine(true);
            }
            // Turns the extra option off and shows the disabled-combine overlay.
            SetupbtnExtra(false);
        }
    }


    /// <summary>
    /// Linear search of the four slots for an element index.
    /// </summary>
    private bool IsDeviceSelected(int index)
    {
        bool isTrue = false;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] == index)
            {
                isTrue = true;
                break;
            }
        }

        return isTrue;
    }

    /// <summary>
    /// A device is eligible only at the catalog's maxLevel and only while its star is below
    /// maxStar. A successful combine returns star + 1.
    /// </summary>
    private bool IsCombine(BaseInfoDevice info)
    {
        if (info.level != Singleton<GameManager>.Instance.dataDevices[idCatalogDevice].maxLevel || info.star == Singleton<GameManager>.Instance.dataDevices[idCatalogDevice].maxStar)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the false branch acts; passing true leaves the UI unchanged.
    /// </summary>
    private void SetupbtnExtra(bool isOn)
    {
        if (!isOn)
        {
            toggleExtra.interactable = false;
            toggleExtra.isOn = false;
            txtExtra.text = string.Format("+{0}%", 0);
            txtDiamondExtra.text = "0";
            priceDiamond = 0;
            imgRatioPercentExtra.fillAmount = 0;
            objBtnDisableCombine.SetActive(true);
        }
    }

    /// <summary>
    /// Toggle handler. When on, it shows dataCombine.percentExtra and prices it from
    /// listDiamondExtra[starDeviceCombine - 1], so a 1-star selection uses entry 0 and a 2-star
    /// selection entry 1. When off, the price and shown extra go back to 0. The extra bar is
    /// refilled in both cases.
    /// </summary>
    private void OnValueChangeExtra(bool isOn)
    {
        if (isOn)
        {
            txtExtra.text = string.Format("+{0}%", Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.percentExtra);
            priceDiamond = Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.listDiamondExtra[starDeviceCombine - 1];
            txtDiamondExtra.text = Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.listDiamondExtra[starDeviceCombine - 1].ToString();
        }
        else
        {
            txtExtra.text = string.Format("+{0}%", 0);
            txtDiamondExtra.text = "0";
            priceDiamond = 0;
        }
        percentExtra = isOn ? Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.percentExtra : 0;
        float percentFullShow = (float)decimal.Divide(percentExtra + totalPercentOfDevice, 100);
        imgRatioPercentExtra.fillAmount = percentFullShow;
    }

    /// <summary>
    /// Dispatches on the current catalog; an unknown id does nothing.
    /// </summary>
    private void OnClickBtnCombine()
    {
        switch ((CatalogDevices)idCatalogDevice)
        {
            case CatalogDevices.Gun:
                ClickCombineGun();
                break;
            case CatalogDevices.Wing:
                ClickCombineWing();
                break;
            case CatalogDevices.Armor:
                ClickCombineArmor();
                break;
        }
    }

    /// <summary>
    /// Adds the lucky bonus for this catalog and rareCombine to the shown percents. A total of 0 or
    /// less stops here with nothing charged. Otherwise the price is checked and charged, and a
    /// float in [0, 100] is rolled. The combine succeeds when the roll is at most the total: a
    /// total of 60 succeeds for rolls up to 60, and 100 or more always succeeds.
    /// </summary>
    private void ClickCombineGun()
    {
        int percentLucky = Singleton<PlayerDataManager>.Instance.GetPercentLuckyCombine((int)CatalogDevices.Gun, rareCombine);
        totalPercentCombine = percentExtra + totalPercentOfDevice + percentLucky;
        if (totalPercentCombine <= 0)
        {
            return;
        }
        // With the extra off, priceDiamond is 0, so any non-negative balance passes this check.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= priceDiamond)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceDiamond, Analytics.COMBINE, false);
            float random = UnityEngine.Random.Range(0f, 100f);
            if (random <= totalPercentCombine)
            {
                // CombineGun must run before RemoveDeviceGunCombine, because picking the result id
                // reads the slots that the removal empties.
                CombineGun(true);
            }
            else
            {
                CombineGun(false);
            }
            RemoveDeviceGunCombine();
        }
        else
        {
            // Not enough diamonds: nothing is consumed and the selection stays as it is.
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }

    }

    /// <summary>
    /// Wing version of ClickCombineGun, in the same order: build the result first, then remove the
    /// consumed devices.
    /// </summary>
    private void ClickCombineWing()
    {
        int percentLucky = Singleton<PlayerDataManager>.Instance.GetPercentLuckyCombine((int)CatalogDevices.Wing, rareCombine);
        totalPercentCombine = percentExtra + totalPercentOfDevice + percentLucky;
        if (totalPercentCombine <= 0)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= priceDiamond)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceDiamond, Analytics.COMBINE, false);
            float random = UnityEngine.Random.Range(0f, 100f);
            if (random <= totalPercentCombine)
            {
                CombineWing(true);
            }
            else
            {
                CombineWing(false);
            }
            RemoveDeviceWingCombine();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }

    }

    /// <summary>
    /// Armor version of ClickCombineGun, in the same order: build the result first, then remove the
    /// consumed devices.
    /// </summary>
    private void ClickCombineArmor()
    {
        int percentLucky = Singleton<PlayerDataManager>.Instance.GetPercentLuckyCombine((int)CatalogDevices.Armor, rareCombine);
        totalPercentCombine = percentExtra + totalPercentOfDevice + percentLucky;
        if (totalPercentCombine <= 0)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= priceDiamond)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceDiamond, Analytics.COMBINE, false);
            float random = UnityEngine.Random.Range(0f, 100f);
            if (random <= totalPercentCombine)
            {
                CombineArmor(true);
            }
            else
            {
                CombineArmor(false);
            }
            RemoveDeviceArmorCombine();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }

    }

    /// <summary>
    /// Consumes every selected gun. It hides the element, removes its data from the profile and
    /// lowers the matching per-type count by one. The data comes from listBaseInfoCombine at the
    /// element index, relying on the pairing that SetInfo set up. Hidden elements stay in the pool
    /// and their entries stay in the list, so the remaining indexes stay valid. The screen then
    /// returns to its empty state with every element clickable.
    /// </summary>
    private void RemoveDeviceGunCombine()
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                listElementDeviceGuns[listIndexDevicesSelected[i]].gameObject.SetActive(false);
                BaseInfoDevice info = listBaseInfoCombine[listIndexDevicesSelected[i]];
                Singleton<GameManager>.Instance.profileUser.profileDevice.RemoveDevice(idCatalogDevice, info);
                // Read-modify-write of the stored count for this exact id, star, level and rarity.
                int numberDevice = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceGun(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(info.id, info.star, info.level, info.rare, numberDevice - 1);
                listIndexDevicesSelected[i] = -1;
            }
        }
        DisplayInfoDeviceStart(listDisplayDeviceGuns);
        for (int i = 0; i < listElementDeviceGuns.Count; i++)
        {
            listElementDeviceGuns[i].SetInfoClickSelectCombine(true);
        }
    }

    /// <summary>
    /// Wing version of RemoveDeviceGunCombine, using the wing count getter and setter.
    /// </summary>
    private void RemoveDeviceWingCombine()
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                this.listElementDeviceWings[listIndexDevicesSelected[i]].gameObject.SetActive(false);
                BaseInfoDevice info = listBaseInfoCombine[listIndexDevicesSelected[i]];
                Singleton<GameManager>.Instance.profileUser.profileDevice.RemoveDevice(idCatalogDevice, info);
                int numberDevice = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceWing(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(info.id, info.star, info.level, info.rare, numberDevice - 1);
                listIndexDevicesSelected[i] = -1;
            }
        }
        DisplayInfoDeviceStart(listDisplayDeviceWing);
        for (int i = 0; i < listElementDeviceWings.Count; i++)
        {
            listElementDeviceWings[i].SetInfoClickSelectCombine(true);
        }
    }

    /// <summary>
    /// Armor version of RemoveDeviceGunCombine, using the armor count getter and setter.
    /// </summary>
    private void RemoveDeviceArmorCombine()
    {
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1)
            {
                this.listElementDeviceArmors[listIndexDevicesSelected[i]].gameObject.SetActive(false);
                BaseInfoDevice info = listBaseInfoCombine[listIndexDevicesSelected[i]];
                Singleton<GameManager>.Instance.profileUser.profileDevice.RemoveDevice(idCatalogDevice, info);
                int numberDevice = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceArmor(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(info.id, info.star, info.level, info.rare, numberDevice - 1);
                listIndexDevicesSelected[i] = -1;
            }
        }

        DisplayInfoDeviceStart(listDisplayDeviceArmor);
        for (int i = 0; i < listElementDeviceArmors.Count; i++)
        {
            listElementDeviceArmors[i].SetInfoClickSelectCombine(true);
        }
    }

    /// <summary>
    /// Builds the resulting gun. The id is drawn by GetIdToCombine, the star rises by one only on
    /// success, and the level is set to 1. The rarity is read from the catalog table for that id,
    /// not from the selected devices. The result is saved and shown. Then
    /// Helper.ResetPercentLuckyCombine on success, or Helper.AddPercentLuckyCombine on failure, is
    /// called for this catalog and rareCombine.
    /// </summary>
    private void CombineGun(bool isSucess)
    {
        int idSave = GetIdToCombine(listElementDeviceGuns);
        int star = isSucess ? starDeviceCombine + 1 : starDeviceCombine;
        int level = 1;
        int rare = (int)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Gun].listInfoDevices[idSave].typeRare;
        BaseInfoDevice infoResult = new BaseInfoDevice(idSave, rare, star, level, false, 0, true);
        Singleton<GameManager>.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Gun, infoResult);
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowResultCombine(true, idCatalogDevice, infoResult, isSucess);
        if (isSucess)
        {
            Helper.ResetPercentLuckyCombine((int)CatalogDevices.Gun, rareCombine);
        }
        else
        {
            Helper.AddPercentLuckyCombine((int)CatalogDevices.Gun, rareCombine);
        }
    }

    /// <summary>
    /// Wing version of CombineGun, reading the wing table and saving under the wing catalog.
    /// </summary>
    private void CombineWing(bool isSucess)
    {
        int idSave = GetIdToCombine(listElementDeviceWings);
        int star = isSucess ? starDeviceCombine + 1 : starDeviceCombine;
        int level = 1;
        int rare = (int)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Wing].listInfoDevices[idSave].typeRare;
        BaseInfoDevice infoResult = new BaseInfoDevice(idSave, rare, star, level, false, 0, true);
        Singleton<GameManager>.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Wing, infoResult);
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowResultCombine(true, idCatalogDevice, infoResult, isSucess);
        if (isSucess)
        {
            Helper.ResetPercentLuckyCombine((int)CatalogDevices.Wing, rareCombine);
        }
        else
        {
            Helper.AddPercentLuckyCombine((int)CatalogDevices.Wing, rareCombine);
        }
    }

    /// <summary>
    /// Armor version of CombineGun, reading the armor table and saving under the armor catalog.
    /// </summary>
    private void CombineArmor(bool isSucess)
    {
        int idSave = GetIdToCombine(listElementDeviceArmors);
        int star = isSucess ? starDeviceCombine + 1 : starDeviceCombine;
        int level = 1;
        int rare = (int)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Armor].listInfoDevices[idSave].typeRare;
        BaseInfoDevice infoResult = new BaseInfoDevice(idSave, rare, star, level, false, 0, true);
        Singleton<GameManager>.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Armor, infoResult);
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowResultCombine(true, idCatalogDevice, infoResult, isSucess);
        if (isSucess)
        {
            Helper.ResetPercentLuckyCombine((int)CatalogDevices.Armor, rareCombine);
        }
        else
        {
            Helper.AddPercentLuckyCombine((int)CatalogDevices.Armor, rareCombine);
        }
    }

    /// <summary>
    /// Returns the id of the first filled slot, scanning 0 to 3, whose device has the given rarity.
    /// It returns 0 when no slot matches.
    /// </summary>
    private int IdDeviceIndexFirst(List<ElementDevice> listElementDevices, int rare)
    {
        int idCatalogCombine = 0;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1 && listElementDevices[listIndexDevicesSelected[i]].GetRare() == rare)
            {
                idCatalogCombine = listElementDevices[listIndexDevicesSelected[i]].GetId();
                break;
            }
        }

        return idCatalogCombine;
    }

    /// <summary>
    /// Returns the id of the first matching slot whose id differs from the first id found.
    /// </summary>
    private int IdDeviceIndexTwo(List<ElementDevice> listElementDevices, int rare)
    {
        // Example: slots with ids A, A, B at the given rarity give idFirst A, and the scan returns
        // B. With only one distinct id, the result is 0.
        int idFirst = IdDeviceIndexFirst(listElementDevices, rare);
        int idCatalogCombine = 0;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1 && listElementDevices[listIndexDevicesSelected[i]].GetRare() == rare && listElementDevices[listIndexDevicesSelected[i]].GetId() != idFirst)
            {
                idCatalogCombine = listElementDevices[listIndexDevicesSelected[i]].GetId();
                break;
            }
        }
        return idCatalogCombine;
    }

    /// <summary>
    /// Falls back on slot 3, or slot 2 when slot 3 is the odd one out, based on the first slot that
    /// is empty or of another rarity; when all four share the rarity, the first id that differs
    /// from the first two distinct ids.
    /// </summary>
    private int IdDeviceIndexThree(List<ElementDevice> listElementDevices, int rare)
    {
        int idCatalogCombine = 0;
        // Example: slot 0 has another rarity, so slot 3's id is returned. If slots 0 to 2 hold A,
        // B, C at the rarity and slot 3 is empty, only the fourth test matches, giving slot 2's id
        // C.
        if (listIndexDevicesSelected[0] == -1 || listElementDevices[listIndexDevicesSelected[0]].GetRare() != rare)
        {
            idCatalogCombine = listElementDevices[listIndexDevicesSelected[3]].GetId();
        }
        else if (listIndexDevicesSelected[1] == -1 || listElementDevices[listIndexDevicesSelected[1]].GetRare() != rare)
        {
            idCatalogCombine = listElementDevices[listIndexDevicesSelected[3]].GetId();
        }
        else if (listIndexDevicesSelected[2] == -1 || listElementDevices[listIndexDevicesSelected[2]].GetRare() != rare)
        {
            idCatalogCombine = listElementDevices[listIndexDevicesSelected[3]].GetId();
        }
        else if (listIndexDevicesSelected[3] == -1 || listElementDevices[listIndexDevicesSelected[3]].GetRare() != rare)
        {
            idCatalogCombine = listElementDevices[listIndexDevicesSelected[2]].GetId();
        }
        else
        {
            // All four slots share the rarity. Example: ids A, B, C, C give idFirst A and idTwo B,
            // and the loop returns C.
            int idFirst = IdDeviceIndexFirst(listElementDevices, rare);
            int idTwo = IdDeviceIndexTwo(listElementDevices, rare);
            for (int i = 0; i < listIndexDevicesSelected.Length; i++)
            {
                int idSlot = listElementDevices[listIndexDevicesSelected[i]].GetId();
                if (idSlot != idFirst && idSlot != idTwo)
                {
                    idCatalogCombine = idSlot;
                    break;
                }
            }
        }

        return idCatalogCombine;
    }

    /// <summary>
    /// Returns slot 3's id whatever rare is. GetIdToCombine calls it only when four distinct ids
    /// were found, which requires all four slots filled at the top rarity.
    /// </summary>
    private int IdDeviceIndexFour(List<ElementDevice> listElementDevices, int rare)
    {
        int idCatalogCombine = 0;
        idCatalogCombine = listElementDevices[listIndexDevicesSelected[3]].GetId();
        return idCatalogCombine;
    }

    /// <summary>
    /// Draws the result id by weight among the selected devices of the highest rarity; lower-rarity
    /// devices are ignored. Each distinct id gets a share equal to its count times 100 / total.
    /// Example: A, A, B gives ratio 33.33 and shares 66.67 and 33.33. A roll of 50 uses
    /// IdDeviceIndexFirst, and a roll of 80 uses IdDeviceIndexTwo. Bands follow the dictionary's
    /// enumeration order.
    /// </summary>
    private int GetIdToCombine(List<ElementDevice> listElementDevices)
    {
        int idCombine = 0;

        Dictionary<int, int> dicIdToSelect = new Dictionary<int, int>();

        int totalDeviceSelect = 0;


        List<float> listPercentDevice = new List<float>();

        int rare = GetRareHighestOfCombineDevice(listElementDevices);

        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] != -1 && listElementDevices[listIndexDevicesSelected[i]].GetRare() == rare)
            {
                if (dicIdToSelect.ContainsKey(listElementDevices[listIndexDevicesSelected[i]].GetId()))
                {
                    int temp = dicIdToSelect[listElementDevices[listIndexDevicesSelected[i]].GetId()];
                    dicIdToSelect[listElementDevices[listIndexDevicesSelected[i]].GetId()] = temp + 1;
                }
                else
                {
                    dicIdToSelect.Add(listElementDevices[listIndexDevicesSelected[i]].GetId(), 1);
                }
                totalDeviceSelect++;
            }
        }
        float random = UnityEngine.Random.Range(0f, 100f);
        // With nothing selected, totalDeviceSelect is 0 and the float division gives infinity. The
        // dictionary is then empty, no branch below matches, and the id stays 0.
        float ratio = 100 / (float)totalDeviceSelect;

        foreach (var item in dicIdToSelect)
        {
            int value = item.Value;
            listPercentDevice.Add((value) * (ratio));
        }

        // The number of branches taken equals the number of distinct ids, 1 to 4, since there are
        // four slots. Band k is answered by the k-th IdDeviceIndex helper.
        if (listPercentDevice.Count == 1)
        {
            idCombine = IdDeviceIndexFirst(listElementDevices, rare);
        }
        else if (listPercentDevice.Count == 2)
        {
            if (random <= listPercentDevice[0])
            {
                idCombine = IdDeviceIndexFirst(listElementDevices, rare);
            }
            else
            {
                idCombine = IdDeviceIndexTwo(listElementDevices, rare);
            }
        }
        else if (listPercentDevice.Count == 3)
        {
            if (random <= listPercentDevice[0])
            {
                idCombine = IdDeviceIndexFirst(listElementDevices, rare);
            }
            else if (random > listPercentDevice[0] && random <= listPercentDevice[0] + listPercentDevice[1])
            {
                idCombine = IdDeviceIndexTwo(listElementDevices, rare);
            }
            else
            {
                idCombine = IdDeviceIndexThree(listElementDevices, rare);
            }
        }
        else if (listPercentDevice.Count == 4)
        {
            if (random <= listPercentDevice[0])
            {
                idCombine = IdDeviceIndexFirst(listElementDevices, rare);
            }
            else if (random > listPercentDevice[0] && random <= listPercentDevice[0] + listPercentDevice[1])
            {
                idCombine = IdDeviceIndexTwo(listElementDevices, rare);
            }
            else if (random > listPercentDevice[0] + listPercentDevice[1] && random <= listPercentDevice[0] + listPercentDevice[1] + listPercentDevice[2])
            {
                idCombine = IdDeviceIndexThree(listElementDevices, rare);
            }
            else
            {
                idCombine = IdDeviceIndexFour(listElementDevices, rare);
            }
        }
        return idCombine;
    }

    /// <summary>
    /// Hands the cell id back to the upgrade canvas before hiding this one.
    /// </summary>
    public void OnClickBtnBack()
    {
        Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices.SetInfo(idCell);
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowCanvasCombine(false, 0, 0);
    }

    /// <summary>
    /// index is a slot position from the slot info buttons. An empty slot shows nothing; a filled
    /// one shows the device data paired with the element index it holds.
    /// </summary>
    private void OnClickBtnInfoDeviceCombine(int index)
    {
        if (listIndexDevicesSelected[index] == -1)
        {
            return;
        }
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowCanvasDetailDeviceCombo(true, idCatalogDevice, listBaseInfoCombine[listIndexDevicesSelected[index]]);
    }

    /// <summary>
    /// When enabled, fills and shows the preview for the current catalog; otherwise hides the
    /// previews of every catalog. info and isDifferentId are read only when enabling.
    /// </summary>
    private void DisplayDeviceMerge(bool isEnable, BaseInfoDevice info = null, bool isDifferentId = false)
    {
        if (!isEnable)
        {
            DisableDeviceMerge();
        }
        else
        {
            listElementDisplayMerge[idCatalogDevice].SetInfoDisplayDeviceMerge(info, isDifferentId);
            if (!listElementDisplayMerge[idCatalogDevice].gameObject.activeSelf)
            {
                listElementDisplayMerge[idCatalogDevice].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Updates rareCombine and the merge preview. The preview uses the id and star of the first
    /// filled slot, the rarity passed in, star + 1 and level 1. isDiffenceId becomes true as soon
    /// as a filled slot's id differs from the first. Example: ids A, A give false, and A, B give
    /// true, so the preview knows the result id will be drawn.
    /// </summary>
    private void SetDisplayDeviceMerge(int rare)
    {
        if (IsNoDeviceSelect())
        {
            DisableDeviceMerge();
            // -1 marks that no rarity is selected, for the combine handlers' lucky-bonus reads.
            rareCombine = -1;
            return;
        }

        rareCombine = rare;
        bool isDiffenceId = false;
        ElementDevice elementDisplayDevice = null;
        List<ElementDevice> elementDevicesTemp = null;
        // Only these three catalogs have a pool; any other id leaves the list null.
        switch ((CatalogDevices)idCatalogDevice)
        {
            case CatalogDevices.Gun:
                elementDevicesTemp = listElementDeviceGuns;
                break;
            case CatalogDevices.Wing:
                elementDevicesTemp = listElementDeviceWings;
                break;
            case CatalogDevices.Armor:
                elementDevicesTemp = listElementDeviceArmors;
                break;
        }
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] >= 0)
            {
                if (elementDisplayDevice == null)
                {
                    elementDisplayDevice = elementDevicesTemp[listIndexDevicesSelected[i]];
                }

                if (elementDisplayDevice.GetId() != elementDevicesTemp[listIndexDevicesSelected[i]].GetId())
                {
                    isDiffenceId = true;
                    break;
                }
            }
        }

        BaseInfoDevice infoDisplay = new BaseInfoDevice(elementDisplayDevice.GetId(), rare, elementDisplayDevice.GetNumberStar() + 1, 1, false, 0, false);
        DisplayDeviceMerge(true, infoDisplay, isDiffenceId);
    }

    /// <summary>
    /// True when every slot holds a negative value.
    /// </summary>
    private bool IsNoDeviceSelect()
    {
        bool isNoDevice = true;
        for (int i = 0; i < listIndexDevicesSelected.Length; i++)
        {
            if (listIndexDevicesSelected[i] >= 0)
            {
                isNoDevice = false;
                break;
            }
        }

        return isNoDevice;
    }

    /// <summary>
    /// Hides every active preview across all catalogs.
    /// </summary>
    private void DisableDeviceMerge()
    {
        for (int i = 0; i < listElementDisplayMerge.Count; i++)
        {
            if (listElementDisplayMerge[i].gameObject.activeSelf)
            {
                listElementDisplayMerge[i].gameObject.SetActive(false);
            }
        }
    }


}
