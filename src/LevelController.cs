/*
 * Serialized level layout that MapController consumes in list order: per-wave PathData (wave
 * settings, spline points, scroll distance at which it starts, movement type) and island
 * placements keyed by pool id.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.Assertions;



public class LevelController : MonoBehaviour
{
    public TypeMap typeMap;
    public int level;
    public Transform transformPath;
    public Transform transformIsLand;
    [SerializeField]
    public List<PathData> listPath;
    [SerializeField]
    public List<IslandData> listIsLand;
    private int pathCountCurrent;
}

[System.Serializable]
public class IslandData
{
    public int isLandId;
    public Vector3 pos;
}

[System.Serializable]
public class PathData
{
    public InfoWave infoWave;
    public List<Vector3> listPos;
    public float posStart;
    public TypeMove typeMove;
}
