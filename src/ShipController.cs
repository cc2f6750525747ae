/*
 * Base player ship that builds its stats and attachments, moves, fires, takes damage and reports
 * health. InitInfor picks the ship and skin from the game mode, reads level-based attack, hp and
 * aoe through Helper, and adds device bonuses. It spawns the selected wingmen, SE and satellite,
 * and initializes the bullet controller that matches the skin. Move follows PlayerInput's
 * direction in swipe or touch mode and then clamps the ship to the play area; Shoot fires on an
 * interval; HP applies immunity, shields and damage, handles death, and raises EventUpdateHp.
 * SwallowAircraft and TR15Aircraff override Shoot, SetAoe, ActiveWing and other hooks.
 */
using DG.Tweening;
using SkyForce;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipController : BaseShip, IHealth
{
    /// <summary>
    /// Seconds since the last shot; InitInfor sets it to timeShot so the first Shoot call fires at
    /// once.
    /// </summary>
    protected float tmpTimeShot;
    [SerializeField]
    protected float timeShot = 0.1f;
    public BaseBulletController[] listBulletController;
    public AnimationShipController[] listAnimationShipController;
    /// <summary>
    /// Time spent frozen by SetAffectSpecial, compared against timeAffect in Move.
    /// </summary>
    private float tmpTimeAffect;
    private float timeAffect = 2f;
    public bool isStopMove;
    /// <summary>
    /// Hp fraction used by IsNotDieCampain: 0.05 means 5 percent of maxHp.
    /// </summary>
    private float ratio = 0.05f;
    private EventUpdateHp eventUpdateHp;
    public int id;
    public int idSkin;
    private float tmpTimeDamagePerSecond;
    #region register
    public ParameterShip parameterShip { get; set; }
    public int aoe { get; set; }
    public float maxHp { get; set; }
    public float currentHp { get; set; }
    public int levelSkillPassive { get; private set; }
    public AEController aeLeftController { get; set; }
    public AEController aeRightController { get; set; }
    public SEController seController { get; set; }
    public SatelliteController satelliteController { get; set; }
    public ShipData shipData { get; set; }
    public int maxAoe { get; set; }
    public int maxShipLevel { get; set; }
    public float dameSkillPassive { get; set; }
    #endregion
    #region private
    private Vector3 currentPos = Vector3.zero;
    private Vector3 target = Vector3.zero;
    #endregion
    public override void InitInfor()
    {
        base.InitInfor();
        // Trial mode uses the trial ship, with skin 1 only when the skin trial is on; PVP war uses
        // the lobby's ship; other modes use the backup ship when isCallback is set, or else the
        // selected ship.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.TryShip)
        {
            id = Singleton<GameManager>.Instance.profileUser.GetPlayerTrial();
            if (Singleton<GameManager>.Instance.isTrySkinShip)
            {
                idSkin = 1;
            }
            else
            {
                idSkin = 0;
            }
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
        {
            id = War_Lobby.currentShipType;
            idSkin = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);
        }
        else
        {
            if (Singleton<GameController>.Instance.isCallback)
            {
                id = Singleton<GameManager>.Instance.profileUser.GetPlayerBackup();
            }
            else
            {
                id = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
            }
            idSkin = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);
        }
        shipData = GetComponent<ShipData>();
        if (listAnimationShipController != null && listAnimationShipController.Length > 0)
        {
            // idSkin indexes both this list and listBulletController, so each skin needs an entry
            // at the same index in both.
            listAnimationShipController[idSkin].gameObject.SetActive(true);
            shipData.animationShipController = listAnimationShipController[idSkin];
        }
        // A stored level of 0 counts as level 1, and any level above 1 turns on the upgrade
        // colouring.
        CurrentLevel = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(id) == 0 ? 1 : Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(id);
        bool _isUpgrade = CurrentLevel > 1 ? true : false;
        shipData.SetColorUpgrade(_isUpgrade, CurrentLevel);
        levelSkillPassive = 1;
        maxShipLevel = Helper.GetMaxLevelShip(id);
        Damage = Helper.GetATk(CurrentLevel, id); //get thêm dame vũ khí  
        Damage += Singleton<GameManager>.Instance.profileUser.profileDevice.GetAtkBonusDevices();
        // DamageBonus holds only the additions on top of level attack, so GetDamage can recompute
        // attack for another level and keep them.
        DamageBonus = Singleton<GameManager>.Instance.profileUser.profileDevice.GetAtkBonusDevices();
        maxHp = Helper.GetHP(CurrentLevel, id);
        maxHp += Singleton<GameManager>.Instance.profileUser.profileDevice.GetHpBonusDevices();
        currentHp = maxHp;
        aoe = Helper.GetAOE(CurrentLevel, id);
        maxAoe = Helper.GetMaxAOE(id);
        // Each spawn is skipped for type -1 or when the attachment already exists, so a repeat
        // InitInfor from Reset keeps the existing attachments.
        SpawnAELeft(Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect());
        SpawnAERight(Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect());
        SpawnSE(Singleton<GameManager>.Instance.profileUser.GetCurrentSESelect());
        SpawnStatellite(Singleton<GameManager>.Instance.profileUser.GetCurrentSatelliteSelect());
        // Runs after the spawns so that each attachment is initialized with this ship.
        InitSupports();
        parameterShip = new ParameterShip();
        eventUpdateHp = new EventUpdateHp(1);
        if (listBulletController != null && listBulletController.Length > 0)
        {
            shipData.bulletController = listBulletController[idSkin];
        }
        if (shipData.bulletController != default(BaseBulletController))
            shipData.bulletController.InitBullet(this);
        tmpTimeShot = timeShot;
        if (satelliteController != null)
        {
            // Satellite bonuses are applied last, and currentHp is reset again so the ship starts
            // at the raised maximum.
            Damage += satelliteController.atkUpForShip;
            DamageBonus += satelliteController.atkUpForShip;
            maxHp += satelliteController.hpUpForShip;
            currentHp = maxHp;
        }
    }

    public override void Move(Vector3 direction)
    {
        if (isStopMove)
        {
            // While stopped, input is ignored until timeAffect seconds pass; the frame that clears
            // the flag still does not move.
            tmpTimeAffect += Time.deltaTime;
            if (tmpTimeAffect >= timeAffect)
            {
                isStopMove = false;
                tmpTimeAffect = 0;
            }
            return;
        }

        switch (Singleton<GameManager>.Instance.profileUser.GetTypeControl())
        {
            case TypeControl.SWIPE:
                // Swipe: direction is a per-frame offset and speed comes from
                // dataPlayer.speedShip.
                target = transform.position + direction;
                shipData.SetAnimation(transform.position, target);
                transform.position = Vector3.MoveTowards(transform.position, target, Singleton<GameManager>.Instance.dataPlayer.speedShip * Time.deltaTime);
                break;
            case TypeControl.TOUCH:
                // Touch: direction is a world point and speed is PlayerInput's ramped speedMove.
                target = direction;
                shipData.SetAnimation(transform.position, target);
                transform.position = Vector3.MoveTowards(transform.position, target, Singleton<GameController>.Instance.playerInput.speedMove * Time.deltaTime);
                break;
        }
        // Clamping runs after the move, so one frame's step cannot leave the play area.
        CheckEnforceBounds();
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            SoundShoot();
            shipData.bulletController.Shoot();
            tmpTimeShot = 0;
        }
    }

    public override void SoundShoot()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("shoot");
    }

    public override void ActiveFxShoot(bool isActive)
    {
    }

    public void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // The collider closes on every call, including ignored ones, so at most one hit lands per
        // 0.1-second window reopened by DamagePerSecond.
        shipData.boxCollider.enabled = false;
        // Order: immunity, revive protection and end-of-match states absorb the hit entirely;
        // shield charges then absorb it at one charge each; only after that does hp drop.
        if (shipData.isShieldImortal || shipData.GetShieldWhenRivive() || Singleton<GameController>.Instance.isVictory
            || !Singleton<GameController>.Instance.isActionIngame)
        {
            return;
        }
        if (shipData.isShieldTimeCoundDown || shipData.isShieldUnTime)
        {
            shipData.SubShield(1);
            Singleton<GameController>.Instance.ActiveAlertShield();
            return;
        }
        if (currentHp <= 0)
        {
            return;
        }
        currentHp -= atk;
        Singleton<GameController>.Instance.ActiveHitDamage();
        if (currentHp <= 0)
        {
            // On death, hp is clamped to 0 and the bar is told 0, attachments hide, the state
            // moves to PreGameOver and the object is disabled.
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(shipData.transformShip.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
            EventManager.Instance.Raise(new EventShakingCamera());
            eventUpdateHp.ratioHp = 0;
            currentHp = 0;
            EventManager.Instance.Raise(eventUpdateHp);
            ActiveSupport(false);
            Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PreGameOver);
            shipData.boxCollider.enabled = false;
            Singleton<SoundManager>.Instance.StopSpecialSound();
            Die();
            gameObject.SetActive(false);
        }
        UpdateUIHp();
    }

    public virtual void Die()
    {
        switch (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect())
        {
            case GameMode.PVP_1vs1:
            case GameMode.PVP_1vs3:
            case GameMode.PVP_War:
                Singleton<GameController>.Instance.mapController.isStopBG = true;
                break;
            default:
                break;
        }
    }

    public void UpdateUIHp()
    {
        eventUpdateHp.ratioHp = currentHp / maxHp;
        // Any nonzero fraction under 3 percent shows as 3 percent so a barely living ship still
        // shows a sliver; exactly 0 stays 0.
        if (eventUpdateHp.ratioHp < 0.03f && eventUpdateHp.ratioHp > 0)
        {
            eventUpdateHp.ratioHp = 0.03f;
        }
        EventManager.Instance.Raise(eventUpdateHp);
        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
        {
            OnUpdateUIHpPVP();
        }
    }

    private void OnUpdateUIHpPVP()
    {
        // Play time and hp fraction are rounded to two decimals, for example 0.6666 becomes 0.67,
        // before being logged and sent to the room.
        EventHP s = new EventHP
        {
            t = Mathf.Round((Singleton<GameController>.Instance.data.pvpTimePlay * 100f)) / 100f,
            h = Mathf.Round((currentHp / maxHp) * 100f) / 100f
        };
        Singleton<GameController>.Instance.dataLevelComplete.eHP.Add(s);
        ClientRoom.getCurrentRoom().updateHp(s.h);
    }

    private void ActiveSupport(bool isActive)
    {
        if (aeLeftController != null)
        {
            // Wingmen are moved back to their anchors before being shown or hidden, so they
            // reappear beside the ship after Reset.
            aeLeftController.transform.position = shipData.transPosAELeft.position;
            aeLeftController.gameObject.SetActive(isActive);
        }
        if (aeRightController != null)
        {
            aeRightController.transform.position = shipData.transPosAERight.position;
            aeRightController.gameObject.SetActive(isActive);
        }
        if (seController != null)
        {
            seController.gameObject.SetActive(isActive);
        }
        if (satelliteController != null)
        {
            satelliteController.gameObject.SetActive(isActive);
        }
    }

    public void PrepareStartGame(Vector3 target, float speed = 0.05f)
    {
        // Each call covers a fixed fraction of the remaining distance: with 0.05 the ship moves 5
        // percent closer per call without overshooting.
        transform.position = Vector3.Lerp(transform.position, target, speed);
    }

    public virtual void MoveFinished()
    {
        transform.Translate(Vector3.up * Singleton<GameManager>.Instance.dataPlayer.speedMoveFinished * Time.deltaTime);
    }

    public virtual void Reset(float ratioHp)
    {
        InitInfor();
        // InitInfor restores full hp, so the requested fraction is applied after it; ratioHp 0.5
        // with maxHp 200 gives 100.
        currentHp = ratioHp * maxHp;
        Vector3 pos = Singleton<GameManager>.Instance.tranSideBottom.position;
        // Respawns one unit below the bottom edge.
        pos.y--;
        pos.z = 0;
        transform.position = pos;
        gameObject.SetActive(true);
        ActiveSupport(true);
    }

    public virtual void SetAoe(int bulletNum)
    {

    }

    private void CheckEnforceBounds()
    {
        currentPos = transform.position;
        if (currentPos.x < Singleton<GameManager>.Instance.tranSideLeft.position.x
            || currentPos.x > Singleton<GameManager>.Instance.tranSideRight.position.x)
            currentPos.x = Mathf.Clamp(currentPos.x, Singleton<GameManager>.Instance.tranSideLeft.position.x,
                Singleton<GameManager>.Instance.tranSideRight.position.x);
        // The top limit is one unit below the top marker, while the horizontal range spans the
        // full width between the side markers.
        if (currentPos.y < Singleton<GameManager>.Instance.tranSideBottom.position.y
            || currentPos.y > (Singleton<GameManager>.Instance.tranSideTop.position.y - 1))
            currentPos.y = Mathf.Clamp(currentPos.y, Singleton<GameManager>.Instance.tranSideBottom.position.y,
                Singleton<GameManager>.Instance.tranSideTop.position.y - 1);
        transform.position = currentPos;
    }

    private void SpawnAELeft(int type)
    {
        if (type == -1 || aeLeftController != null)
            return;
        aeLeftController = Instantiate(Singleton<GameController>.Instance.data.GetAE((TypeAE)type), shipData.transPosAELeft.position, Quaternion.identity);
        SetParentAE(true);
    }

    private void SpawnAERight(int type)
    {
        if (type == -1 || aeRightController != null)
            return;
        aeRightController = Instantiate(Singleton<GameController>.Instance.data.GetAE((TypeAE)type), shipData.transPosAERight.position, Quaternion.identity);
        SetParentAE(true);
    }

    private void SpawnSE(int type)
    {
        if (type == -1 || seController != null)
            return;
        Vector3 pos = Singleton<GameManager>.Instance.tranSideBottom.position;
        pos.y += Singleton<GameManager>.Instance.dataPlayer.offsetSpawnSE.y;
        pos.x = Singleton<GameManager>.Instance.tranSideLeft.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetSpawnSE.x;
        pos.z = 0;
        seController = Instantiate(Singleton<GameController>.Instance.data.GetSE((TypeSE)type), pos, Quaternion.identity);
    }

    private void SpawnStatellite(int type)
    {
        if (type == -1 || satelliteController != null)
            return;
        // Parented to the satellite anchor so it follows the ship.
        satelliteController = Instantiate(Singleton<GameController>.Instance.data.GetSatellite((TypeSatellite)type), shipData.transPosStatellite.position,
            Quaternion.identity, shipData.transPosStatellite);
    }

    private void InitSupports()
    {
        if (aeLeftController != null)
            aeLeftController.InitAE(this, true);
        if (aeRightController != null)
            aeRightController.InitAE(this, false);
        if (seController != null)
            seController.InitSE(this);
        if (satelliteController != null)
            satelliteController.InitSatellite(this);
        else
            shipData.trajectorySatellite.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Items are hidden on contact; other triggers are not handled here.
        if (collision.tag == "Item")
        {
            collision.gameObject.SetActive(false);
            return;
        }
    }



    public float GetDamage(int level)
    {
        // Recomputes attack for any level with the same bonuses.
        return Helper.GetATk(level, id) + DamageBonus;
    }

    public float GetDamageMax()
    {
        return Helper.GetATk(Helper.GetMaxLevelShip(id), id) + DamageBonus;
    }

    public int GetAoe(int level)
    {
        return Helper.GetAOE(level, id);
    }

    public IEnumerator DisableShieldRivive()
    {
        // After timeShieldRivive seconds, this ends the revive protection that HP checks through
        // GetShieldWhenRivive.
        yield return new WaitForSeconds(Singleton<GameManager>.Instance.dataPlayer.timeShieldRivive);
        shipData.SetShieldWhenRivive(false);
        shipData.ActiveShieldRivive(false);
    }

    public void SetScaleShip(Vector3 v3Scale)
    {
        transform.localScale = v3Scale;
    }

    private bool IsNotDieCampain()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Campaign)
        {
            // Because && binds tighter than ||, this holds when, in mode 0 on level 1 or 2, that
            // level's NotDieLevel key is 0 and hp is at or below 5 percent.
            if (PlayerPrefs.GetInt("NotDieLevel1", 0) == 0
                && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 1
                && currentHp <= ratio * maxHp
                && Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect() == 0
                || PlayerPrefs.GetInt("NotDieLevel2", 0) == 0
                && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 2
                 && currentHp <= ratio * maxHp
                && Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect() == 0)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsNotDieInPvp()
    {
        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
        {
            return false;
        }
        return false;
    }

    public virtual void ActiveWing(bool isActive)
    {
        if (shipData.objWing != null)
        {
            shipData.objWing.SetActive(isActive);
        }
    }

    public void DamagePerSecond()
    {
        // Called each frame; every 0.1 seconds it reopens the collider that HP closes, which sets
        // the maximum hit rate.
        tmpTimeDamagePerSecond += Time.deltaTime;
        if (tmpTimeDamagePerSecond > 0.1f)
        {
            tmpTimeDamagePerSecond = 0;
            shipData.boxCollider.enabled = true;
        }
    }

    public void SetParentAE(bool isSetParent)
    {

        if (aeLeftController != null)
        {
            // Parenting to the ship makes the wingmen move with it; false detaches them to the
            // scene root.
            aeLeftController.transform.parent = isSetParent ? transform : null;
        }
        if (aeRightController != null)
        {
            aeRightController.transform.parent = isSetParent ? transform : null;
        }
    }

    public virtual void SetMaxSkillPassiveModeTrial()
    {
        aoe = maxAoe;
    }

    public virtual float GetDamageSupport()
    {
        return 0;
    }

    public virtual void SetAffectSpecial(float time)
    {
        // Freezes movement until Move's timer reaches this many seconds; calling it again while
        // frozen only changes the limit.
        timeAffect = time;
        if (!isStopMove)
            isStopMove = true;
    }

   

}
