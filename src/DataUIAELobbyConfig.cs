/*
 * Asset holding arrays of enabled and disabled AE sprites, created from the SkyForce asset menu.
 */
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu(fileName = "DataUIAELobbyConfig", menuName = "SkyForce/DataUIAELobbyConfig")]
public class DataUIAELobbyConfig : SerializedScriptableObject {
    public Sprite[] imgEnableAE;
    public Sprite[] imgDisableAE;
}
