/*
 * Runs the rocket-rain attack. Every second it spawns five rockets at random x positions between
 * the level's left and right side markers, one unit above the top marker. After six volleys it
 * asks the controller for the next attack, and isFinished makes sure that request is made only
 * once.
 */
using UnityEngine;
using Common.FSM;
public class BB8GunRocketAction : FSMAction
{
    private BigBoss8Controller _controller;
    private int index;
    private float time;
    private float timeSpawn = 1;
    private bool isFinished;

    public BB8GunRocketAction(FSMState owner) : base(owner)
    {

    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        index = 1;
        isFinished = false;
        _controller.animatorController.SetBool("isGunRocket", true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // index starts at 1 and is raised before each volley, so volleys happen at index 2 through
        // 7, which is 6 volleys of 5 rockets, or 30 in all. Once index reaches 7, the next frame
        // ends the attack.
        if (index > 6)
        {
            if (!isFinished)
            {
                isFinished = true;
                _controller.ChangeState();
            }
            return;
        }

        time += Time.deltaTime;
        if (time > 1)
        {
            time = 0;
            index++;
            for (int i = 0; i < 5; i++)
            {
                Vector3 pos = RandomPos();
                _controller.SpawnRocket(pos);
            }
        }
    }


    private Vector3 RandomPos()
    {
        Vector3 p = Vector3.zero;
        // Only x is random. y is one unit above the top marker and z is zero, so every rocket
        // starts just above the play area.
        p.x = Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x, Singleton<GameManager>.Instance.tranSideRight.position.x);
        p.y = Singleton<GameManager>.Instance.tranSideTop.position.y + 1;
        return p;
    }

    public override void OnExit()
    {
        base.OnExit();
        _controller.animatorController.SetBool("isGunRocket", false);
    }
}
