/*
 * Odin-serialized asset mapping an integer key to a list of storm elements, each giving a start
 * and an end X position.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DataStorm", menuName = "SkyForce/Data Storm")]
public class DataStorm : SerializedScriptableObject
{
	public Dictionary<int, List<DataElementStorm>> dataStorm;
}

public class DataElementStorm
{
	public float posXStart;
	public float posXEnd;
}
