/*
 * Each WaveDataConfig pairs a WavePath with a WaveNormal. A WavePath sends a number of one enemy
 * type along a path ID, with a start time and a delay. A WaveNormal lists enemies with fixed
 * Vector3 positions and one start time.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[System.Serializable]
public class WaveDataConfig
{
    public WavePath wavePath;
    public WaveNormal waveNormal;
}

[System.Serializable]
public class WavePath
{
    public int pathID;
    public TypeEnemy enemyType;
    public int numEnemy;
    public float timeDelay;
    public float timeStart;
}

[System.Serializable]
public class WaveNormal 
{
    public List<EnemyWave> listEnemy;
    public float timeStart;
}

[System.Serializable]
public class EnemyWave
{
    public TypeEnemy enemyType;
    public Vector3 pos;
}
