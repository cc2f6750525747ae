/*
 * Odin-serialized asset of device UI sprites: enabled and disabled lists for gun, wing and armor,
 * plus hidden, level cell and star lists, and three single sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DataUIDeviceConfig", menuName = "SkyForce/DataUIDeviceConfig")]
public class DataUIDeviceConfig : SerializedScriptableObject
{
	public List<Sprite> listSpriteDeviceGunEnable,
		listSpriteDeviceWingEnable,
		listSpriteDeviceArmorEnable,
		listSpriteDeviceGunDisable,
		listSpriteDeviceWingDisable,
		listSpriteDeviceArmorDisable,
		listSpriteDeviceHide,
		listSpriteCellLevel,
		listSpriteStar;

	public Sprite sprQuestion, sprCell, sprAdd;
}
