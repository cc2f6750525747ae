/*
 * A laser-pair variant whose second part starts radius units straight above the first, with the
 * shield always on the first part. Each update steps the second part with a zero direction before
 * the group update. The laser range test accepts the parts in either left-right order, because
 * part 0 need not stay on the left.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyL2_2 : EnemyL2_1
{
  
  /// <summary>
  /// Vertical gap between the parts at setup, editable in the Inspector.
  /// </summary>
  [SerializeField]
  private float radius = 2f;

  protected override void SetupEnemy()
  {
    Vector3 v3Pos = Vector3.zero;
    //setup part 1
    listPartEnemy[0].transform.position = transform.position;

    //setup part 2
    v3Pos.x = transform.position.x;
    v3Pos.y = transform.position.y + radius;
    listPartEnemy[1].transform.position = v3Pos;


    //setup laze
    countEnemy = listPartEnemy.Count;
    for (int i = 0; i < countEnemy; i++)
    {
      PartEnemyL2_1 enemy = (PartEnemyL2_1)listPartEnemy[i];
      enemy.InitPartEnemy(this);
    }
    lineRenderer.gameObject.SetActive(true);

    // setup shield
    shieldEnemy.transform.position = listPartEnemy[0].transform.position;

    shieldEnemy.gameObject.SetActive(true);

    enemyContainShield = listPartEnemy[0];

    // The shield is always on part 0, with its collider off.
    partEnemyShield = (PartEnemyL2_1)listPartEnemy[0];
    partEnemyShield.ActiveBoxCollider(false);


    lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
    lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);
  }
  protected override void Move(Vector3 dir)
  {
    base.Move(dir);
  }
  public override void UpdateEnemy(Vector3 dir)
  {
    // Part 1 is stepped here with a zero direction before the group update runs.
    listPartEnemy[1].UpdateEnemy(Vector3.zero);

    base.UpdateEnemy(dir);
  }

  protected override bool IsCheckCollisonLaze()
  {
    if (countEnemy < 2)
    {
      return false;
    }

    // Picks which part is on the left. Example: part 0 at x 3 and part 1 at x 1 take the else
    // branch, so the ship must be strictly within (1, 3). At equal x, as right after setup, no
    // point fits and the test fails.
    if (listPartEnemy[0].transform.position.x <= listPartEnemy[1].transform.position.x)
    {
      if (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x <= listPartEnemy[0].transform.position.x
      || Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x >= listPartEnemy[1].transform.position.x)
      {
        return false;
      }
    }
    else
    {
      if (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x <= listPartEnemy[1].transform.position.x
      || Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x >= listPartEnemy[0].transform.position.x)
      {
        return false;
      }
    }

    return true;
  }
  protected override bool IsCheckCollisonLazeSupport()
  {
    if (Singleton<GameController>.Instance.playerSupport == null)
    {
      return false;
    }

    if (countEnemy < 2)
    {
      return false;
    }

    // Same ordering rule as the player test, applied to the support ship.
    if (listPartEnemy[0].transform.position.x <= listPartEnemy[1].transform.position.x)
    {
      if (Singleton<GameController>.Instance.playerSupport.transform.position.x <= listPartEnemy[0].transform.position.x
      || Singleton<GameController>.Instance.playerSupport.transform.position.x >= listPartEnemy[1].transform.position.x)
      {
        return false;
      }
    }
    else
    {
      if (Singleton<GameController>.Instance.playerSupport.transform.position.x <= listPartEnemy[1].transform.position.x
      || Singleton<GameController>.Instance.playerSupport.transform.position.x >= listPartEnemy[0].transform.position.x)
      {
        return false;
      }
    }

    return true;
  }

  public override void DebugDie()
  {
    DebugCustom.LogEditor("Die L2_2");
  }
}
