/*
 * Odin-serialized asset of device sets, where each AttributeSet gives a name with hp, atk and aoe
 * integers, alongside an integer ratio list and box sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DataSetDeviceConfig", menuName = "SkyForce/Data Set Device")]
public class DataSetDevice : SerializedScriptableObject
{
	public List<AttributeSet> listDataSet;
	public List<int> ratioUpgradeRareDevices;
	public List<Sprite> listSprBoxLvlRara;
}

public class AttributeSet
{
	public string name;
	public int hp;
	public int atk;
	public int aoe;
}
