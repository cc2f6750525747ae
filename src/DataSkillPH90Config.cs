/*
 * Asset of timing arrays, durations and per-entry damage values for the PH90 skill, created from
 * the SkyForce asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "data Skill PH90", menuName = "SkyForce/Data Skill PH90")]
public class DataSkillPH90Config : ScriptableObject {
    public float[] timeCoutDown_State_Bullet2;
    public float duration_State_Bullet2;
    public float timeActiveSkill;
    public float durationSkill;
    public float[] dameSkill;
}
