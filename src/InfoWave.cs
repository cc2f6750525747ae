/*
 * Holds one wave's settings as MapController reads them: enemy types in spawn order, their
 * positions for straight waves, the spline tangent mode, the seconds between spawns on a path
 * (offset), and which enemy carries item drops.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;


public class InfoWave : MonoBehaviour
{
    public int id;
    public WrapMode wrapMode;
    public TypePath typePath;
    [Space(5)]
    [Header("====== ENEMY CONFIG ======")]
    public float HPBonus = 1;
    public float pathSpeed= 1;
    [Space(5)]
    [Header("====== BULLET CONFIG ======")]
    [Range(0,100)]
    public int shootPercent=50;
    public float BulletSpeedBonus = 1;
    public float timeDelay;
    [Space(5)]
    [Header("====== GENERAL CONFIG ======")]
	public float offset = 0.3f;
    public float pathDamageBonus;
    public bool isSameEnemyOnPath;
    public List<TypeEnemy> listEnemy;
    public List<Vector3> listPosEnemy;
    public Spline.TangentMode tangentMode = Spline.TangentMode.UseTangents;
    public TypeMove typeMove = TypeMove.Path;

    [SerializeField]
    public bool isDropItem;
    [SerializeField,HideInInspector]
    public int indexEnemyDropItem;
    [SerializeField, HideInInspector]
    public List<ItemDrop> listItemDrop;



    private void OnValidate()
    {
    }
}

[System.Serializable]
public class ItemDrop
{
    public TypeItem itemType;
    public int hpPercent;
}
