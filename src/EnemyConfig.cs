/*
 * Asset of enemy tuning floats grouped under zone headers: laser distance and damage, collision
 * radius, idle and move delays, follow speeds and support damage for zone 2, then suicide bomb
 * distance and an invisible rocket count for zone 3.
 */
using UnityEngine;
using Sirenix.OdinInspector;


[CreateAssetMenu(fileName = "EnemyConfig", menuName = "SkyForce/Enemy Config")]
public class EnemyConfig : ScriptableObject
{
	[Header("Enemy Zone 2")]
	public float distanceDamLazeL;
	public float radiusCollisionEnemyL;
	public float timeDamPersecond;
	public float offsetX;
	public float offsetY;
	public float ratioDamEnemyL;
	public float timeIdleEnemyL;
	public float timeDelayMoveEnemyL;
	public float speedMoveToPlayer;
	public float speedRotateFollowPlayer;
	public float timePartEnemyMove;
	public float timeFollowRocketTank;
	public float dmgSupportPlayer;
	public float dmgPerseconSupportPlayer;

	[Header("Zone 3")]
	[Space(30)]
	public float distanceSuiSuicidalBombAI;
	public float numberRocketInvisibleAI;
}
