/*
 * A laser-pair variant with both parts level, offsetX on either side, and the shield on a random
 * part. Instead of moving the group, Move steps only one part at a time and switches sides every
 * timePartEnemyMove seconds. It also keeps the shield on the part that carries it.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyL2_3 : EnemyL2_1
{
  private bool isMoveEnemyLeft;
  /// <summary>
  /// Side-switch timer, separate from EnemyL2_1's damage timer.
  /// </summary>
  private float time;

  protected override void SetupEnemy()
  {
    isMoveEnemyLeft = true;

    Vector3 v3Pos = Vector3.zero;
    //setup part 1
    v3Pos.x = transform.position.x - Singleton<GameManager>.Instance.enemyConfig.offsetX;
    v3Pos.y = transform.position.y;
    listPartEnemy[0].transform.position = v3Pos;

    //setup part 2
    v3Pos.x = transform.position.x + Singleton<GameManager>.Instance.enemyConfig.offsetX;
    listPartEnemy[1].transform.position = v3Pos;


    //setup laze
    countEnemy = listPartEnemy.Count;
    for (int i = 0; i < countEnemy; i++)
    {
      PartEnemyL2_3 enemy = (PartEnemyL2_3)listPartEnemy[i];
      enemy.InitPartEnemy(this);
    }
    lineRenderer.gameObject.SetActive(true);

    lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
    lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);

    // setup shield
    int rd = Random.Range(0, 2);
    if (rd == 0)
    {
      shieldEnemy.transform.position = listPartEnemy[0].transform.position;
      enemyContainShield = listPartEnemy[0];
    }
    else
    {
      shieldEnemy.transform.position = listPartEnemy[1].transform.position;
      enemyContainShield = listPartEnemy[1];
    }

    shieldEnemy.gameObject.SetActive(true);

    partEnemyShield = (PartEnemyL2_3)enemyContainShield;
    partEnemyShield.ActiveBoxCollider(false);
  }
  protected override void Move(Vector3 dir)
  {
    // The shield follows its part, because that part moves on its own.
    shieldEnemy.transform.position = enemyContainShield.transform.position;

    if (isMoveEnemyLeft)
    {
      listPartEnemy[0].UpdateEnemy(Vector3.zero);
    }
    else
    {
      listPartEnemy[1].UpdateEnemy(Vector3.zero);
    }

    time += Time.deltaTime;
    // Example: timePartEnemyMove 2 gives the left part a little over 2 s of steps, then the right
    // part.
    if (time > Singleton<GameManager>.Instance.enemyConfig.timePartEnemyMove)
    {
      time = 0f;

      if (isMoveEnemyLeft)
      {
        isMoveEnemyLeft = false;
      }
      else
      {
        isMoveEnemyLeft = true;
      }
    }
  }
  public override void CheckDieAllEnemy()
  {
    // Base runs first, so countEnemy and SetupMove are updated before the flag is cleared.
    base.CheckDieAllEnemy();

    if(countEnemy <= 1)
    {
      partEnemyShield.isMoveStraight = false;
    }
  }
}
