/*
 * Spawns one rocket per forward target at the rocket gun position when entered. After half a
 * second it calls ChangeStage, so the boss wanders while its rockets are still flying.
 */
using Common.FSM;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;

public class GunRocketAction : FSMAction
{
    private BossSpiderController bossController;
    List<Vector3> listPosGunRocket;
    
    public GunRocketAction(FSMState owner) : base(owner)
    {

    }

    public void Init(BossSpiderController _controller)
    {
        bossController = _controller;

        listPosGunRocket = new List<Vector3>();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        for (int i = 0; i < bossController.listTargetMoveForwardRocket.Count; i++)
        {
            EnemyBullet enemyBullet = GameController.Instance.poolController.GetPoolBulletRocketSpider(bossController.transPosGunRocket.position, bossController.rocketSpider);
            // The cast assumes the pool returns a BulletRocketSpider for this prefab.
            BulletRocketSpider rocket = (BulletRocketSpider)enemyBullet;
            // Order matters: SetupInfoBullet sets speed and follow time before Init(Vector2) reads
            // them to start the tween.
            rocket.Init(bossController);
            rocket.SetupInfoBullet(0.1f, bossController.timeRocketMoveFollow, bossController.speedMoveRocket);
            rocket.Init((Vector2)bossController.listTargetMoveForwardRocket[i].position);
        }

        Helper.StartActionNotUseCorutines(delegate () { bossController.ChangeStage(); }, 0.5f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

    }
}
