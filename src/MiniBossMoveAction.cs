/*
 * Moves the mini boss between random points in the upper part of the playfield, then hands control
 * to shooting or to enemy spawning. Setup fixes the bounds once, at Init. Each OnEnter picks a new
 * destination and restarts the timer, and OnUpdate eases toward that destination until maxTimeMove
 * seconds have passed.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;


public class MiniBossMoveAction : FSMAction
{
    private MiniBossC1Controller miniBossC1Controller;
    private float posX, posY;
    private float posXmin, posXMax, posYmax, posYmin;
    private Vector3 destination;
    private Vector3 velocity = Vector3.zero;
    private float time;

    private bool isTransitionSpawnEnemy = false;

    public MiniBossMoveAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MiniBossC1Controller _miniBossC1Controller)
    {
        miniBossC1Controller = _miniBossC1Controller;
        Setup();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isTransitionSpawnEnemy = false;
        destination = MathNewPosition();
        time = 0f;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // CheckContinueMove set this flag on the previous frame, so the boss moves one more frame
        // before leaving. Shoot is chosen when IsShoot allows it; otherwise the boss goes to
        // SpawnEnemy.
        if (isTransitionSpawnEnemy == true)
        {
            isTransitionSpawnEnemy = false;
            if(miniBossC1Controller.IsShoot() == true)
            {
                miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.Shoot);
                return;
            }
            miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.SpawnEnemy);
            return;
        }

        CheckContinueMove();
        Move();
    }
    private void Move()
    {
        // moveSpeed is passed as SmoothDamp's smooth time, so a larger value gives a slower
        // approach. velocity carries over from frame to frame.
        miniBossC1Controller.transform.position = Vector3.SmoothDamp(miniBossC1Controller.transform.position, destination, ref velocity, miniBossC1Controller.moveSpeed);
    }

    private void CheckContinueMove()
    {
        time += Time.deltaTime;
        if (time >= miniBossC1Controller.maxTimeMove)
        {
            time = 0;
            isTransitionSpawnEnemy = true;
        }
    }

    private void Setup()
    {
        // h is half the playfield height. For example, a top of 5 and a bottom of -5 give h = 5,
        // so y targets fall between 3.5 and 0.
        float h = Mathf.Abs((GameManager.Instance.tranSideTop.position.y - GameManager.Instance.tranSideBottom.position.y) / 2);
        posXmin = GameManager.Instance.tranSideLeft.position.x + 1.5f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 1.5f;
        posYmin = GameManager.Instance.tranSideTop.position.y - 1.5f;
        posYmax = GameManager.Instance.tranSideTop.position.y - h;
    }

    private Vector3 MathNewPosition()
    {
        Vector3 nextPos = Vector3.zero;

        // posX keeps its value from the previous call, so this loop rerolls until the new x is at
        // least 1 unit from the boss's current x. z stays 0.
        while (Mathf.Abs(posX - miniBossC1Controller.transform.position.x) < 1f)
        {
            posX = Random.Range(posXmin, posXMax);
        }

        posY = Random.Range(posYmin, posYmax);
        nextPos.x = posX;
        nextPos.y = posY;

        return nextPos;
    }

}
