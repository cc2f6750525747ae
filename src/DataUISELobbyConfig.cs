/*
 * Asset holding arrays of enabled and disabled SE sprites, created from the SkyForce asset menu.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "DataUISELobbyConfig", menuName = "SkyForce/DataUISELobbyConfig")]
public class DataUISELobbyConfig : SerializedScriptableObject {
    public Sprite[] imgEnableSE;
    public Sprite[] imgDisableSE;
}
