/*
 * Runs a pair of part enemies joined by a laser line. Setup places the two parts on either side of
 * this object, gives each a back-reference, and moves a shield onto one of them, whose box
 * collider is turned off. Each update ticks the parts' damage, redraws the line between them, and
 * tests the player ship and the support ship against it, applying an entry hit and then periodic
 * damage. countEnemy tracks parts still in play and is decremented by CheckDieAllEnemy and
 * CheckMoveOutScreen; one left drops the laser and shield, and none left ends the group.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EnemyL2_1 : EnemyMoveStraight
{
  /// <summary>
  /// The laser code reads only indices 0 and 1, and the range test expects index 0 on the left.
  /// </summary>
  public List<EnemyController> listPartEnemy;
  protected EnemyController enemyContainShield;
  protected PartEnemyL2_1 partEnemyShield;

  protected int countEnemy;

  public ShieldEnemy shieldEnemy;
  public LineRenderer lineRenderer;

  private float S;//area
  private float CH;//distance from an enemy to the center of the line connecting two enemies
  private float distaceTowEnemy;
  private Vector3 v3DistanceTowEnemy;
  private float time;//the time period to damage is possible
  private float timeSupport;
  private bool isHitPlayer;
  private bool isHitSupport;
  private float damePersecond;

  public override void InitInfor(InfoWave infoWave)
  {
    base.InitInfor(infoWave);
    // Parts are initialised before Init, because SetupEnemy needs countEnemy and the parts' own
    // setup.
    countEnemy = listPartEnemy.Count;
    for (int i = 0; i < countEnemy; i++)
    {
      listPartEnemy[i].InitInfor(infoWave);
    }

    Init();
  }
  private void Init()
  {
    atk = Singleton<GameManager>.Instance.enemyConfig.ratioDamEnemyL * Singleton<GameController>.Instance.shipController.maxHp;
    if (infoWave != null)
    {
      atk = atk + atk * infoWave.pathDamageBonus;
    }

    SetupEnemy();

    // The periodic tick is a tenth of atk. Example: atk 50 gives 5 per tick.
    damePersecond = atk / 10;
    lineRenderer.sortingLayerID = 25145767; //sorting layer in Inspector/Layers/Sorting layers inspector tab
  }
  protected virtual void SetupEnemy()
  {
    Vector3 v3Pos = Vector3.zero;
    //setup part 1
    v3Pos.x = transform.position.x - Singleton<GameManager>.Instance.enemyConfig.offsetX;
    // y is random within ±offsetY of this object, so the laser can slant.
    v3Pos.y = Random.Range(transform.position.y - Singleton<GameManager>.Instance.enemyConfig.offsetY, transform.position.y + Singleton<GameManager>.Instance.enemyConfig.offsetY);
    listPartEnemy[0].transform.position = v3Pos;

    //setup part 2
    v3Pos.x = transform.position.x + Singleton<GameManager>.Instance.enemyConfig.offsetX;
    v3Pos.y = Random.Range(transform.position.y - Singleton<GameManager>.Instance.enemyConfig.offsetY, transform.position.y + Singleton<GameManager>.Instance.enemyConfig.offsetY);
    listPartEnemy[1].transform.position = v3Pos;

    //setup laze
    for (int i = 0; i < countEnemy; i++)
    {
      // Each part receives this group as its owner.
      PartEnemyL2_1 enemy = (PartEnemyL2_1)listPartEnemy[i];
      enemy.InitPartEnemy(this);
    }
    lineRenderer.gameObject.SetActive(true);
    lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
    lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);

    // setup shield
    int rd = Random.Range(0, 2);
    if(rd == 0)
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

    partEnemyShield = (PartEnemyL2_1)enemyContainShield;
    // The shielded part's box collider stays off while the shield sits on it.
    partEnemyShield.ActiveBoxCollider(false);
  }

  public virtual void CheckDieAllEnemy()
  {
    // Each call counts one part gone.
    countEnemy--;

    // With one part left, the laser and shield are hidden and the shielded part starts its own
    // movement. The test is <=, so this also runs again when the count reaches 0.
    if (countEnemy <= 1)
    {
      lineRenderer.gameObject.SetActive(false);
      shieldEnemy.gameObject.SetActive(false);

      partEnemyShield.SetupMove();
    }

    // Last part gone: one combo kill is registered and the group dies.
    if (countEnemy <= 0)
    {
      Singleton<GameController>.Instance.comboController.SetCheckCombo(true);
      Singleton<GameController>.Instance.comboController.SetNumberEnemyDie(1);
      DebugDie();
      Die();
    }
  }

  protected override void PlaySoundDestroy()
  {
    
  }
  public virtual void DebugDie()
  {
    DebugCustom.LogEditor("Die L2_1");
  }
  /// <summary>
  /// Shares countEnemy with CheckDieAllEnemy; at 0 the group is removed without Die.
  /// </summary>
  public virtual void CheckMoveOutScreen()
  {
    countEnemy--;
    if (countEnemy <= 0)
    {
      Singleton<GameController>.Instance.RemoveEnemy(this, true);
    }
  }

  protected override void Move(Vector3 dir)
  {
    // The group stops moving once at most one part remains; that part is then stepped from
    // UpdateEnemy.
    if (countEnemy <= 1)
    {
      return;
    }

    base.Move(dir);
  }
  public override void UpdateEnemy(Vector3 dir)
  {
    base.UpdateEnemy(dir);

    // Damage ticks and line ends update every frame, even after the line is hidden.
    Dampersecond();

    //setup laze
    lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
    lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);

    CheckColliderWithPlayer();
    CheckColliderWithSupportPlayer();

    // While both parts remain, the group's own update moves them; below two, only the shielded
    // part is stepped directly with the same direction.
    if (countEnemy >= 2)
    {
      return;
    }

    enemyContainShield.UpdateEnemy(dir);
  }
  private void Dampersecond()
  {
    for (int i = 0; i < listPartEnemy.Count; i++)
    {
      listPartEnemy[i].DamagePerSecond();
    }
  }
  private void CheckColliderWithPlayer()
  {
    if (IsCheckCollisonLaze() == false)
    {
      return;
    }

    // Half the absolute cross product of (part0 − part1) and (ship − part1), which is the area of
    // the triangle formed by the ship and both parts.
    S = Mathf.Abs((listPartEnemy[0].transform.position.y - listPartEnemy[1].transform.position.y) * (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x - listPartEnemy[1].transform.position.x) -
        (listPartEnemy[0].transform.position.x - listPartEnemy[1].transform.position.x) * (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y - listPartEnemy[1].transform.position.y)) / 2;
    v3DistanceTowEnemy = listPartEnemy[0].transform.position - listPartEnemy[1].transform.position;
    distaceTowEnemy = Vector3.SqrMagnitude(v3DistanceTowEnemy);
    // 2S divided by the line length is the ship's perpendicular distance to the line, so CH = 4S²
    // / length² is that distance squared and is compared to distanceDamLazeL as such. Example:
    // parts at (0,0) and (4,0), ship at (2,1): S = 2, length² = 16, CH = 1.
    CH = S * S * 4 / distaceTowEnemy;
    if (CH < Singleton<GameManager>.Instance.enemyConfig.distanceDamLazeL)
    {
      SetDamPersecond();
    }
    else
    {
      // Away from the line, the periodic timer resets and the next contact deals the entry hit.
      // isHitPlayer starts false, so an entry hit only follows a pass through this branch.
      time = 0;
      isHitPlayer = true;
    }
  }
  /// <summary>
  /// Same geometry as the player test, with its own timer and entry flag for the support ship.
  /// </summary>
  private void CheckColliderWithSupportPlayer()
  {
    if (IsCheckCollisonLazeSupport() == false)
    {
      return;
    }

    S = Mathf.Abs((listPartEnemy[0].transform.position.y - listPartEnemy[1].transform.position.y) * (Singleton<GameController>.Instance.playerSupport.transform.position.x - listPartEnemy[1].transform.position.x) -
        (listPartEnemy[0].transform.position.x - listPartEnemy[1].transform.position.x) * (Singleton<GameController>.Instance.playerSupport.transform.position.y - listPartEnemy[1].transform.position.y)) / 2;
    v3DistanceTowEnemy = listPartEnemy[0].transform.position - listPartEnemy[1].transform.position;
    distaceTowEnemy = Vector3.SqrMagnitude(v3DistanceTowEnemy);
    CH = S * S * 4 / distaceTowEnemy;
    if (CH < Singleton<GameManager>.Instance.enemyConfig.distanceDamLazeL)
    {
      SetDamPersecondSupport();
    }
    else
    {
      timeSupport = 0;
      isHitSupport = true;
    }
  }
  private void SetDamPersecond()
  {
    // Full atk once per contact.
    if (isHitPlayer)
    {
      Singleton<GameController>.Instance.shipController.HP(atk);
      isHitPlayer = false;
    }

    time += Time.deltaTime;
    // After the entry hit, damePersecond is dealt each time the timer passes timeDamPersecond.
    if (time > Singleton<GameManager>.Instance.enemyConfig.timeDamPersecond)
    {
      time = 0;
      Singleton<GameController>.Instance.shipController.HP(damePersecond);
    }
  }
  private void SetDamPersecondSupport()
  {
    if(isHitSupport)
    {
      // The support ship takes fixed config values, not a share of atk.
      Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer);
      isHitSupport = false;
    }

    timeSupport += Time.deltaTime;
    if (timeSupport > Singleton<GameManager>.Instance.enemyConfig.timeDamPersecond)
    {
      timeSupport = 0;
      Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgPerseconSupportPlayer);
    }
  }
  protected virtual bool IsCheckCollisonLaze()
  {
    // The ship's x must lie strictly between the parts, which assumes part 0 is left of part 1 as
    // SetupEnemy places them. Outside that range the damage timer is not touched.
    if (countEnemy >= 2
      && Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x > listPartEnemy[0].transform.position.x
      && Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x < listPartEnemy[1].transform.position.x)
    {

    }
    else
    {
      return false;
    }

    return true;
  }
  protected virtual bool IsCheckCollisonLazeSupport()
  {
    // With no support ship there is nothing to test.
    if (Singleton<GameController>.Instance.playerSupport == null)
    {
      return false;
    }

    if (countEnemy >= 2
      && Singleton<GameController>.Instance.playerSupport.transform.position.x > listPartEnemy[0].transform.position.x
      && Singleton<GameController>.Instance.playerSupport.transform.position.x < listPartEnemy[1].transform.position.x)
    {

    }
    else
    {
      return false;
    }

    return true;
  }
}
