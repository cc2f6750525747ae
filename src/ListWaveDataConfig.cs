/*
 * Asset listing WaveDataConfig entries, each pairing a path wave with a normal wave.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Wave Data", menuName = "SkyForce/Wave Data ")]
public class ListWaveDataConfig : ScriptableObject
{
    public List<WaveDataConfig> listWavePath;
}
