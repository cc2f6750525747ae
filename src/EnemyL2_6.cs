/*
 * A variant of the laser pair in which the two parts travel a randomly chosen path while the
 * parent itself does not move. InitInfor instantiates that path and starts two coroutines: one
 * launches the parts along it 1.3 s apart, and the other enables their colliders after 1.5 s,
 * except on the shielded part. Each update keeps the shield on its part and updates every part.
 * Deaths and exits both count down countEnemy. At zero the parts are moved above the screen one
 * second later, and the enemy then dies or is removed.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyL2_6 : EnemyL2_3
{
    public List<InfoWave> listPaths;

    private int idPath;

    private InfoWave dataPath;

    private Spline path;

    private Vector3 tmp;

    private PartEnemyL2_6 partEnemyShieldL2_6;

    protected override void Move(Vector3 dir)
    {
    }

    /// <summary>
    /// Replaces the inherited setup instead of extending it. Parts are reset and placed offsetX
    /// either side of the enemy. The shielded part is flagged with isContainShield, so
    /// ActiveBoxPartEnemy leaves its collider off. InitEnemy and ActiveBoxPartEnemy loop over the
    /// countEnemy set here.
    /// </summary>
    protected override void SetupEnemy()
    {
        for (int i = 0; i < listPartEnemy.Count; i++)
        {
            PartEnemyL2_6 partEnemyL2_6 = (PartEnemyL2_6)listPartEnemy[i];
            partEnemyL2_6.Reset();
        }

        lineRenderer.gameObject.SetActive(false);

        // Set position for Enemy
        tmp.x = transform.position.x - GameManager.Instance.enemyConfig.offsetX;
        tmp.y = transform.position.y;
        listPartEnemy[0].transform.position = tmp;
        tmp.x = transform.position.x + GameManager.Instance.enemyConfig.offsetX;
        listPartEnemy[1].transform.position = tmp;

        countEnemy = listPartEnemy.Count;
        lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
        lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);
        lineRenderer.gameObject.SetActive(true);

        int random = UnityEngine.Random.Range(0, 2);
        if (random == 0)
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
        partEnemyShieldL2_6 = (PartEnemyL2_6)enemyContainShield;
        partEnemyShieldL2_6.ActiveBoxCollider(false);
        partEnemyShieldL2_6.isContainShield = true;
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        this.InitPath();
        StartCoroutine(this.InitEnemy(dataPath));
        StartCoroutine(this.ActiveBoxPartEnemy());
    }

    private void InitPath()
    {
        idPath = UnityEngine.Random.Range(0, listPaths.Count);
        dataPath = listPaths[idPath];
        // The instantiated copy is moved to the enemy's position.
        path = Instantiate(dataPath).GetComponent<Spline>();
        path.transform.position = transform.position;
    }

    /// <summary>
    /// All parts share one spline instance played once. With two parts, part 0 starts immediately
    /// and part 1 follows 1.3 s later on the same route.
    /// </summary>
    private IEnumerator InitEnemy(InfoWave info)
    {
        for (int i = 0; i < countEnemy; i++)
        {
            PartEnemyL2_6 partEnemyL2_6 = (PartEnemyL2_6)listPartEnemy[i];
            partEnemyL2_6.InitInfor(info);
            partEnemyL2_6.InitPath(path, WrapMode.Once);
            partEnemyL2_6.InitPartEnemy(this);
            yield return new WaitForSeconds(1.3f);
        }
    }

    private IEnumerator ActiveBoxPartEnemy()
    {
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < countEnemy; i++)
        {
            PartEnemyL2_6 partEnemyL2_6 = (PartEnemyL2_6)listPartEnemy[i];
            partEnemyL2_6.ActiveBoxCollider(true);
            // Enabling and then disabling the shielded part's collider leaves only the unshielded
            // parts hittable.
            if (partEnemyL2_6.isContainShield) partEnemyL2_6.ActiveBoxCollider(false);
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        shieldEnemy.transform.position = enemyContainShield.transform.position;
        base.UpdateEnemy(dir);
        for (int i = 0; i < listPartEnemy.Count; i++)
        {
            listPartEnemy[i].UpdateEnemy(Vector3.zero);
        }
    }

    /// <summary>
    /// Unlike the base version, the shielded part's collider stays off after the laser drops, and
    /// death is delayed one second through DieEnemy.
    /// </summary>
    public override void CheckDieAllEnemy()
    {
        countEnemy--;
        if (countEnemy <= 1)
        {
            lineRenderer.gameObject.SetActive(false);
            shieldEnemy.gameObject.SetActive(false);
            partEnemyShieldL2_6.SetupMove();
            partEnemyShieldL2_6.ActiveBoxCollider(false);
        }
        if (countEnemy <= 0)
        {
            GameController.Instance.comboController.SetCheckCombo(true);
            GameController.Instance.comboController.SetNumberEnemyDie(1);
            StartCoroutine(DieEnemy());
        }
    }

    /// <summary>
    /// Exits share countEnemy with deaths, so one part destroyed and one leaving the screen still
    /// reaches zero.
    /// </summary>
    public override void CheckMoveOutScreen()
    {
        countEnemy--;
        if (countEnemy <= 0)
        {
            StartCoroutine(RemoveEnemy());
        }
    }

    private IEnumerator RemoveEnemy()
    {
        yield return new WaitForSeconds(1f);
        // Only y is set; x keeps the value tmp last held from SetupEnemy, so both parts land at
        // the same spot above the top edge.
        tmp.y = GameManager.Instance.tranSideTop.position.y + 3;
        listPartEnemy[1].transform.position = tmp;
        listPartEnemy[0].transform.position = tmp;
        GameController.Instance.RemoveEnemy(this, true);
    }

    private IEnumerator DieEnemy()
    {
        yield return new WaitForSeconds(1f);
        tmp.y = GameManager.Instance.tranSideTop.position.y + 3;
        listPartEnemy[1].transform.position = tmp;
        listPartEnemy[0].transform.position = tmp;
        Die();
        DebugCustom.LogEditor("Die enemy l2_6");
    }
}
