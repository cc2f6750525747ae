/*
 * Runs the laser-leg attack. Warnings turn on at enter, and lasers replace them after 1 second. At
 * 1.7 seconds the colliders turn on and swinging starts. Legs swing to a random 25 to 40 degrees,
 * flipping sign every timeChangRad seconds, with even and odd legs mirrored. After timeGunLaze
 * they ease back to 0. timeBonus later, the legs are reset, the lasers hidden, and ChangeStage is
 * called.
 */
using Common.FSM;
using UnityEngine;

public class GunLazeAction : FSMAction
{
    private BossSpiderController bossController;
    private bool isRotate;
    private bool isFinish;
    float time;
    float index;
    float rad = 10;
    private float timeChangRad = 2;
    private bool isChangeState;
    private float timeBonus = 1.5f;

    public GunLazeAction(FSMState owner) : base(owner)
    {

    }

    public void Init(BossSpiderController _controller)
    {
        bossController = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        bossController.animator.SetTrigger("laze");

        Setup();
    }

    void Setup()
    {

        rad = Random.Range(25f, 40f);

        for (int i = 0; i < bossController.listObjWarningLaze.Count; i++)
        {
            bossController.listObjWarningLaze[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < bossController.listObjLazeSpider.Count; i++)
        {
            bossController.listObjLazeSpider[i].ActiveBox(false);
        }

        // time counts only once rotation has begun, so every timer below starts 1.7 seconds after
        // enter.
        time = 0;
        index = 1;
        isFinish = false;
        isChangeState = false;
        isRotate = false;

        Helper.StartActionNotUseCorutines(delegate () {
            for (int i = 0; i < bossController.listObjLazeSpider.Count; i++)
            {
                bossController.listObjLazeSpider[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < bossController.listObjWarningLaze.Count; i++)
            {
                bossController.listObjWarningLaze[i].gameObject.SetActive(false);
            }

        }, 1f);

        Helper.StartActionNotUseCorutines(delegate () {

            isRotate = true;

            for (int i = 0; i < bossController.listObjLazeSpider.Count; i++)
            {
                bossController.listObjLazeSpider[i].ActiveBox(true);
            }

        }, 1.7f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (!isRotate || isChangeState)
            return;

        time = time + Time.deltaTime;
        // With timeChangRad 2: past 2 seconds index becomes 2 and the angle turns negative; past 4
        // seconds index is 3 and it turns positive again.
        if(time > timeChangRad * index && isFinish == false)
        {
            index++;
            if(index % 2 == 0)
            {
                rad = Random.Range(-40f, -25f);
            }
            else
            {
                rad = Random.Range(25f, 40f);
            }
           
        }

        // From here the target angle is 0, so the legs ease back over timeBonus seconds.
        if(time > bossController.timeGunLaze)
        {
            rad = 0;

            isFinish = true;
        }

        if (isFinish && time > bossController.timeGunLaze + timeBonus)
        {
            isChangeState = true;
            isRotate = false;

            for (int i = 0; i < bossController.transLegSpider.Count; i++)
            {
                bossController.transLegSpider[i].eulerAngles = Vector3.zero;
            }

            for (int i = 0; i < bossController.listObjLazeSpider.Count; i++)
            {
                bossController.listObjLazeSpider[i].gameObject.SetActive(false);
            }

            bossController.ChangeStage();
        }

        // The legs are rotated every frame, the finishing frame included. transLegSpider needs at
        // least as many entries as listObjLazeSpider.
        for (int i = 0; i < bossController.listObjLazeSpider.Count; i++)
        {
            if(i % 2 == 0)
            {
                bossController.RotationLaze(-rad, bossController.transLegSpider[i].transform);
            }
            else
            {
                bossController.RotationLaze(rad, bossController.transLegSpider[i].transform);
            }
        }
        
    }
}
