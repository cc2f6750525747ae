/*
 * Shows a set from a caller-given ownership array. The type is set first because both helpers
 * index by it.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementInfoSet : ElementSetDevice
{
    public void SetInfoSet(int typeSet, int[] listNumberDeviceInSet)
    {
        this.type = (TypeSetDevices) typeSet;
        this.SetIcon(listNumberDeviceInSet);
        base.SetInfoAttribute(listNumberDeviceInSet);
    }
}
