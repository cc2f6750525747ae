/*
 * Asset of satellite sprite arrays for the lobby, created from the SkyForce asset menu. Skill and
 * satellite sprites come in enabled and disabled sets, with separate sets for upgrades and the
 * main menu.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "DataUISatelliteLobbyConfig", menuName = "SkyForce/DataUISatelliteLobbyConfig")]
public class DataUISatelliteLobbyConfig : SerializedScriptableObject {
    [Header("Sprite Skill Satellite")]
    public Sprite[] imgEnableSkillSatellite;
    public Sprite[] imgDisableSkillSatellite;

    public Sprite[] imgEnableSatellite;
    public Sprite[] imgDisableSatellite;

    public Sprite[] imgSatelliteUpgrade;

    public Sprite[] imgEnableSatelliteMainMenu;
}
