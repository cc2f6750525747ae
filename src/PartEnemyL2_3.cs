/*
 * Makes an L2_1 part that falls straight down at its parent's moveSpeed. It tells the parent once
 * when it falls 2 units below the bottom screen marker, then deactivates.
 */
using UnityEngine;

public class PartEnemyL2_3 : PartEnemyL2_1
{
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        isMoveStraight = true;
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        if (!isMoveStraight)
        {
            return;
        }
        transform.Translate(Vector3.down * enemyController.moveSpeed * Time.deltaTime);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y - 2f)
        {
            // The activeSelf check means CheckMoveOutScreen runs only once, because the object is
            // deactivated straight after. base.UpdateEnemy still runs in that same call.
            if (gameObject.activeSelf)
            {
                enemyController.CheckMoveOutScreen();
            }
            gameObject.SetActive(false);
        }
        base.UpdateEnemy(dir);
    }
}
