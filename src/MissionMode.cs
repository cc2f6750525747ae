/*
 * Asset listing mission entries, each holding a TypeMissionMode with a name and a quantity.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;

[CreateAssetMenu(fileName ="Data MissionMode" ,menuName = "SkyForce/Data MissionMode")]
public class MissionMode : ScriptableObject
{
    public List<ElementMissionMode> listMissionMode;
}

[System.Serializable]
public class ElementMissionMode
{
    public TypeMissionMode typeMission;
    public string name;
    public int quantity;
}
