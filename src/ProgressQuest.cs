/*
 * Asset listing progress quests. Each entry ties an honor type and a quest type to a name, a
 * description and a progress value, plus a gift type and quantity.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SkyForce;

[Serializable]
public class ElementProgressQuestData
{
    public TypeHonor typeHonor;
    public TypeProgressQuest typeQuest;
    public string name;
    public string description;
    public int progress;
    public TypeGiftQuest typeGift;
    public int quantity;
}

[CreateAssetMenu(fileName ="Data ProgressQuest", menuName = "SkyForce/Data ProgressQuest" )]
public class ProgressQuestDataConfig : ScriptableObject
{
    public List<ElementProgressQuestData> listData;
}
