/*
 * A battleship mini-boss that flies down to a random stopping line below the top of the screen and
 * starts shooting only after it arrives. The colliders of its guns stay off on the way in and are
 * switched on once when it arrives. On death it spawns a moving wreck and clears the bullets on
 * screen.
 */
using UnityEngine;

public class MiniBossB2 : BattleShip
{
    [SerializeField] private float offsetY = 3.5f;
    private Vector3 posTarget;
    private bool isStart;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        posTarget = Singleton<GameManager>.Instance.tranSideTop.position;
        // Each InitInfor overwrites the serialized offset. For example, a screen top at y=10 and
        // an offset of 4 give a stopping line at y=6.
        offsetY = Random.Range(3f, 5f);
        posTarget.y -= offsetY;
        ActiveColliderGun(false);
        isStart = false;
    }

    protected override void Move(Vector3 dir)
    {
        // Once below the line it stops moving. The isStart guard makes the colliders turn on only
        // once.
        if(transform.position.y < posTarget.y)
        {
            if(!isStart)
            {
                isStart = true;
                ActiveColliderGun(true);
            }
        }
        else
        {
            transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
        }
    }
    
    protected override void Shoot()
    {
        if (isStart)
            base.Shoot();
    }
    
    void ActiveColliderGun(bool isActive)
    {
        // Only the first countGuns entries of listGuns are touched.
        for (int i = 0; i < countGuns; i++)
        {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }

    protected override void Die()
    {
        base.Die();
        var breakBattle = Singleton<GameController>.Instance.poolController.SpawnBattleBreak(SkyForce.TypeBattleBreak.Battle_MiniBoss, transform.position, transform.eulerAngles);
        Singleton<GameController>.Instance.AddBattleBreakMove(breakBattle);
        UbhBulletManager.instance.RemoveAllBulletAppear();
    }

    protected override void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("soundBattleExplosion");
    }
}
