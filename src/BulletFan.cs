/*
 * Enemy bullet that takes its damage from the BaseEnemy that fires it.
 */
using UnityEngine;

public class BulletFan : UbhBullet
{
    public BaseEnemy enemy {get;set;}
    public override void Init(Object character)
    {
        base.Init(character);
        isEnemyBullet = true;
        enemy = (BaseEnemy)character;
        atk = enemy.atk;
    }
}
