/*
 * Extends the chest reveal with device and fragment badges. After the base reveal, the gift type's
 * position in TypeGift picks the frame. Types from Device_Armor_0 up to before Frag_Iron_Gun_2,
 * except HackT2, get the first box sprite and no fragment mark. Types from Frag_Iron_Gun_2 onward
 * get the second sprite and the fragment mark. Other types leave these objects as they were.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class ElementRewardDevice : ElementReward {
    [SerializeField] GameObject objInfoDevice;
    [SerializeField] GameObject objCount;
    [SerializeField] UnityEngine.UI.Image imgBoxLvl;
    [SerializeField] GameObject objFrag;
    public override IEnumerator SetInfoOpenChest() {
        // Yielding the base enumerator runs it as a nested coroutine, so the badges appear only
        // after its 1.5-second wait.
        yield return base.SetInfoOpenChest();

        #region Device
        if (gift.typeGift >= TypeGift.Device_Armor_0 && gift.typeGift != TypeGift.HackT2 && gift.typeGift < TypeGift.Frag_Iron_Gun_2) {
            objInfoDevice.SetActive(true);
            objCount.SetActive(false);
            imgBoxLvl.sprite = Singleton<GameManager>.Instance.dataSetDevice.listSprBoxLvlRara[0];
            objFrag.SetActive(false);
        }
        #endregion
        #region Frag    
        else if (gift.typeGift >= TypeGift.Frag_Iron_Gun_2) {
            objInfoDevice.SetActive(true);
            objCount.SetActive(false);
            imgBoxLvl.sprite = Singleton<GameManager>.Instance.dataSetDevice.listSprBoxLvlRara[1];
            objFrag.SetActive(true);
        }
        #endregion
    }
}
