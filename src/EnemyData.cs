/*
 * Enemy rows hold hp, attack, movement and bullet speed, shot timing, a materialGear count, score
 * and coin. They are edited in a ListEnemyData asset made from the SkyForce create menu.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyData 
{
    public string name;
    public float hp;
    public float atk;
    public float moveSpeed;
    public int materialGear;
    public float bulletSpeed;
    public float timeShoot;
    public int score;
    public int coin;
}


[CreateAssetMenu(fileName ="Data Enemys", menuName = "SkyForce/Data Enemys")]
public class ListEnemyData : ScriptableObject
{
    public List<EnemyData> enemyData;
}
