/*
 * Drives one saw bullet spawned by the miniboss. It glides by SmoothDamp from one random point to
 * the next inside the arena, inset 2 units from each side, until its lifetime has passed. It then
 * heads past the left or right edge and, on arrival, leaves the controller's saw list and goes
 * back to the pool. SetupSaw must run first; after that the controller calls UpdateMove every
 * frame, each completed leg picks the next target through OnCompleteMove, and touching the player
 * or a support deals damage.
 */
using UnityEngine;

public class BulletSawMiniboss1Z8 : EnemyBullet 
{
    public enum StateMove 
    {
        MoveForward = 0,
        MoveOutScreen,
    }

    private float timeMove;
    private float timeLive;
    private bool isMoveFinished;
    private Vector3 v3Target = Vector3.zero;
    private Vector3 velocity;
    private Vector3 v3Distance;
    private float distance;
    private float time;
    private Miniboss1Z8Controller controller;
    public StateMove stateMove;
    /// <summary>
    /// Latches once the lifetime is spent, so the exit leg is chosen only once and the lifetime
    /// clock stops.
    /// </summary>
    private bool isChangeState;

    public void SetupSaw(float ratioDmg ,float _timeMove, float _timeLive,Miniboss1Z8Controller _controller) {
        percentDamageOfPlayer = ratioDmg;
        timeMove = _timeMove;
        timeLive = _timeLive;
        isChangeState = false;
        time = 0f;
        stateMove = StateMove.MoveForward;
        controller = _controller;
        SetupBeforMove();
    }

    private void SetupBeforMove() {
        // The lifetime is checked only here, when a leg has ended, so with timeLive 3 and a leg
        // ending at 3.4 s the saw turns to leave at 3.4 s, not at 3.
        if (!isChangeState && time >= timeLive) {
            isChangeState = true;
            stateMove = StateMove.MoveOutScreen;
        }
        switch (stateMove) {
            case StateMove.MoveForward:
                v3Target.x = Random.Range(GameManager.Instance.tranSideLeft.position.x + 2f, GameManager.Instance.tranSideRight.position.x - 2f);
                v3Target.y = Random.Range(GameManager.Instance.tranSideBottom.position.y + 2f, GameManager.Instance.tranSideTop.position.y - 2f);
                break;
            case StateMove.MoveOutScreen:
                // Only x changes for the exit, so the saw leaves at the height of the point it
                // last reached.
                bool isLeft = (Random.Range(0, 2) == 0) ? true : false;
                if (isLeft) {
                    v3Target.x = GameManager.Instance.tranSideLeft.position.x - 2f;
                }
                else {
                    v3Target.x = GameManager.Instance.tranSideRight.position.x + 2f;
                }
                break;
        }
        // Re-arms MoveToTarget, which does nothing once a leg is marked finished.
        isMoveFinished = false;
    }

    public override void UpdateMove() {
        if(!isChangeState) time += Time.deltaTime;
        MoveToTarget(this.transform, v3Target, timeMove, OnCompleteMove);
    }

    private void OnCompleteMove() {
        switch (stateMove) {
            case StateMove.MoveForward:
                SetupBeforMove();
                break;
            case StateMove.MoveOutScreen:
                controller.RemoveSaw(this);
                GameController.Instance.poolController.DestroyBulletSaw(this);
                break;
        }
    }

    public void MoveToTarget(Transform transObjMove, Vector3 target, float smoothTime, System.Action OnMoveCompleted = null) {
        if (isMoveFinished) {
            return;
        }

        transObjMove.position = Vector3.SmoothDamp(transObjMove.position,
        target, ref velocity, smoothTime);
        v3Distance = (target - transObjMove.position);
        v3Distance.z = 0f;
        distance = v3Distance.sqrMagnitude;

        // Compares the squared distance in the x-y plane: 0.15 means within about 0.39 units.
        if (distance < 0.15f) {
            isMoveFinished = true;
            if (OnMoveCompleted != null) {
                OnMoveCompleted();
            }
        }
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        if (isEnemyBullet) {
            if (other.CompareTag("Player")) {
                GameController.Instance.shipController.HP(atk);
            }
            else if (other.CompareTag("PlayerSupport")) {
                GameController.Instance.playerSupport.HP(atk);
            }
        }

        if (!other.CompareTag("DestroyArena")) {
            if (transform.position != Vector3.zero) {
                posExploision.x = transformBullet.position.x;
                posExploision.y = transformBullet.position.y;
                posExploision.z = transformBullet.position.z;
                ShowExploision();
            }
        }
    }
}
