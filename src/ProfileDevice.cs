/*
 * Keeps a player's guns, wings and armors in memory and in step with PlayerDataManager storage.
 * Init reads stored counts per id, rare, star and level, plus coupon fragment counts. It expands
 * them into owned lists sorted by rare, then star, then level, all descending, and adds coupon
 * placeholder entries. The six equip cells hold positions into those lists, so every insert or
 * removal re-resolves them from the JSON stored for each cell. Fragments build up per device id;
 * when a count reaches the catalog's maxCoupon, one batch becomes a real star 1, level 1 device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using SkyForce;

public class ProfileDevice
{
    /// <summary>
    /// Owned lists are kept ordered by rare, then star, then level, all descending, and may hold
    /// coupon placeholder entries next to real devices; equip cells store positions into these
    /// lists.
    /// </summary>
    public List<BaseInfoDevice> listDeviceGunsOwned;
    public List<BaseInfoDevice> listDeviceWingsOwned;
    public List<BaseInfoDevice> listDeviceArmorsOwned;

    /// <summary>
    /// Scratch buffers reused by InsertNewDevice and cleared at the start of each call; they hold
    /// the same-rare block and its same-star sub-block.
    /// </summary>
    private List<BaseInfoDevice> listToInsertNewDevices;
    private List<BaseInfoDevice> listSameRare;

    //Coupon devices
    public List<BaseInfoDevice> listCouponDeviceGunsOwned;
    /// <summary>
    /// Built once during Init from stored fragment counts, then merged into the matching owned
    /// lists by SetDevicesOwned.
    /// </summary>
    public List<BaseInfoDevice> listCouponDeviceWingsOwned;
    public List<BaseInfoDevice> listCouponDeviceArmorsOwned;

    /// <summary>
    /// One entry per equip cell, holding a position in the owned list of that cell's catalog, or -1
    /// when the cell is empty or was reset.
    /// </summary>
    private int[] listIndexDeviceEquipped;

    /// <summary>
    /// Together these size the count arrays: 5 stars times 10 levels gives the 50 slots per device
    /// and rare used in Init.
    /// </summary>
    private int maxStar;
    private int maxLevel;

    /// <summary>
    /// Cached copies of the stored attack and hp bonuses; the Save methods write through only when
    /// the value changes.
    /// </summary>
    private int atkDeviceBonus;
    private int hpDeviceBonus;

    /// <summary>
    /// In-memory mirror of the stored coupon counts, keyed only from the first coupon-capable type
    /// up to countDevices; lower ids have no key.
    /// </summary>
    private Dictionary<TypeGunDevices, int> fragmentsGunDevice;
    private Dictionary<TypeWingDevices, int> fragmentsWingDevice;
    private Dictionary<TypeArmorDevices, int> fragmentsArmorDevice;

    /// <summary>
    /// Flat per-slot counts written by GetCountDevices. A slot's index is ((id*countRares + rare)*5
    /// + (5-star))*10 + (10-level), so id 0, rare 1, star 4, level 10 lands at index 60.
    /// </summary>
    public int[] listCountDeviceGun { get; set; }
    public int[] listCountDeviceWing;
    public int[] listCountDeviceArmor;

    private int countDevices;
    private int countRares;

    /// <summary>
    /// Lets callers that pass isCheckInit skip a repeated Init.
    /// </summary>
    private bool isInit = false;
    //Init value
    public void Init(bool isCheckInit = false)
    {
        // Without isCheckInit, a call always rebuilds everything and replaces every list, dropping
        // any unsaved in-memory state.
        if (isCheckInit && this.isInit) return;
        this.isInit = true;

        // The gun enum's size is reused as the id range for wings and armors too.
        countDevices = Enum.GetNames(typeof(TypeGunDevices)).Length;
        countRares = Enum.GetNames(typeof(TypeRare)).Length;

        maxStar = 5;
        maxLevel = 10;
        // Six cells, which the catalog mapping elsewhere reads as cell % 3.
        listIndexDeviceEquipped = new int[6];
        listDeviceArmorsOwned = new List<BaseInfoDevice>();
        listDeviceGunsOwned = new List<BaseInfoDevice>();
        listDeviceWingsOwned = new List<BaseInfoDevice>();

        listToInsertNewDevices = new List<BaseInfoDevice>();
        listSameRare = new List<BaseInfoDevice>();

        listCouponDeviceArmorsOwned = new List<BaseInfoDevice>();
        listCouponDeviceGunsOwned = new List<BaseInfoDevice>();
        listCouponDeviceWingsOwned = new List<BaseInfoDevice>();

        //Count devices
        int countMax = 50 * countRares * countDevices;
        // countMax is 50 (maxStar * maxLevel) slots for each device id and rare.
        listCountDeviceGun = new int[countMax];
        listCountDeviceWing = new int[countMax];
        listCountDeviceArmor = new int[countMax];

        // Order matters here. Fragment dictionaries must exist before SetDevicesOwned, because the
        // coupon loaders call AddFragmentDevice. Equip cells can only be resolved once the owned
        // lists are filled.
        GetCountDevices();
        InitFragmentDeviceGun();
        InitFragmentDeviceWing();
        InitFragmentDeviceArmor();
        SetDevicesOwned();
        SetAllIndexDeviceEquipped();

        // Bonuses come straight from storage and are not recomputed from the devices here.
        atkDeviceBonus = Singleton<PlayerDataManager>.Instance.GetAtkBonusDevice();
        hpDeviceBonus = Singleton<PlayerDataManager>.Instance.GetHpBonusDevice();
    }

    #region Get devices owned

    /// <summary>
    /// Walks id, rare, star from 5 down to 1, and level from 10 down to 1, filling one slot per
    /// combination in that order. The storage getters take arguments in the order id, star, level,
    /// rare.
    /// </summary>
    private void GetCountDevices()
    {
        int index = 0;
        for (int i = 0; i < countDevices; ++i)
        {
            for (int j = 0; j < countRares; ++j)
            {
                for (int k = maxStar; k > 0; --k)
                {
                    for (int l = maxLevel; l > 0; --l)
                    {
                        //Guns
                        int numberDeviceGun = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceGun(i, k, l, j); 
                        listCountDeviceGun[index] = numberDeviceGun;

                        //Wings
                        int numberDeviceWing = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceWing(i, k, l, j);
                        listCountDeviceWing[index] = numberDeviceWing;

                        //Armors
                        int numberDeviceArmor = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceArmor(i, k, l, j);
                        listCountDeviceArmor[index] = numberDeviceArmor;
                        index++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends one entry per stored copy without clearing first, so it relies on Init having just
    /// created an empty list. Looping rare, star and level downward, and id downward inside them,
    /// produces the descending order that InsertNewDevice later maintains.
    /// </summary>
    public void SaveGunsOwned()
    {
        for (int j = countRares - 1; j >= 0; --j)
        {
            for (int k = maxStar; k > 0; --k)
            {
                for (int l = maxLevel; l > 0; --l)
                {
                    for (int i = countDevices - 1; i >= 0; --i)
                    {
                        int numberGun = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceGun(i, k, l, j);

                        for (int n = 0; n < numberGun; ++n)
                        {
                            // Arguments are id, rare, star, level; the fifth is false here and
                            // true for coupon entries.
                            BaseInfoDevice info = new BaseInfoDevice(i, j, k, l, false, 0, false);
                            listDeviceGunsOwned.Add(info);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same walk as SaveGunsOwned, over stored wing counts.
    /// </summary>
    public void SaveWingsOwned()
    {
        for (int j = countRares - 1; j >= 0; --j)
        {
            for (int k = maxStar; k > 0; --k)
            {
                for (int l = maxLevel; l > 0; --l)
                {
                    for (int i = countDevices - 1; i >= 0; --i)
                    {
                        int numberWing = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceWing(i, k, l, j);

                        for (int n = 0; n < numberWing; ++n)
                        {
                            BaseInfoDevice info = new BaseInfoDevice(i, j, k, l, false, 0, false);
                            listDeviceWingsOwned.Add(info);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same walk as SaveGunsOwned, over stored armor counts.
    /// </summary>
    public void SaveArmorOwned()
    {
        for (int j = countRares - 1; j >= 0; --j)
        {
            for (int k = maxStar; k > 0; --k)
            {
                for (int l = maxLevel; l > 0; --l)
                {
                    for (int i = countDevices - 1; i >= 0; --i)
                    {
                        int numberArmor = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceArmor(i, k, l, j);

                        for (int n = 0; n < numberArmor; ++n)
                        {
                            BaseInfoDevice info = new BaseInfoDevice(i, j, k, l, false, 0, false);
                            listDeviceArmorsOwned.Add(info);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Real devices go in first so the coupon placeholders are placed by InsertNewDevice into
    /// already sorted lists.
    /// </summary>
    public void SetDevicesOwned()
    {
        SaveGunsOwned();
        SaveArmorOwned();
        SaveWingsOwned();

        SaveCouponDeviceGunOwned();
        SaveCouponDeviceWingOwned();
        SaveCouponDeviceArmorOwned();

        //Add type coupon devices
        AddTypeCouponDevice(listCouponDeviceGunsOwned, listDeviceGunsOwned);
        AddTypeCouponDevice(listCouponDeviceWingsOwned, listDeviceWingsOwned);
        AddTypeCouponDevice(listCouponDeviceArmorsOwned, listDeviceArmorsOwned);
    }

    #endregion

    #region Get devices equip

    /// <summary>
    /// cell % 3 picks the catalog, so cells 0..5 map onto catalogs in a repeating cycle of three. A
    /// non-null info is matched to a list position and stored as JSON for the cell. A null info
    /// empties the cell and stores an empty string.
    /// </summary>
    public void SetIndexDeviceEquip(int cell, BaseInfoDevice info)
    {
        if (info != null)
        {
            int idOfCatalog = cell % 3;
            switch ((CatalogDevices)idOfCatalog)
            {
                case CatalogDevices.Gun:
                    SetIndexSelected(cell, listDeviceGunsOwned, info);
                    break;
                case CatalogDevices.Wing:
                    SetIndexSelected(cell, listDeviceWingsOwned, info);
                    break;
                case CatalogDevices.Armor:
                    SetIndexSelected(cell, listDeviceArmorsOwned, info);
                    break;
                default:
                    SetIndexSelected(cell, listDeviceGunsOwned, info);
                    break;
            }
            string info1 = JsonConvert.SerializeObject(info);
            Singleton<PlayerDataManager>.Instance.SaveInfoDeviceEquipped(cell, info1);
        }
        else
        {
            listIndexDeviceEquipped[cell] = -1;
            Singleton<PlayerDataManager>.Instance.SaveInfoDeviceEquipped(cell, string.Empty);
        }
    }

    /// <summary>
    /// Returns a position in the owned list of the cell's catalog, or -1; cell must be 0..5.
    /// </summary>
    public int GetIndexDeviceEquip(int cell)
    {
        return listIndexDeviceEquipped[cell];
    }

    /// <summary>
    /// Restores one cell from its stored JSON. An empty string marks an empty cell; otherwise the
    /// saved device is matched against the owned list chosen by idDevice.
    /// </summary>
    public void SaveIndexDeviceEquipped(int cell, int idDevice, bool isSetAll = false)
    {
        string info = Singleton<PlayerDataManager>.Instance.GetInfoDeviceEquipped(cell);
        if (info == string.Empty){
            listIndexDeviceEquipped[cell] = -1;
            return;
        }
        else
        {
            BaseInfoDevice infoDevice = JsonConvert.DeserializeObject<BaseInfoDevice>(info);
            List<BaseInfoDevice> listDevicesOwened;
            switch ((CatalogDevices)idDevice)
            {
                case CatalogDevices.Gun:
                    listDevicesOwened = listDeviceGunsOwned;
                    break;
                case CatalogDevices.Wing:
                    listDevicesOwened = listDeviceWingsOwned;
                    break;
                case CatalogDevices.Armor:
                    listDevicesOwened = listDeviceArmorsOwned;
                    break;
                default:
                    listDevicesOwened = listDeviceGunsOwned;
                    break;
            }
            SetIndexSelected(cell, listDevicesOwened, infoDevice, isSetAll);
        }
    }

    /// <summary>
    /// Two cells of the same catalog may hold identical devices. So the match skips the list
    /// position already held by the paired cell. The loop keeps overwriting, so the last match
    /// wins. Example: identical guns at 3 and 4, set-all: Gun_1 takes 4, then Gun_2 excludes 4 and
    /// takes 3.
    /// </summary>
    private void SetIndexSelected(int cell, List<BaseInfoDevice> listDevicesOwened, BaseInfoDevice info, bool isSetAll = false)
    {
        int otherCell = -1;
        switch ((TypeCellEquipDevice)cell)
        {
            case TypeCellEquipDevice.Cell_Gun_1:
                // During a set-all rebuild, the first cell does not consult its partner.
                otherCell = isSetAll ? -1 : this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Gun_2);
                break;

            case TypeCellEquipDevice.Cell_Wing_1:
                otherCell = isSetAll ? -1 : this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Wing_2);
                break;

            case TypeCellEquipDevice.Cell_Armor_1:
                otherCell = isSetAll ? -1 : this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Armor_2);
                break;

            case TypeCellEquipDevice.Cell_Gun_2:
                otherCell = this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Gun_1);
                break;

            case TypeCellEquipDevice.Cell_Wing_2:
                otherCell = this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Wing_1);
                break;

            case TypeCellEquipDevice.Cell_Armor_2:
                otherCell = this.GetIndexDeviceEquip((int)TypeCellEquipDevice.Cell_Armor_1);
                break;

            default:
                break;
        }

        // If nothing matches, or the stored info is a coupon, the cell keeps whatever value it had
        // before.
        for (int i = 0; i < listDevicesOwened.Count; ++i)
        {
            if (info.id == listDevicesOwened[i].id
                && info.rare == listDevicesOwened[i].rare
                && info.level == listDevicesOwened[i].level
                && info.star == listDevicesOwened[i].star && !info.isCoupon
                && otherCell != i)
            {
                listIndexDeviceEquipped[cell] = i;
            }
        }
    }

    /// <summary>
    /// Runs after every list change, because inserts and removals shift positions and stored
    /// indices would then point at the wrong device.
    /// </summary>
    public void SetAllIndexDeviceEquipped()
    {
        for (int i = 0; i < Enum.GetNames(typeof(TypeCellEquipDevice)).Length; ++i)
        {
            this.SaveIndexDeviceEquipped(i, i % 3, true);
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Places the device so the list stays ordered by rare, then star, then level, all descending.
    /// Equal levels go before existing ones.
    /// </summary>
    public void InsertNewDevice(BaseInfoDevice infoDeviceNew, ref List<BaseInfoDevice> listDeviceOwned)
    {
        if (listDeviceOwned.Count == 0)
        {
            listDeviceOwned.Add(infoDeviceNew);
            SetAllIndexDeviceEquipped();
            return;
        }

        listSameRare.RemoveRange(0, listSameRare.Count);
        listToInsertNewDevices.RemoveRange(0, listToInsertNewDevices.Count);

        // indexSameRare is the first list position of the new device's rare; since the list is
        // sorted, that rare's entries are contiguous from there. indexSameStart is an offset
        // inside that block, not a list position.
        int indexSameRare = -1;
        int indexSameStart = -1;

        //Xếp theo Rare trước
        for (int i = 0; i < listDeviceOwned.Count; ++i)
        {
            //Nếu Rare mới bằng Rare trong danh sách => Thêm vào listSameRare 
            if (listDeviceOwned[i].rare == infoDeviceNew.rare)
            {
                if (indexSameRare == -1)
                {
                    indexSameRare = i;
                }

                listSameRare.Add(listDeviceOwned[i]);
            }
        }

        //Xếp theo Star
        if (listSameRare.Count > 0)
        {
            for (int i = 0; i < listSameRare.Count; ++i)
            {
                if (listSameRare[i].star == infoDeviceNew.star)
                {
                    if (indexSameStart == -1)
                    {
                        indexSameStart = i;
                    }

                    listToInsertNewDevices.Add(listSameRare[i]);
                }
            }

            //Nếu ko có star giống nhau trong danh sách => Insert sao cho vẫn dc sắp xếp theo Star
            if (listToInsertNewDevices.Count == 0)
            {
                // A max-star device goes first in its rare block and a 1-star device goes last.
                if (infoDeviceNew.star == maxStar)
                {
                    listDeviceOwned.Insert(indexSameRare, infoDeviceNew);
                }

                else if (infoDeviceNew.star == 1)
                {
                    listDeviceOwned.Insert(indexSameRare + listSameRare.Count, infoDeviceNew);
                }

                else
                {
                    bool isInserted = false;

                    // Goes before the first lower-star entry. Example: block starts at 4 with
                    // stars 5,4,2,2 and the new star is 3, so it is inserted at 4+2 = 6.
                    for (int i = 0; i < listSameRare.Count; ++i)
                    {
                        if (listSameRare[i].star < infoDeviceNew.star)
                        {
                            isInserted = true;
                            listDeviceOwned.Insert(indexSameRare + i, infoDeviceNew);
                            break;
                        }
                    }

                    if (isInserted == false)
                    {
                        listDeviceOwned.Insert(indexSameRare + listSameRare.Count, infoDeviceNew);
                    }
                }
            }

            //Còn ko thì sắp theo theo level
            else
            {
                bool isInserted = false;

                // Goes before the first same-star entry whose level is not higher. Example: block
                // at 4, stars 5,3,3, levels 7 and 2 for the star-3 entries, new level 5. Then i =
                // 1, so it is inserted at 4+1+1 = 6.
                for(int i = 0; i < listToInsertNewDevices.Count; ++i)
                {
                    if(listToInsertNewDevices[i].level <= infoDeviceNew.level)
                    {
                        isInserted = true;
                        listDeviceOwned.Insert(indexSameRare + indexSameStart + i, infoDeviceNew);
                        break;
                    }
                }

                if(isInserted == false)
                {
                    listDeviceOwned.Insert(indexSameRare + indexSameStart + listToInsertNewDevices.Count, infoDeviceNew);
                }
            }
        }

        //Nếu ko có device nào giống Rare trong danh sách
        else
        {
            // A rarer-than-all last entry means the new device has the lowest rare and belongs at
            // the end.
            if (listDeviceOwned[listDeviceOwned.Count - 1].rare > infoDeviceNew.rare)
            {
                listDeviceOwned.Add(infoDeviceNew);
                SetAllIndexDeviceEquipped();
                return;
            }

            // Otherwise some entry has a lower rare, since none is equal and the last is not
            // higher; the new device goes before the first such entry.
            for (int i = 0; i < listDeviceOwned.Count; ++i)
            {
                if (listDeviceOwned[i].rare < infoDeviceNew.rare)
                {
                    listDeviceOwned.Insert(i, infoDeviceNew);
                    break;
                }
            }
        }

        SetAllIndexDeviceEquipped();
    }

    /// <summary>
    /// List.Remove drops only the first element the list considers equal to info. Catalog values
    /// other than the three leave the lists unchanged, but the cells are still rebuilt.
    /// </summary>
    public void RemoveDevice(int idDevice, BaseInfoDevice info)
    {
        switch ((CatalogDevices)idDevice)
        {
            case CatalogDevices.Gun:
                listDeviceGunsOwned.Remove(info);
                break;
            case CatalogDevices.Wing:
                listDeviceWingsOwned.Remove(info);
                break;
            case CatalogDevices.Armor:
                listDeviceArmorsOwned.Remove(info);
                break;
        }

        SetAllIndexDeviceEquipped();
    }

    public void RemoveDevice(int index, ref List<BaseInfoDevice> listDevices)
    {
        // A negative index, such as -1 from GetIndexCouponDevice when nothing matched, is ignored.
        if (index < 0) return;
        listDevices.RemoveAt(index);
        SetAllIndexDeviceEquipped();
    }

    /// <summary>
    /// Clears cells in memory only; the next SetAllIndexDeviceEquipped refills them from the stored
    /// JSON.
    /// </summary>
    public void RestCellEquippedDevices()
    {
        for (int i = 0; i < listIndexDeviceEquipped.Length; ++i)
        {
            listIndexDeviceEquipped[i] = -1;
        }
    }

    public int GetAtkBonusDevices()
    {
        return atkDeviceBonus;
    }

    public int GetHpBonusDevices()
    {
        return hpDeviceBonus;
    }

    /// <summary>
    /// Skips the storage write when the value is unchanged.
    /// </summary>
    public void SaveAtkBonus(int atkBonus)
    {
        if (atkDeviceBonus != atkBonus)
        {
            atkDeviceBonus = atkBonus;
            Singleton<PlayerDataManager>.Instance.SaveAtkBonusOfDevices(atkBonus);
        }
    }

    public void SaveHpBonus(int hpBonus)
    {
        if (hpDeviceBonus != hpBonus)
        {
            hpDeviceBonus = hpBonus;
            Singleton<PlayerDataManager>.Instance.SaveHpBonusOfDevices(hpBonus);
        }
    }

    /// <summary>
    /// Adds one stored copy of the exact id, star, level and rare, then inserts the device into its
    /// sorted owned list. The count arrays filled in Init are not updated here.
    /// </summary>
    public void SaveNumberDevices(CatalogDevices catalogDevice, BaseInfoDevice info)
    {
        int number = 0;
        switch (catalogDevice)
        {
            case CatalogDevices.Gun:
                number = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceGun(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(info.id, info.star, info.level, info.rare, number + 1);
                this.InsertNewDevice(info, ref listDeviceGunsOwned);
                break;
            case CatalogDevices.Wing:
                number = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceWing(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(info.id, info.star, info.level, info.rare, number + 1);
                this.InsertNewDevice(info, ref listDeviceWingsOwned);
                break;
            case CatalogDevices.Armor:
                number = Singleton<PlayerDataManager>.Instance.GetNumberTypeDeviceArmor(info.id, info.star, info.level, info.rare);
                Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(info.id, info.star, info.level, info.rare, number + 1);
                this.InsertNewDevice(info, ref listDeviceArmorsOwned);
                break;
        }
    }

    #endregion

    #region Coupon devices

    /// <summary>
    /// For each coupon-capable gun id with stored fragments, whole batches of maxCoupon are first
    /// converted into real devices. A coupon entry is then recorded for the id.
    /// </summary>
    private void SaveCouponDeviceGunOwned()
    {
        int numberCouponGuns = 0;

        for (int i = (int)TypeGunDevices.GUN_TYPE_5; i < countDevices; ++i)
        {
            numberCouponGuns = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceGuns(i);
            if(numberCouponGuns > 0)
            {
                if(numberCouponGuns >= Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Gun].listInfoDevices[i].maxCoupon)
                {
                    // AddFragmentDevice with bonus 0 converts one batch per call, hence the loop.
                    // Example: 25 fragments, maxCoupon 10: 25→15→5, giving two devices, then it
                    // stops at 5 < 10.
                    while(true)
                    {
                        this.AddFragmentDevice(CatalogDevices.Gun, i, 0);
                        if (this.GetFragmentDevice(CatalogDevices.Gun, i) < Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Gun].listInfoDevices[i].maxCoupon)
                        {
                            break;
                        }
                    }
                }

                byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Gun].listInfoDevices[i].typeRare;
                // numberCouponGuns still holds the count read before conversion, not the
                // remainder.
                BaseInfoDevice info = new BaseInfoDevice(i, typeRare,
                    1, 1, true, numberCouponGuns, false);
                listCouponDeviceGunsOwned.Add(info);
            }
        }
    }

    /// <summary>
    /// Same steps as SaveCouponDeviceGunOwned for wing ids.
    /// </summary>
    private void SaveCouponDeviceWingOwned()
    {
        int numberCouponWings = 0;

        for (int i = (int)TypeWingDevices.WING_TYPE_4; i < countDevices; ++i)
        {
            numberCouponWings = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceWings(i);
            if (numberCouponWings > 0)
            {
                if (numberCouponWings >= Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Wing].listInfoDevices[i].maxCoupon)
                {
                    while (true)
                    {
                        this.AddFragmentDevice(CatalogDevices.Wing, i, 0);
                        if (this.GetFragmentDevice(CatalogDevices.Wing, i) < Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Wing].listInfoDevices[i].maxCoupon)
                        {
                            break;
                        }
                    }
                }

                byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Wing].listInfoDevices[i].typeRare;
                BaseInfoDevice info = new BaseInfoDevice(i, typeRare,
                    1, 1, true, numberCouponWings, false);
                listCouponDeviceWingsOwned.Add(info);
            }
        }
    }

    /// <summary>
    /// Same steps for armor ids, except the batch conversion check runs before the count is tested
    /// for being above zero.
    /// </summary>
    private void SaveCouponDeviceArmorOwned()
    {
        int numberCouponWings = 0;

        for (int i = (int)TypeArmorDevices.ARMOR_TYPE_4; i < countDevices; ++i)
        {
            numberCouponWings = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceArmor(i);

                if (numberCouponWings >= Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Armor].listInfoDevices[i].maxCoupon)
                {
                    while (true)
                    {
                        this.AddFragmentDevice(CatalogDevices.Armor, i, 0);
                        if (this.GetFragmentDevice(CatalogDevices.Armor, i) < Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Armor].listInfoDevices[i].maxCoupon)
                        {
                            break;
                        }
                    }
                }

            if (numberCouponWings > 0)
            {
                byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)CatalogDevices.Armor].listInfoDevices[i].typeRare;
                BaseInfoDevice info = new BaseInfoDevice(i, typeRare,
                    1, 1, true, numberCouponWings, false);
                listCouponDeviceArmorsOwned.Add(info);
            }
        }
    }

    /// <summary>
    /// Inserts each coupon entry through InsertNewDevice, so each one lands in sorted position and
    /// triggers an equip-cell rebuild.
    /// </summary>
    private void AddTypeCouponDevice(List<BaseInfoDevice> listCoupon, List<BaseInfoDevice> listOwned)
    {
        for (int i = 0; i < listCoupon.Count; ++i)
        {
            this.InsertNewDevice(listCoupon[i], ref listOwned);
        }
    }

    #endregion

    #region Fragments

    /// <summary>
    /// Only ids from GUN_TYPE_5 up get a key; GetFragmentDevice or AddFragmentDevice with a lower
    /// id throws KeyNotFoundException.
    /// </summary>
    private void InitFragmentDeviceGun()
    {
        this.fragmentsGunDevice = new Dictionary<TypeGunDevices, int>();
        for (int i = (int)TypeGunDevices.GUN_TYPE_5; i < countDevices; ++i)
        {
            this.fragmentsGunDevice.Add((TypeGunDevices)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceGuns(i));
        }
    }

    private void InitFragmentDeviceWing()
    {
        this.fragmentsWingDevice = new Dictionary<TypeWingDevices, int>();
        for (int i = (int)TypeWingDevices.WING_TYPE_4; i < countDevices; ++i)
        {
            this.fragmentsWingDevice.Add((TypeWingDevices)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceWings(i));
        }
    }

    private void InitFragmentDeviceArmor()
    {
        this.fragmentsArmorDevice = new Dictionary<TypeArmorDevices, int>();
        for (int i = (int)TypeArmorDevices.ARMOR_TYPE_4; i < countDevices; ++i)
        {
            this.fragmentsArmorDevice.Add((TypeArmorDevices)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceArmor(i));
        }
    }

    /// <summary>
    /// bonus may be negative; the total is clamped at 0, with an error logged, and then stored.
    /// Only one maxCoupon batch is converted per call. Example: 8 fragments plus 12 gives 20,
    /// becomes 10 after one device, and the rest waits for another call.
    /// </summary>
    public void AddFragmentDevice(CatalogDevices catalogDevice, int id, int bonus)
    {
        List<BaseInfoDevice> listOwned;
        switch (catalogDevice)
        {
            case CatalogDevices.Gun:
                this.fragmentsGunDevice[(TypeGunDevices)id] += bonus;
                if (this.fragmentsGunDevice[(TypeGunDevices)id] < 0)
                {
                    this.fragmentsGunDevice[(TypeGunDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceGuns(id, this.fragmentsGunDevice[(TypeGunDevices)id]);
                listOwned = listDeviceGunsOwned;
                break;
            case CatalogDevices.Wing:
                this.fragmentsWingDevice[(TypeWingDevices)id] += bonus;
                if (this.fragmentsWingDevice[(TypeWingDevices)id] < 0)
                {
                    this.fragmentsWingDevice[(TypeWingDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceWings(id, this.fragmentsWingDevice[(TypeWingDevices)id]);
                listOwned = listDeviceWingsOwned;
                break;
            case CatalogDevices.Armor:
                this.fragmentsArmorDevice[(TypeArmorDevices)id] += bonus;
                if (this.fragmentsArmorDevice[(TypeArmorDevices)id] < 0)
                {
                    this.fragmentsArmorDevice[(TypeArmorDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceArmor(id, this.fragmentsArmorDevice[(TypeArmorDevices)id]);
                listOwned = listDeviceArmorsOwned;
                break;
            default:
                listOwned = listDeviceArmorsOwned;
                break;
        }

        //Nếu chưa sở hữu Device này => Add vào danh sách
        if (this.GetFragmentDevice(catalogDevice, id) == bonus)
        {

            byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)catalogDevice].listInfoDevices[id].typeRare;
            BaseInfoDevice couponGunInfo = new BaseInfoDevice(id, typeRare, 1, 1, true, 0, false);
            Singleton<GameManager>.Instance.profileUser.profileDevice.InsertNewDevice(couponGunInfo, ref listOwned);
        }

        // Example: 8 fragments, maxCoupon 10, bonus 5 gives 13. Then 3 remain, one device is
        // added, and the placeholder stays because 3 is not 0.
        if (this.GetFragmentDevice(catalogDevice, id) >= Singleton<GameManager>.Instance.dataDevices[(int)catalogDevice].listInfoDevices[id].maxCoupon)
        {
            RemoveFragment(catalogDevice, id, -Singleton<GameManager>.Instance.dataDevices[(int)catalogDevice].listInfoDevices[id].maxCoupon);

            byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)catalogDevice].listInfoDevices[id].typeRare;
            BaseInfoDevice unlockedDeviceInfo = new BaseInfoDevice(id, typeRare,
                1, 1, false, 0, false);
            this.SaveNumberDevices(catalogDevice, unlockedDeviceInfo);

            // With no fragments left, the first coupon entry with this id is dropped, whatever its
            // rare, star or level.
            if (this.GetFragmentDevice(catalogDevice, id) == 0)
            {
                int index = GetIndexCouponDevice(unlockedDeviceInfo, listOwned);
                RemoveDevice(index, ref listOwned);
            }
        }

        // Refreshes the open upgrade canvas for its current cell, when the menu and canvas exist.
        if(Singleton<UIMainMenuController>.Instance != null && Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices != null)
        {
            Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices.SetInfo(Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices.idCellDevice);
        }
    }

    /// <summary>
    /// Adjusts and stores the fragment count only, clamping at 0; it does not touch the owned lists
    /// or the UI.
    /// </summary>
    private void RemoveFragment(CatalogDevices catalogDevice, int id, int bonus)
    {
        switch (catalogDevice)
        {
            case CatalogDevices.Gun:
                this.fragmentsGunDevice[(TypeGunDevices)id] += bonus;
                if (this.fragmentsGunDevice[(TypeGunDevices)id] < 0)
                {
                    this.fragmentsGunDevice[(TypeGunDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceGuns(id, this.fragmentsGunDevice[(TypeGunDevices)id]);
                break;
            case CatalogDevices.Wing:
                this.fragmentsWingDevice[(TypeWingDevices)id] += bonus;
                if (this.fragmentsWingDevice[(TypeWingDevices)id] < 0)
                {
                    this.fragmentsWingDevice[(TypeWingDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceWings(id, this.fragmentsWingDevice[(TypeWingDevices)id]);
                break;
            case CatalogDevices.Armor:
                this.fragmentsArmorDevice[(TypeArmorDevices)id] += bonus;
                if (this.fragmentsArmorDevice[(TypeArmorDevices)id] < 0)
                {
                    this.fragmentsArmorDevice[(TypeArmorDevices)id] = 0;
                    Debug.LogError("Bug roi");
                }
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceArmor(id, this.fragmentsArmorDevice[(TypeArmorDevices)id]);
                break;
        }
    }

    /// <summary>
    /// Adds bonus copies of a star 1, level 1 device of the catalog's rare for that id; bonus of 0
    /// or less adds nothing.
    /// </summary>
    public void AddDevice(CatalogDevices catalogDevice, int id, int bonus)
    {
        for (int i = 0; i < bonus; ++i)
        {
            byte typeRare = (byte)Singleton<GameManager>.Instance.dataDevices[(int)catalogDevice].listInfoDevices[id].typeRare;
            BaseInfoDevice infoNewDevice = new BaseInfoDevice(id, typeRare,
                1, 1, false, 0, false);
            this.SaveNumberDevices(catalogDevice, infoNewDevice);
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Unknown catalogs return 0.
    /// </summary>
    public int GetFragmentDevice(CatalogDevices catalogDevice, int id)
    {
        int number = 0;
        switch (catalogDevice)
        {
            case CatalogDevices.Gun:
                number = this.fragmentsGunDevice[(TypeGunDevices)id];
                break;
            case CatalogDevices.Wing:
                number = this.fragmentsWingDevice[(TypeWingDevices)id];
                break;
            case CatalogDevices.Armor:
                number = this.fragmentsArmorDevice[(TypeArmorDevices)id];
                break;
            default:
                break;
        }
        return number;
    }

    /// <summary>
    /// Matches only on id and the coupon flag, returning the first such position or -1.
    /// </summary>
    public int GetIndexCouponDevice(BaseInfoDevice info, List<BaseInfoDevice> listOwned)
    {
        int index = -1;
        for (int i = 0; i < listOwned.Count; ++i)
        {
            if (info.id == listOwned[i].id && listOwned[i].isCoupon)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    #endregion
}
