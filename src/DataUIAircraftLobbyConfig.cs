/*
 * Odin-serialized asset holding the passive skill sprites for the aircraft lobby, as one enabled
 * array and one disabled array.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "DataUIAircraftLobbyConfig", menuName = "SkyForce/DataUIAircraftLobbyConfig")]
public class DataUIAircraftLobbyConfig : SerializedScriptableObject
{
    [Header("Sprite SkillPassive")]
    public Sprite[] imgEnablePassiveSkill;
    public Sprite[] imgDisablePassiveSkill;
}
