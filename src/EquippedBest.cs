/*
 * Builds the "equip best" loadout across six equipment cells, where cell % 3 picks the catalog
 * (gun, wing or armor) so cells i and i+3 share a catalog. A set counts as complete when the
 * player owns a non-coupon gun, wing and armor with that set id. The one or two complete sets with
 * the highest set atk fill cells 0-2 and then 3-5. Any half with no set gets the best single
 * devices, leaving out the device chosen for the paired cell. SetEquippedBest writes this choice
 * to the profile, while IsNotiBestEquip works out the same choice read-only and reports whether it
 * differs from what is equipped.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class EquippedBest
{
    /// <summary>
    /// Scratch list used only by IsNotiBestEquip: it holds the picks for cells 0-2, in order, so
    /// cells 3-5 can leave out the device picked for their paired cell; it is cleared at the start
    /// of each call.
    /// </summary>
    List<int> listIndexDeviceOnCell;
    public EquippedBest()
    {
		listIndexDeviceOnCell = new List<int>();
    }

    /// <summary>
    /// A set is complete only when one non-coupon device with this id is found in each of the three
    /// owned lists. Each loop breaks on its first match, so countDevice ends at most at 3, and
    /// owning extra copies does not count twice.
    /// </summary>
    bool IsEnoughDeviceInSet(int idSet)
    {
        int countDevice = 0;
        List<BaseInfoDevice> listDeviceGunsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned;
		List<BaseInfoDevice> listDeviceWingsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned;
		List<BaseInfoDevice> listDeviceArmorsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned;
        for (int i = 0; i < listDeviceGunsOwned.Count; i++)
        {
            if (listDeviceGunsOwned[i].id == idSet && !listDeviceGunsOwned[i].isCoupon) 
            {
                countDevice++;
                break;
            }
        }
        for (int i = 0; i < listDeviceWingsOwned.Count; i++)
        {
            if (listDeviceWingsOwned[i].id == idSet && !listDeviceWingsOwned[i].isCoupon)
            {
                countDevice++;
                break;
            }
        }
        for (int i = 0; i < listDeviceArmorsOwned.Count; i++)
        {
            if (listDeviceArmorsOwned[i].id == idSet && !listDeviceArmorsOwned[i].isCoupon)
            {
                countDevice++;
                break;
            }
        }

        if (countDevice == 3)
            return true;
        else
            return false;
    }

    List<int> GetListIdSetEnoughDevices()
    {
        List<int> listIdSetEnoughDevices = new List<int>();
        // The position of each TypeSetDevices name is used as the set id, so ids 0 to (name count
        // - 1) are checked.
        for (int i = 0; i < typeof(TypeSetDevices).GetEnumNames().Length; i++)
        {
            if(IsEnoughDeviceInSet(i))
            {
                listIdSetEnoughDevices.Add(i);
            }    
        }
        return listIdSetEnoughDevices;
    }

    /// <summary>
    /// Returns null when no set is complete; otherwise returns the highest-atk complete set, then
    /// the runner-up if there is one, so the result holds one or two ids.
    /// </summary>
    List<int> GetListIdSetToEquip()
    {
        List<int> listIdSet = new List<int>();
        List<int> listIdSetEnoughDevices = GetListIdSetEnoughDevices();
        int countIdSet = listIdSetEnoughDevices.Count;

        if (countIdSet <= 0)
            return null;
        else
        {
            int idSet1 = GetIdSetAtkHighest(listIdSetEnoughDevices);
            // The winner is removed so the second call finds the next best; with one complete set
            // the list becomes empty and idSet2 is -1, which is not added.
            listIdSetEnoughDevices.Remove(idSet1);
            int idSet2 = GetIdSetAtkHighest(listIdSetEnoughDevices);
            listIdSet.Add(idSet1);
            if(idSet2 >= 0)
                listIdSet.Add(idSet2);
        }
        return listIdSet;
    }

    /// <summary>
    /// Scans the set ids by listDataSet[id].atk and returns -1 on an empty list. Because the
    /// comparison is strict, a tie keeps the earlier id; for example, atks 5, 8, 8 yield the second
    /// id.
    /// </summary>
    int GetIdSetAtkHighest(List<int> listIdSet)
    {
        if (listIdSet.Count <= 0)
            return -1;
        int id = listIdSet[0];
        for (int i = 0; i < listIdSet.Count; i++)
        {
            if (Singleton<GameManager>.Instance.dataSetDevice.listDataSet[listIdSet[i]].atk > Singleton<GameManager>.Instance.dataSetDevice.listDataSet[id].atk)
            {
                id = listIdSet[i];
            }
        }
        return id;
    }

    public void SetEquippedBest()
    {
        // All cells are reset before filling, so any cell that gets no device ends up cleared.
        Singleton<GameManager>.Instance.profileUser.profileDevice.RestCellEquippedDevices();
        List<int> listIdSet = GetListIdSetToEquip();
        if (listIdSet == null)
        {
            for (int i = 0; i < 3; i++)
            {
                SetIdDeviceOnCellIgnorSet(i, -1);
            }
            // With no complete set, cells 3-5 leave out whatever device the profile now holds on
            // cells 0-2, which were just written above, so the same owned entry is not equipped
            // twice.
            for (int i = 3; i < 6; i++)
            {
                SetIdDeviceOnCellIgnorSet(i, Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i % 3));
            }
        }   
        else if (listIdSet.Count == 2)
        {
            // Two complete sets: the best set fills cells 0-2 and the runner-up fills cells 3-5.
            for (int i = 0; i < 3; i++)
            {
                SetIdDeviceOnCellSameSet(i, listIdSet[0]);
            }
            for (int i = 3; i < 6; i++)
            {
                SetIdDeviceOnCellSameSet(i, listIdSet[1]);
            }
        }   
        else
        {
            // One complete set: its pieces fill cells 0-2, and cells 3-5 get the best single
            // devices excluding those pieces.
            for (int i = 0; i < 3; i++)
            {
                SetIdDeviceOnCellSameSet(i, listIdSet[0]);
            }
            for (int i = 3; i < 6; i++)
            {
                SetIdDeviceOnCellIgnorSet(i, Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i % 3));
            }
        }
    }

    /// <summary>
    /// Recomputes the SetEquippedBest choice without writing it and returns true at the first cell
    /// whose pick is missing, or differs in id, rare, star or level from the equipped device. A
    /// pick that differs from the equipped device only by list index, with identical stats, does
    /// not trigger a notification.
    /// </summary>
    public bool IsNotiBestEquip()
    {
        bool isNoti = false;
        // The scratch list is cleared here because the else branches add three entries and then
        // index them by i % 3.
        listIndexDeviceOnCell.RemoveRange(0, listIndexDeviceOnCell.Count);
        int indexDeviceCheckInCell;
        List<int> listIdSet = GetListIdSetToEquip();
        if (listIdSet == null)
        {
            for (int i = 0; i < 6; i++)
            {                
                if (i < 3)
                {
                    indexDeviceCheckInCell = GetIdDeviceOnCellIgnorSet(i, -1);
                    listIndexDeviceOnCell.Add(indexDeviceCheckInCell);
                }
                else
                {
                    // Here the exclusion uses the freshly computed pick for the paired cell, where
                    // SetEquippedBest reads the paired cell back from the profile after writing
                    // it.
                    indexDeviceCheckInCell = GetIdDeviceOnCellIgnorSet(i, listIndexDeviceOnCell[i % 3]);
                }
                // Equal indices need no check; differing indices are passed to IsOtherDevice so
                // that copies with the same stats count as the same device.
                if (indexDeviceCheckInCell != Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i))
                {
                    isNoti = IsOtherDevice(i, indexDeviceCheckInCell, Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i));
                    if (isNoti)
                        break;
                }
            }    
        }
        else if (listIdSet.Count == 2)
        {
            for (int i = 0; i < 6; i++)
            {
                if(i < 3)
                {
                    indexDeviceCheckInCell = GetIdDeviceOnCellSameSet(i, listIdSet[0]);
                }
                else
                {
                    indexDeviceCheckInCell = GetIdDeviceOnCellSameSet(i, listIdSet[1]);
                }

                if (indexDeviceCheckInCell != Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i))
                {
                    isNoti = IsOtherDevice(i, indexDeviceCheckInCell, Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i));
                    if (isNoti)
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {               
                if (i < 3)
                {
                    indexDeviceCheckInCell = GetIdDeviceOnCellSameSet(i, listIdSet[0]);
                    listIndexDeviceOnCell.Add(indexDeviceCheckInCell);
                }
                else
                {
                    // Cells 3-5 leave out the set piece picked for the paired cell, which was
                    // stored in the scratch list above.
                    indexDeviceCheckInCell = GetIdDeviceOnCellIgnorSet(i, listIndexDeviceOnCell[i % 3]);
                }
                if (indexDeviceCheckInCell != Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i))
                {
                    isNoti = IsOtherDevice(i, indexDeviceCheckInCell, Singleton<GameManager>.Instance.profileUser.profileDevice.GetIndexDeviceEquip(i));
                    if (isNoti)
                        break;
                }
            }
        }
        return isNoti;
    }

    /// <summary>
    /// A -1 on either side means one slot would be empty while the other is not, so this counts as
    /// a difference. The caller only gets here when the two indices differ, so both are never -1.
    /// </summary>
    bool IsOtherDevice(int cell, int indexDeviceCheck, int indexDeviceEquipped)
    {
        bool isOtherDevice = false;
        if (indexDeviceEquipped == -1 || indexDeviceCheck == -1)
            return true;

        // cell % 3 maps the cell to its catalog, so that the matching owned list is compared.
        switch ((CatalogDevices)(cell % 3))
        {
            case CatalogDevices.Gun:
                isOtherDevice = IsDifferentDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned, indexDeviceCheck, indexDeviceEquipped);
                break;
            case CatalogDevices.Wing:
                isOtherDevice = IsDifferentDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned, indexDeviceCheck, indexDeviceEquipped);
                break;
            case CatalogDevices.Armor:
                isOtherDevice = IsDifferentDevice(Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned, indexDeviceCheck, indexDeviceEquipped);
                break;
        }
        return isOtherDevice;
    }

    /// <summary>
    /// Two entries count as the same device when id, rare, star and level all match; for example,
    /// two copies with the same id at levels 3 and 4 differ.
    /// </summary>
    bool IsDifferentDevice(List<BaseInfoDevice> listOwned, int indexDeviceCheck, int indexDeviceEquipped)
    {
        if(listOwned[indexDeviceCheck].id == listOwned[indexDeviceEquipped].id
            && listOwned[indexDeviceCheck].rare == listOwned[indexDeviceEquipped].rare
            && listOwned[indexDeviceCheck].star == listOwned[indexDeviceEquipped].star
            && listOwned[indexDeviceCheck].level == listOwned[indexDeviceEquipped].level)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Equips this set's piece for the cell's catalog, or clears the cell when no non-coupon piece
    /// is owned.
    /// </summary>
    void SetIdDeviceOnCellSameSet(int cell, int idDevice)
    {
        int devideSelect = -1;
        switch ((CatalogDevices)(cell % 3))
        {
            case CatalogDevices.Gun:
                devideSelect = GetIndexDeviceGunATKHighestOnSet(idDevice);
                if (devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
            case CatalogDevices.Wing:
                devideSelect = GetIndexDeviceWingATKHighestOnSet(idDevice);
                if (devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
            case CatalogDevices.Armor:
                devideSelect = GetIndexDeviceArmorATKHighestOnSet(idDevice);
                if (devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
        }
    }

    /// <summary>
    /// Read-only twin of SetIdDeviceOnCellSameSet; returns the owned-list index, or -1.
    /// </summary>
    int GetIdDeviceOnCellSameSet(int cell, int idDevice)
    {
        int devideSelect = -1;
        switch ((CatalogDevices)(cell % 3))
        {
            case CatalogDevices.Gun:
                devideSelect = GetIndexDeviceGunATKHighestOnSet(idDevice);
                break;
            case CatalogDevices.Wing:
                devideSelect = GetIndexDeviceWingATKHighestOnSet(idDevice);
                break;
            case CatalogDevices.Armor:
                devideSelect = GetIndexDeviceArmorATKHighestOnSet(idDevice);
                break;
        }
        return devideSelect;
    }

    /// <summary>
    /// Equips the best non-set device for the cell's catalog, skipping the owned index passed in;
    /// -1 skips nothing. The cell is cleared when no device qualifies.
    /// </summary>
    void SetIdDeviceOnCellIgnorSet(int cell, int indexDeviceOnCellOther)
    {
        int devideSelect = -1;
        switch ((CatalogDevices)(cell % 3))
        {
            case CatalogDevices.Gun:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Gun, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned);
                if(devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
            case CatalogDevices.Wing:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Wing, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned);
                if (devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
            case CatalogDevices.Armor:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Armor, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned);
                if (devideSelect >= 0)
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned[devideSelect]);
                else
                    Singleton<GameManager>.Instance.profileUser.profileDevice.SetIndexDeviceEquip(cell, null);
                break;
        }
    }

    /// <summary>
    /// Read-only twin of SetIdDeviceOnCellIgnorSet, used by IsNotiBestEquip.
    /// </summary>
    int GetIdDeviceOnCellIgnorSet(int cell, int indexDeviceOnCellOther)
    {
        int devideSelect = -1;
        switch ((CatalogDevices)(cell % 3))
        {
            case CatalogDevices.Gun:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Gun, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned);
                break;
            case CatalogDevices.Wing:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Wing, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned);
                break;
            case CatalogDevices.Armor:
                devideSelect = GetIndexDeviceATKHighest((int)CatalogDevices.Armor, indexDeviceOnCellOther, Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned);
                break;
        }
        return devideSelect;
    }  

    /// <summary>
    /// Returns the index of the first non-coupon owned gun whose id equals idSet, in list order, or
    /// -1. No atk comparison is made.
    /// </summary>
    int GetIndexDeviceGunATKHighestOnSet(int idSet)
    {
        int indexDeviceMaxAtkOnSet = -1;
        List<BaseInfoDevice> listDeviceGunsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceGunsOwned;
        for (int i = 0; i < listDeviceGunsOwned.Count; i++)
        {
            if (!listDeviceGunsOwned[i].isCoupon && listDeviceGunsOwned[i].id == idSet)
            {
                indexDeviceMaxAtkOnSet = i;
                break;
            }                
        }    
        return indexDeviceMaxAtkOnSet;
    }

    /// <summary>
    /// Same first-match lookup over owned wings.
    /// </summary>
    int GetIndexDeviceWingATKHighestOnSet(int idSet)
    {
        int indexDeviceMaxAtkOnSet = -1;
        List<BaseInfoDevice> listDeviceWingsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceWingsOwned;
        for (int i = 0; i < listDeviceWingsOwned.Count; i++)
        {
            if (!listDeviceWingsOwned[i].isCoupon && listDeviceWingsOwned[i].id == idSet)
            {
                indexDeviceMaxAtkOnSet = i;
                break;
            }   
        }
        return indexDeviceMaxAtkOnSet;
    }

    /// <summary>
    /// Same first-match lookup over owned armors.
    /// </summary>
    int GetIndexDeviceArmorATKHighestOnSet(int idSet)
    {
        int indexDeviceMaxAtkOnSet = -1;
        List<BaseInfoDevice> listDeviceArmorsOwned = Singleton<GameManager>.Instance.profileUser.profileDevice.listDeviceArmorsOwned;
        for (int i = 0; i < listDeviceArmorsOwned.Count; i++)
        {
            if (!listDeviceArmorsOwned[i].isCoupon && listDeviceArmorsOwned[i].id == idSet)
            {
                indexDeviceMaxAtkOnSet = i;
                break;
            }
        }

        return indexDeviceMaxAtkOnSet;
    }

    /// <summary>
    /// Returns -1 when the list is empty or has no eligible entry, meaning non-coupon and not
    /// indexCellOther. If the first loop finds nothing, the second loop finds nothing either, so
    /// the -1 start index is never read.
    /// </summary>
    int GetIndexDeviceATKHighest(int idCatalogDevices, int indexCellOther, List<BaseInfoDevice> listDevicesOwned)
    {
        int indexDeviceMaxAtkOnSet = -1;

        if (listDevicesOwned.Count <= 0)
            return -1;

        List<int> listIndexTheSameStar = new List<int>();
        for (int i = 0; i < listDevicesOwned.Count; i++)
        {
            if (!listDevicesOwned[i].isCoupon && i != indexCellOther)
            {
                indexDeviceMaxAtkOnSet = i;
                listIndexTheSameStar.Add(indexDeviceMaxAtkOnSet);
                break;
            }
        }

        // Collects the leading run of eligible entries after the first that share its star and
        // level. The first eligible entry with a different star or level ends the scan, so later
        // entries are never compared; for example, with [star2 lv5, star2 lv5, star1 lv9], only
        // the first two are candidates.
        for (int i = indexDeviceMaxAtkOnSet + 1; i < listDevicesOwned.Count; i++)
        {
            if (i != indexCellOther && !listDevicesOwned[i].isCoupon)
            {
                if (listDevicesOwned[i].star == listDevicesOwned[indexDeviceMaxAtkOnSet].star
                    && listDevicesOwned[i].level == listDevicesOwned[indexDeviceMaxAtkOnSet].level)
                {
                    listIndexTheSameStar.Add(i);
                }
                else
                {
                    break;
                }             
            }            
        }

        if (listIndexTheSameStar.Count <= 0)
        {
            return -1;
        }

        indexDeviceMaxAtkOnSet = listIndexTheSameStar[0];
        // Atk is atkStart + (level - 1) * ratioAtk, taken from the catalog's info for that id and
        // star; for example, atkStart 10, ratioAtk 2 and level 3 give 10 + 2 * 2 = 14.
        DataDevice dataDevice = Singleton<GameManager>.Instance.dataDevices[idCatalogDevices];
        for (int i = 1; i < listIndexTheSameStar.Count; i++)
        {
            int indexDeviceCheck = listIndexTheSameStar[i];
            int atkDeviceCheck = dataDevice.listInfoDevices[listDevicesOwned[indexDeviceCheck].id].dictInfoDevices[listDevicesOwned[indexDeviceCheck].star].atkStart
                + (listDevicesOwned[indexDeviceCheck].level - 1) * dataDevice.listInfoDevices[listDevicesOwned[indexDeviceCheck].id].dictInfoDevices[listDevicesOwned[indexDeviceCheck].star].ratioAtk;

            int atkDeviceHighest = dataDevice.listInfoDevices[listDevicesOwned[indexDeviceMaxAtkOnSet].id].dictInfoDevices[listDevicesOwned[indexDeviceMaxAtkOnSet].star].atkStart
                + (listDevicesOwned[indexDeviceMaxAtkOnSet].level - 1) * dataDevice.listInfoDevices[listDevicesOwned[indexDeviceMaxAtkOnSet].id].dictInfoDevices[listDevicesOwned[indexDeviceMaxAtkOnSet].star].ratioAtk;
            // The comparison is strict, so among equal atk values the earliest candidate in the
            // list wins.
            if (atkDeviceCheck > atkDeviceHighest)
                indexDeviceMaxAtkOnSet = listIndexTheSameStar[i];
        }

        return indexDeviceMaxAtkOnSet;
    }
}
