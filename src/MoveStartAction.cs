/*
 * Moves the boss in as its first state, toward x 0 and a random y of 1.5 to 2.5, at moveSpeed.
 * Once within 0.5 units it plays idle. Half a second later it starts the first attack and stops
 * the background scrolling.
 */
using Common.FSM;
using UnityEngine;

public class MoveStartAction : FSMAction
{
    private Vector3 destination;
    private Vector3 velocity;
    private bool isMoveFinish;
    private BossSpiderController controller;

    public MoveStartAction(FSMState owner) : base(owner)
    {

    }

    public void Init(BossSpiderController _controller)
    {
        controller = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Setup();
    }

    /// <summary>
    /// Leaving this state turns on the colliders that InitInfor turned off.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();

        controller.ActiveBox(true);
    }

    void Setup()
    {
        destination = new Vector3(0, Random.Range(1.5f, 2.5f), 0);
        isMoveFinish = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The flag stops a second arrival from scheduling another attack start.
        if (isMoveFinish)
            return;

        controller.transform.position = Vector3.MoveTowards(controller.transform.position, destination, controller.moveSpeed * Time.deltaTime);
      
        if (Vector3.Distance(controller.transform.position, destination) < 0.5f)
        {
            isMoveFinish = true;

            Helper.StartActionNotUseCorutines(delegate () 
            {
                controller.AttackStart();
                GameController.Instance.mapController.isStopRunBGByBoss = true;
            }, 0.5f);

            controller.animator.SetTrigger("idle");
        }
    }
}
