/*
 * A helper enemy tied to a boxing mini-boss: on each enemy update its root eases toward a target
 * transform while a child visual tweens to random local offsets. Init must run before updates,
 * since it takes health from the boss, stores the boss and target, and resets the death, drop and
 * damage-over-time state.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SupportMinibossBoxing : EnemyController {
    public MinibossBoxing boss;

    public Transform target;
    public Transform anim;
    float tmpTime = 0;
    Vector3 posRamdom = Vector3.zero;
    float distance = 1f;
    float baseTimeMove = 1f;
    float timeMove = .5f;

    bool isMoveToBody = false;
    Vector3 tmpPosMove;
    Tweener tween;

    public virtual void Init(float ratioHp, MinibossBoxing _boss, Transform _target) {
        // Health is a share of the boss's maximum; for example, hpMax 1000 and ratioHp 0.2 give
        // 200.
        hp = _boss.hpMax * ratioHp;
        hpMax = hp;
        boss = _boss;
        target = _target;
        isSpawnByEnemy = false;
        isDie = false;
        scaleHp = Vector3.one;
        if (progressHp != null && g_Hp != null) {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf) {
                g_Hp.SetActive(false);
            }
        }
        isDropItem = false;
        listOjbDPS = new object[4];
        isDamagePerSecond = new bool[4];
    }

    public void SetMoveToBody() {
        isMoveToBody = true;
    }

    void RandomPos() {
        posRamdom.x = UnityEngine.Random.Range(-distance, distance);
        posRamdom.y = UnityEngine.Random.Range(-distance, distance);
        posRamdom.z = 0;
    }

    void Move() {
        // Duration grows with distance, so speed stays constant. It also sets the wait before the
        // next retarget; for example, 0.8 units away gives 0.8 s.
        timeMove = baseTimeMove * Vector3.Distance(posRamdom, anim.localPosition);
        anim.DOLocalMove(posRamdom, timeMove).SetEase(Ease.Linear);
    }

    public virtual void OnUpdate() {
        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 4);
        tmpTime += Time.deltaTime;
        if (tmpTime >= timeMove) {
            RandomPos();
            Move();
            tmpTime = 0;
        }
    }

    public override void UpdateEnemy(Vector3 dir) {
        base.UpdateEnemy(dir);
        OnUpdate();
    }
}
