/*
 * VIP configuration asset and its per-tier gift record. Each TypeVip maps to a GiftVip that holds
 * its gift, display name, benefit text keys and config values.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using SkyForce;

[CreateAssetMenu(fileName = "DataVip", menuName = "SkyForce/Data Vip")]
public class DataVip : SerializedScriptableObject {
    public List<int> listDiamondsVip;
    public Dictionary<TypeVip, GiftVip> dictGiftVip;
    /// <summary>
    /// Tick sprites for benefit rows: index 0 marks a tier already reached and index 1 marks one
    /// not yet reached.
    /// </summary>
    public List<Sprite> listSpriteTick;
    public List<float> listConfigMaxEnergey;
}

public class GiftVip {
    public TypeGiftVip type;
    public int quantity;
    public Sprite icon;
    public string txtName;
    public List<string> listBenefits;
    public List<float> listConfigs;
}
