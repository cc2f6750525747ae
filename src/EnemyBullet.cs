/*
 * The base for enemy bullets. Init marks the bullet as an enemy bullet and casts the character to
 * EnemyController, which throws for any other type. It then sets atk either to
 * percentDamageOfPlayer percent of the player's max HP when isOverideInfo is set, or to the
 * enemy's own atk.
 */
using UnityEngine;

public class EnemyBullet : UbhBullet
{
	public bool isOverideInfo;
	public float percentDamageOfPlayer;
	
	public EnemyController enemyController { get; set; }

	public override void Init(UnityEngine.Object character)
	{
		base.Init(character);
		isEnemyBullet = true;
		enemyController = (EnemyController)character;
		if(isOverideInfo)
			atk = percentDamageOfPlayer*Singleton<GameController>.Instance.shipController.maxHp/100f;
		else
			atk = enemyController.atk;
	}
}
