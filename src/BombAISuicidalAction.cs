/*
 * Suicide dive for the bomb enemy. On entry it plays the attack animation, stops shooting, and
 * turns to face the player every frame. After a 0.5-second coroutine delay, Setup records the
 * ship's position, turns off rotation and starts a straight, constant-speed lerp toward that
 * point. When the journey fraction passes 1, the enemy damages the ship if it is close enough and
 * then explodes.
 */
using System.Collections;
using System.Collections.Generic;
using Common.FSM;
using UnityEngine;

public class BombAISuicidalAction : FSMAction
{
    EnemyBombAI enemyController;

    private bool isMoveToPlayer;
    private bool isRotation;
    private float startTime;
    private float journeyLength;
    private float distCovered;
    private float fracJourney;
    private Vector3 target;
    private Vector3 startPos;

    public BombAISuicidalAction(FSMState owner) : base(owner)
    {
    }

    public void Init(EnemyBombAI enemy)
    {
        this.enemyController = enemy;
    }

    void Setup()
    {
        isMoveToPlayer = true;
        isRotation = false;
        target = GameController.Instance.shipController.transform.position;
        startTime = Time.time;
        journeyLength = Vector3.Distance(target, enemyController.transform.position);
        startPos = enemyController.transform.position;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Movement waits for Setup, so during the delay only the rotation runs.
        isMoveToPlayer = false;
        isRotation = true;
        enemyController.StartCoroutine(StartSuicial());
        enemyController.animator.SetTrigger(enemyController.ANI_ATTACK);
        enemyController.isStartShoot = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        MoveToPlayer();
        if (!isRotation)
            return;
        enemyController.RotationFollowTarget(GameController.Instance.shipController.transform.position);
    }

    void MoveToPlayer()
    {
        if (!isMoveToPlayer)
            return;

        // Distance is the configured speed times the seconds since Setup, so the fraction grows
        // linearly. For example, with speed 5 and a length of 10, the fraction is 0.5 after one
        // second.
        distCovered = (Time.time - startTime) * GameManager.Instance.enemyConfig.speedMoveToPlayer;
        fracJourney = distCovered / journeyLength;
        enemyController.transform.position = Vector3.Lerp(startPos, target, fracJourney);

        // Lerp clamps the fraction, so on the final frame the enemy sits on the recorded point.
        // The ship may have moved since, which is why Attack checks the distance again.
        if (fracJourney > 1)
        {
            isMoveToPlayer = false;
            Attack();
        }
    }

    void Attack()
    {
        var distanceToShip = Vector3.Distance(enemyController.transform.position,
            GameController.Instance.shipController.shipData.transformShip.position);

        // Damage applies only when the ship's transformShip is within radiusCollisionEnemyL; the
        // enemy explodes either way.
        if (distanceToShip <= GameManager.Instance.enemyConfig.radiusCollisionEnemyL)
        {
            GameController.Instance.shipController.HP(enemyController.atk, false, null);
        }

        enemyController.ExplodeEnemy();
    }

    IEnumerator StartSuicial()
    {
        yield return new WaitForSeconds(0.5f);
        Setup();
    }
}
