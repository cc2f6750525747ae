/*
 * Runs a laser formation. The leader piece flies to posMove, splits into six pieces and blinks
 * warning lines between them. It then grows laser beams along the same lines that damage the
 * player ship, retracts them and sends every piece past the side markers. The leader, the piece
 * whose isSpawnBuyEnemy is false, drives everything from its own Update, including the children's
 * LineRenderers; children stay in State.None. Tween and coroutine callbacks advance the phases by
 * counting completions in numChirlInPos.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FrenceE4 : BulletNotUbh
{
    /// <summary>
    /// Phases run MoveToPlayer, Decay, Warning, ShootLaser, StopShootLaser, MoveOut. Each phase
    /// sets None while a tween or coroutine is pending, and a callback then picks the next phase.
    /// </summary>
    public enum State
    {
        None,
        MoveToPlayer,// jusst move
        Decay, // Bien Phan banh sag ra thanh nhieu phan
        Warning, // show de canh bao
        ShootLaser,
        StopShootLaser,
        MoveOut
    }
    private float speedMove = 0;
    private float speedDecay;
    private Vector3 posMove = Vector3.zero;
    private float timeWarning;
    private float timeLaserLife;
    /// <summary>
    /// False for the leader that runs all phases. True for the five children that Decay spawns,
    /// which only hold a position and two LineRenderers.
    /// </summary>
    private bool isSpawnBuyEnemy;
    [HideInInspector]
    public FrenceE4 parent;
    /// <summary>
    /// One counter reused by every phase. Callbacks increment it, and each threshold check (6, then
    /// 5, then 6) resets it to zero.
    /// </summary>
    int numChirlInPos = 0;
    State state;
    public LineRenderer warning;
    public LineRenderer laserAttack;
    /// <summary>
    /// Filled by Decay in spawn order. The fixed indices 0 to 4 used later are the children placed
    /// with angle arguments 90, 120, 240, 270 and 300.
    /// </summary>
    List<FrenceE4> allChilds = new List<FrenceE4>();
    float speedLaser = 25;
    /// <summary>
    /// speedLaser is reset to 15, replacing the field's initial 25. time is zeroed so the damage
    /// interval restarts. Children receive State.None, so their own Update does nothing.
    /// </summary>
    public void Init(  float atk, float speedMove, float speedDecay, Vector3 posMove,
    float timeWarning, float timeLaserLife, bool isSpawnBuyEnemy, State state, FrenceE4 parent = null)
    {
        this.warning.enabled = false;
        this.speedMove = speedMove;
        this.speedDecay = speedDecay;
        this.posMove = posMove;
        this.timeWarning = timeWarning;
        this.timeLaserLife = timeLaserLife;
        this.isSpawnBuyEnemy = isSpawnBuyEnemy;
        this.state = state;
        this.atk = atk;
        if (!this.isSpawnBuyEnemy)
        {
            numChirlInPos = 0;
        }
        else
        {
            if (parent != null)
                this.parent = parent;
        }
        allChilds.Clear();
        speedLaser = 15;
        isHitPlayer = false;
        time = 0;
    }
    void Update()
    {
        switch (state)
        {
            case State.MoveToPlayer:
                MoveToPlayer();
                break;
            case State.Decay:
                {
                    Decay();
                }
                break;
            case State.Warning:
                {
                    Warning();
                }
                break;
            case State.ShootLaser:
                ShootLaser();
                break;
            case State.StopShootLaser:
                StopShootlaser();
                break;
            case State.MoveOut:
                MoveOut();
                break;
        }
    }
    void MoveToPlayer()
    {
        transform.position = Vector3.MoveTowards(transform.position, posMove, speedMove * Time.deltaTime);
        if (Vector2.Distance(transform.position, posMove) <= 0.2f)
        {
            state = State.Decay;
        }
    }
    void Decay()
    {
        if (!isSpawnBuyEnemy)
        {
            float angle = 0;
            Vector3 pos = transform.position; // vi tri hien tai
            // Seven angle slots around the start point. i == 1 moves the leader itself to angle
            // 60, and i == 4 only adds 60 and places nothing. The other five spawn children at
            // angles 90, 120, 240, 270 and 300, so six pieces report arrival.
            for (int i = 1; i <= 7; i++)
            {
                if (i == 4)
                {
                    angle += 60;
                }
                else
                {

                    Vector3 pos3 = Vector3.zero;
                    if (i == 1)
                    {
                        pos3 = Helper.GetPointDistanceFromObject(2f, Helper.GetDirectionFromAngle_2(Vector2.up, 60, transform.position), transform.position);

                        // Duration is distance divided by speedDecay, so every piece moves at one
                        // speed: 2 units at speedDecay 4 take 0.5 seconds.
                        float timeMove = Vector2.Distance(pos3, transform.position) / speedDecay;
                        transform.DOMove(pos3, timeMove).OnComplete(() => ChildsInSquad());
                        angle = 60;
                    }
                    else
                    {
                        if (i == 5)
                            angle += 60;
                        else
                            angle += 30;
                        var bullet = Singleton<GameController>.Instance.poolController.GetPoolFrenceE4(pos, "BulletE4");
                        bullet.Init(atk, speedMove, speedDecay, Vector3.zero, timeWarning, timeLaserLife, true, State.None, this);
                        // Angles 90 and 270 (i == 2 and i == 6) use 2·cos(π/6) ≈ 1.73. That is the
                        // distance from the centre to the midpoint between two points 2 units out
                        // and 60 degrees apart, such as the 60 and 120 slots.
                        Vector3 res = Helper.GetPointDistanceFromObject(i == 2 || i == 6 ? 2f * Mathf.Cos(Mathf.PI / 6) : 2f, Helper.GetDirectionFromAngle_2(Vector2.up, angle, transform.position), pos);
                        float timeMove2 = Vector2.Distance(res, transform.position) / speedDecay;
                        bullet.gameObject.transform.DOMove(res, timeMove2).OnComplete(() => { bullet.parent.ChildsInSquad(); });
                        allChilds.Add(bullet);
                    }
                }
            }
            // None stops Decay from spawning again next frame. The sixth ChildsInSquad call, from
            // the leader's tween or a child's tween, moves the leader to Warning.
            state = State.None;
        }
    }

    public void ChildsInSquad()
    {
        numChirlInPos++;
        if (numChirlInPos >= 6)
        {
            state = State.Warning;
            numChirlInPos = 0;
        }
    }
    void Warning()
    {
        // Draws five lines, each on the LineRenderer of the piece where it starts: a loop leader →
        // child 1 → child 2 → child 4 → leader, plus a line from child 3 to child 0.
        warning.enabled = true;
        warning.SetPosition(0, transform.position);
        warning.SetPosition(1, allChilds[1].gameObject.transform.position);

        allChilds[1].warning.enabled = true;
        allChilds[1].warning.SetPosition(0, allChilds[1].gameObject.transform.position);
        allChilds[1].warning.SetPosition(1, allChilds[2].gameObject.transform.position);

        allChilds[2].warning.enabled = true;
        allChilds[2].warning.SetPosition(0, allChilds[2].gameObject.transform.position);
        allChilds[2].warning.SetPosition(1, allChilds[4].gameObject.transform.position);

        allChilds[4].warning.enabled = true;
        allChilds[4].warning.SetPosition(0, allChilds[4].gameObject.transform.position);
        allChilds[4].warning.SetPosition(1, transform.position);

        allChilds[3].warning.enabled = true;
        allChilds[3].warning.SetPosition(0, allChilds[3].gameObject.transform.position);
        allChilds[3].warning.SetPosition(1, allChilds[0].gameObject.transform.position);
        state = State.None;
        float timer = 0;
        bool isActive = false;
        // Toggles the five warning lines every 0.1 seconds, hiding them first because isActive
        // starts false. The end callback hides them, sets every beam to zero length at its start
        // piece and switches to ShootLaser.
        StartCoroutine(Helper.StartThread(() =>
        {
            timer += Time.deltaTime;
            if (timer >= 0.1f)
            {
                warning.enabled = isActive;
                allChilds[1].warning.enabled = isActive;
                allChilds[2].warning.enabled = isActive;
                allChilds[3].warning.enabled = isActive;
                allChilds[4].warning.enabled = isActive;
                isActive = !isActive;
                timer = 0;
            }
        }, timeWarning, () =>
        {
            warning.enabled = false;
            allChilds[1].warning.enabled = false;
            allChilds[2].warning.enabled = false;
            allChilds[3].warning.enabled = false;
            allChilds[4].warning.enabled = false;

            laserAttack.enabled = true;
            laserAttack.SetPosition(0, transform.position);
            laserAttack.SetPosition(1, transform.position);

            allChilds[1].laserAttack.enabled = true;
            allChilds[1].laserAttack.SetPosition(0, allChilds[1].gameObject.transform.position);
            allChilds[1].laserAttack.SetPosition(1, allChilds[1].gameObject.transform.position);

            allChilds[2].laserAttack.enabled = true;
            allChilds[2].laserAttack.SetPosition(0, allChilds[2].gameObject.transform.position);
            allChilds[2].laserAttack.SetPosition(1, allChilds[2].gameObject.transform.position);

            allChilds[4].laserAttack.enabled = true;
            allChilds[4].laserAttack.SetPosition(0, allChilds[4].gameObject.transform.position);
            allChilds[4].laserAttack.SetPosition(1, allChilds[4].gameObject.transform.position);

            allChilds[3].laserAttack.enabled = true;
            allChilds[3].laserAttack.SetPosition(0, allChilds[3].gameObject.transform.position);
            allChilds[3].laserAttack.SetPosition(1, allChilds[3].gameObject.transform.position);
            state = State.ShootLaser;
        }));
        // timeLaserLife goes to a coroutine started in the same frame as the blink, not when the
        // beams appear. Its callback moves the leader to StopShootLaser.
        StartCoroutine(Helper.StartAction(() =>
        {
            state = State.StopShootLaser;
        }, timeLaserLife));
    }

    /// <summary>
    /// Each frame, every beam's far end covers speedLaser × deltaTime of its remaining gap to the
    /// next piece, so beams grow fast and then slow. At 15 and 60 fps that is a quarter of the gap
    /// per frame. Each beam is then tested against the ship.
    /// </summary>
    void ShootLaser()
    {
        laserAttack.SetPosition(1, Vector3.Lerp(laserAttack.GetPosition(1), allChilds[1].gameObject.transform.position,
         speedLaser * Time.deltaTime));
        // Argument order and isVertical vary per beam. The range test expects point1 above point2
        // when vertical, and point1 left of point2 otherwise.
        CheckColliderWithPlayer(laserAttack.GetPosition(0), laserAttack.GetPosition(1), true);

        allChilds[1].laserAttack.SetPosition(1, Vector3.Lerp(allChilds[1].laserAttack.GetPosition(1), allChilds[2].gameObject.transform.position,
         speedLaser * Time.deltaTime));
        CheckColliderWithPlayer(allChilds[1].laserAttack.GetPosition(1), allChilds[1].laserAttack.GetPosition(0), false);

        allChilds[2].laserAttack.SetPosition(1, Vector3.Lerp(allChilds[2].laserAttack.GetPosition(1), allChilds[4].gameObject.transform.position,
         speedLaser * Time.deltaTime)); CheckColliderWithPlayer(allChilds[2].laserAttack.GetPosition(1), allChilds[2].laserAttack.GetPosition(0), true);

        allChilds[4].laserAttack.SetPosition(1, Vector3.Lerp(allChilds[4].laserAttack.GetPosition(1), transform.position,
         speedLaser * Time.deltaTime));
        CheckColliderWithPlayer(allChilds[4].laserAttack.GetPosition(0), allChilds[4].laserAttack.GetPosition(1), false);

        allChilds[3].laserAttack.SetPosition(1, Vector3.Lerp(allChilds[3].laserAttack.GetPosition(1), allChilds[0].gameObject.transform.position,
         speedLaser * Time.deltaTime));
        CheckColliderWithPlayer(allChilds[3].laserAttack.GetPosition(0), allChilds[3].laserAttack.GetPosition(1), false);

    }

    /// <summary>
    /// Shrinks all five beam ends back to their starts over 0.1 seconds through captured locals.
    /// Each of the five completions calls OnStopLaserDone, whose threshold of five starts MoveOut.
    /// </summary>
    void StopShootlaser()
    {
        Vector3 pos = laserAttack.GetPosition(1);
        DOTween.To(() => pos, x => pos = x, laserAttack.GetPosition(0), 0.1f).OnUpdate(() => { laserAttack.SetPosition(1, pos); }).OnComplete(OnStopLaserDone);

        Vector3 pos2 = allChilds[1].laserAttack.GetPosition(1);
        DOTween.To(() => pos2, x => pos2 = x, allChilds[1].laserAttack.GetPosition(0), 0.1f).OnUpdate(() => { allChilds[1].laserAttack.SetPosition(1, pos2); }).OnComplete(OnStopLaserDone);

        Vector3 pos3 = allChilds[2].laserAttack.GetPosition(1);
        DOTween.To(() => pos3, x => pos3 = x, allChilds[2].laserAttack.GetPosition(0), 0.1f).OnUpdate(() => { allChilds[2].laserAttack.SetPosition(1, pos3); }).OnComplete(OnStopLaserDone);

        Vector3 pos4 = allChilds[3].laserAttack.GetPosition(1);
        DOTween.To(() => pos4, x => pos4 = x, allChilds[3].laserAttack.GetPosition(0), 0.1f).OnUpdate(() => { allChilds[3].laserAttack.SetPosition(1, pos4); }).OnComplete(OnStopLaserDone);

        Vector3 pos5 = allChilds[4].laserAttack.GetPosition(1);
        DOTween.To(() => pos5, x => pos5 = x, allChilds[4].laserAttack.GetPosition(0), 0.1f).OnUpdate(() => { allChilds[4].laserAttack.SetPosition(1, pos5); }).OnComplete(OnStopLaserDone);
        state = State.None;
    }

    void OnStopLaserDone()
    {
        numChirlInPos++;
        if (numChirlInPos >= 5)
        {
            state = State.MoveOut;
            numChirlInPos = 0;
        }
    }

    /// <summary>
    /// The leader and children 0 and 1 head to 10 units past the right marker; children 2 to 4 head
    /// to 10 units past the left marker. Duration is distance divided by speedMove, so moving from
    /// x 1 to 15 at speedMove 3 takes about 4.7 seconds.
    /// </summary>
    void MoveOut()
    {
        float desX0 = Singleton<GameManager>.Instance.tranSideRight.position.x + 10;
        float desX1 = Singleton<GameManager>.Instance.tranSideLeft.position.x - 10;
        transform.DOMoveX(desX0, Mathf.Abs(desX0 - transform.position.x) / speedMove).OnComplete(OnMoveOutDone);
        allChilds[0].transform.DOMoveX(desX0, Mathf.Abs(desX0 - allChilds[0].transform.position.x) / speedMove).OnComplete(OnMoveOutDone);
        allChilds[1].transform.DOMoveX(desX0, Mathf.Abs(desX0 - allChilds[1].transform.position.x) / speedMove).OnComplete(OnMoveOutDone);

        allChilds[2].transform.DOMoveX(desX1, Mathf.Abs(desX1 - allChilds[2].transform.position.x) / speedMove).OnComplete(OnMoveOutDone);
        allChilds[3].transform.DOMoveX(desX1, Mathf.Abs(desX1 - allChilds[3].transform.position.x) / speedMove).OnComplete(OnMoveOutDone);
        allChilds[4].transform.DOMoveX(desX1, Mathf.Abs(desX1 - allChilds[4].transform.position.x) / speedMove).OnComplete(OnMoveOutDone);
        state = State.None;
    }

    void OnMoveOutDone()
    {
        numChirlInPos++;
        // Waits for all six pieces before deactivating them. Clearing allChilds keeps a reused
        // leader from indexing stale children.
        if (numChirlInPos >= 6)
        {
            for (int i = 0; i < allChilds.Count; i++)
            {
                allChilds[i].gameObject.SetActive(false);
            }
            allChilds.Clear();
            this.gameObject.SetActive(false);
            numChirlInPos = 0;
        }
    }

    /// <summary>
    /// Skips the ship if it lies outside the beam's span on the chosen axis. D is half the absolute
    /// cross product, which is the area of the triangle formed by both ends and the ship. D² × 4 /
    /// |point1 − point2|² is therefore the squared distance from the ship to the beam's line. With
    /// ends (0,0) and (4,0) and the ship at (2,1), D = 2 and the value is 2·2·4 / 16 = 1. So
    /// distanceDamLazeL is compared against a squared distance.
    /// </summary>
    void CheckColliderWithPlayer(Vector2 point1, Vector2 point2, bool isVertical)
    {
        if (isVertical)
        {
            if (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y > point1.y ||
             Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y < point2.y)
            {
                return;
            }
        }
        else
        {
            if (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x < point1.x ||
             Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x > point2.x)
            {
                return;
            }
        }
        float D = Mathf.Abs((point1.y - point2.y) * (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x - point2.x) -
         (point1.x - point2.x) * (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y - point2.y)) / 2;
        Vector3 charPos = point1 - point2;
        float sideLen = Vector3.SqrMagnitude(charPos);
        var area = D * D * 4 / sideLen;
        if (area < Singleton<GameManager>.Instance.enemyConfig.distanceDamLazeL)
        {
            SetDamPersecond();
        }
        else
            isHitPlayer = true;
    }
    /// <summary>
    /// One timer serves all five beam checks. A ship inside two beams gains two deltaTimes per
    /// frame, and only Init or a dealt hit resets it.
    /// </summary>
    float time;
    bool isHitPlayer = false;
    void SetDamPersecond()
    {
        time += Time.deltaTime;
        if (time > Singleton<GameManager>.Instance.enemyConfig.timeDamPersecond)
        {
            time = 0;
            Singleton<GameController>.Instance.shipController.HP(atk);
        }
    }

    /// <summary>
    /// Empty override, so the base trigger handling does not run for these pieces; player damage
    /// comes only from the beam checks.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
    }
}
