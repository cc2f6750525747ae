/*
 * Runs a multi-gun boss tank whose behaviour is driven by a state machine that Awake creates and
 * InitInfor restarts, ticked once per UpdateEnemy call. Init splits the first eight entries of
 * listGuns into five slot groups, and the public shoot methods fire whichever guns are still in
 * each group. Each gun part reports back through UpdateListGun. The first report of the laze gun
 * while it is still alive switches the boss into a second phase; every other report removes that
 * gun from its group and counts it down. Once few enough guns remain, the hull itself becomes
 * hittable. After Die, MoveDie slides the wreck downward every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class MinibossTank : BattleShip
{
    /// <summary>
    /// Created once in Awake, so it already exists when InitInfor restarts it at state 0 for each
    /// new wave.
    /// </summary>
    public FsmMinibossTank fsmMinibossTank { get; set; }

    public Animator animatorCtr;
    public GameObject warning;
    public GameObject objFXChainTank;

    /// <summary>
    /// Slot groups filled by Init from listGuns: 0–1 small, 2 laze, 3–4 rocket, 5 top, 6–7 snack. A
    /// gun is removed from its group when it reports destruction, so later shoot loops skip it.
    /// </summary>
    List<PartEnemy> listGunSmall;
    List<PartEnemy> listGunRocket;
    List<PartEnemy> listGunLaze;
    List<PartEnemy> listGunTop;
    List<PartEnemy> listGunSnack;

    /// <summary>
    /// Reset to false in InitInfor. Set true in UpdateListGun the first time the laze gun reports
    /// while its hp is still above zero.
    /// </summary>
    public bool isGunPhase2 { get; set; }

    public GameObject objBreakDie;
    public GameObject objGunLeftBreak;
    public GameObject objGunRightBreak;

    public GameObject shadow;
    public GameObject shadowGun;

    /// <summary>
    /// Starts true in Init and becomes false only when the laze gun reports with hp at or below
    /// zero.
    /// </summary>
    public bool isLazeGun { get; set; }
    public float percentGunShoot { get; set; }

    void Awake()
    {
        fsmMinibossTank = new FsmMinibossTank();
        fsmMinibossTank.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        fsmMinibossTank.GameFSM.Start(0);
        // Copied from shootPercent on each wave start.
        percentGunShoot = shootPercent;
        isGunPhase2 = false;
        Init();
    }

    /// <summary>
    /// Builds new group lists on every call, so a reused boss starts each fight with full groups.
    /// Needs listGuns to hold at least eight entries, because indices 0 to 7 are read directly.
    /// </summary>
    void Init()
    {
        listGunLaze = new List<PartEnemy>();
        listGunRocket = new List<PartEnemy>();
        listGunSmall = new List<PartEnemy>();
        listGunTop = new List<PartEnemy>();
        listGunSnack = new List<PartEnemy>();

        for (int i = 0; i < 2; i++)
        {
            listGunSmall.Add(listGuns[i]);
        }

        listGunLaze.Add(listGuns[2]);

        for (int i = 3; i < 5; i++)
        {
            listGunRocket.Add(listGuns[i]);
        }

        listGunTop.Add(listGuns[5]);

        for (int i = 6; i < 8; i++)
        {
            listGunSnack.Add(listGuns[i]);
        }

        // Turns off every gun's box collider. In this class only ActiveGunPhase2 turns any back
        // on, and only the snack and top guns.
        ActiveBoxCollider(false);
        isLazeGun = true;

        shadow.SetActive(true);
        shadowGun.SetActive(false);
    }

    /// <summary>
    /// Toggles the colliders of the snack guns still listed and of the first top gun. It reads
    /// listGunTop[0], so it relies on the top gun not having been removed yet.
    /// </summary>
    public void ActiveGunPhase2(bool isActive)
    {
        for (int i =0;i < listGunSnack.Count; i++)
        {
            listGunSnack[i].ActiveBoxCollider(isActive);
        }
        listGunTop[0].ActiveBoxCollider(isActive);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        fsmMinibossTank.GameFSM.Update();
        MoveDie();
    }

    /// <summary>
    /// A living laze gun starts phase 2 and returns early, without counting down or dropping an
    /// item. Any other report removes the gun everywhere, decrements countGuns and drops an item.
    /// Example: with countGuns at 6, one removal makes it 5, which sets hp to 1, resets countGuns
    /// to 0 and enables the hull collider. Because countGuns is then 0, each later removal also
    /// passes the check and sets hp to 1 again.
    /// </summary>
    public override void UpdateListGun(PartEnemy gun)
    {
        if (listGunLaze.Contains(gun))
        {
            
            if (gun.hp > 0)
            {
                // Animation, collider change, camera shake and shadow swap together mark the move
                // into phase 2.
                animatorCtr.SetTrigger(Helper.gunLeftRight);
                ActiveGunPhase2(true);
                isGunPhase2 = true;
                EventManager.Instance.Raise(new EventShakingCamera());
                shadow.SetActive(false);
                shadowGun.SetActive(true);
                return;
            }
            else
            {
                listGunLaze.Remove(gun);
                isLazeGun = false;
            }
        }

        if (listGunRocket.Contains(gun))
        {
            listGunRocket.Remove(gun);
        }

        if (listGunSmall.Contains(gun))
        {
            listGunSmall.Remove(gun);
        }

        if (listGunSnack.Contains(gun))
        {
            listGunSnack.Remove(gun);
        }

        if (listGunTop.Contains(gun))
        {
            listGunTop.Remove(gun);
        }

        // Removed from tmpListGuns too, so base-class logic that reads that list no longer sees
        // the gun.
        tmpListGuns.Remove(gun);
        countGuns--;
        DropItem();

        if(countGuns <= 5)
        {
            hp = 1;
            countGuns = 0;
            ActiveCollider(true);
        }

        EventManager.Instance.Raise(new EventShakingCamera());
    }

    public void GunSmallShoot()
    {
        for (int i = 0; i < listGunSmall.Count; i++)
        {
            listGunSmall[i].UpdateEnemy(Vector3.zero);
        }
    }

    public void GunLazeShoot()
    {
        for (int i = 0; i < listGunLaze.Count; i++)
        {
            listGunLaze[i].UpdateEnemy(Vector3.zero);
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine. It fires the rocket guns one after another, half a second
    /// apart. Count is re-read each loop, so a rocket gun removed during a wait is not fired.
    /// </summary>
    public IEnumerator GunRocketShoot()
    {
        for(int i =0;i < listGunRocket.Count; i++)
        {
            listGunRocket[i].UpdateEnemy(Vector3.zero);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void GunTopShoot()
    {
        for (int i = 0; i < listGunTop.Count; i++)
        {
            listGunTop[i].UpdateEnemy(Vector3.zero);
        }
    }

    public void GunSnackShoot()
    {
        for (int i = 0; i < listGunSnack.Count; i++)
        {
            listGunSnack[i].UpdateEnemy(Vector3.zero);
        }
    }

    /// <summary>
    /// Sets isDie first so MoveDie starts sinking the hull on the next update. Kill-mission
    /// progress is counted only for tanks not spawned by another enemy.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        PlaySoundDestroy();
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
        g_Hp.SetActive(false);
        DisableAllhp();
        BreakDie();
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        // Clears all bullets currently on screen when the boss dies.
        UbhSingletonMonoBehavior<UbhBulletManager>.instance.RemoveAllBulletAppear();
        objFXChainTank.SetActive(false);
        animatorCtr.SetTrigger(Helper.stop);
        ActiveCollider(false);
    }

    private void BreakDie()
    {
        objBreakDie.SetActive(true);
        objGunLeftBreak.SetActive(true);
        objGunRightBreak.SetActive(true);
    }

    /// <summary>
    /// Spawns the explosion at listGuns[2], the laze slot. listGuns keeps that entry even after it
    /// leaves listGunLaze, so the position is still available.
    /// </summary>
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(listGuns[2].transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        EventManager.Instance.Raise(new EventShakingCamera());
    }

    /// <summary>
    /// Sinks at 0.65 units per second while dead. For example, two seconds after death the tank has
    /// moved 1.3 units down.
    /// </summary>
    void MoveDie()
    {
        if (!isDie) return;
        transform.Translate(Vector3.down * 0.65f * Time.deltaTime);
    }

    public void ActiveBoxCollider(bool isActive)
    {
        for(int i =0;i < listGuns.Count; i++)
        {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }

    /// <summary>
    /// Guns without an hp bar object are skipped.
    /// </summary>
    void DisableAllhp()
    {
        for(int i = 0; i < listGuns.Count; i ++)
        {
            if(listGuns[i].g_Hp != null)
            {
                listGuns[i].g_Hp.SetActive(false);
            }
        }
    }
}
