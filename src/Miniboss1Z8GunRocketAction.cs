/*
 * Gun-rocket action: on entry, if the first gun is still active, it sets the isGunRocket animator
 * flag, starts that gun's rocket-firing coroutine and, after 3 seconds, has the controller pick
 * the next action; leaving the state clears the flag.
 */
using UnityEngine;
using System.Collections;
using Common.FSM;

public class Miniboss1Z8GunRocketAction : FSMAction
{
    private Miniboss1Z8Controller controller;

    public Miniboss1Z8GunRocketAction(FSMState owner) : base(owner)
    {
    }

    public override void OnEnter()
    {
        if (!controller.listGuns[0].gameObject.activeSelf)
        {
            return;
        }
        base.OnEnter();
        controller.animator.SetBool("isGunRocket", true);
        controller.StartCoroutine(waitChangeState());
        GunRocket();
    }

    private void GunRocket()
    {
        // The cast requires the first gun to be a PartMiniboss1Z8.
        PartMiniboss1Z8 part = (PartMiniboss1Z8)controller.listGuns[0];

        controller.StartCoroutine(part.GunShootRocket());

    }

    private IEnumerator waitChangeState()
    {
        yield return new WaitForSeconds(3f);
        controller.ChangeStateAction();
    }
    
    public void Init(Miniboss1Z8Controller _controller)
    {
        controller = _controller;
    }

    public override void OnExit()
    {
        base.OnExit();
        controller.animator.SetBool("isGunRocket", false);
    }

}
