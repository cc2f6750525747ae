/*
 * Asset listing daily quests; each entry carries a target type and quest type, a display name and
 * description, a gift type, and two integer lists named progress and quantity.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "Data DailyQuest", menuName = "SkyForce/Data DailyQuest")]
public class DailyQuestDataConfig : ScriptableObject
{
    public List<ElementDailyQuestData> listData;

}

[System.Serializable]
public class ElementDailyQuestData
{
    public TypeTargerQuest typeTarget;
    public TypeDailyQuest typeQuest;
    public string name;
    public string description;
    public TypeGiftQuest typeGift;
    public List<int> progress;
    public List<int> quantity;
}
