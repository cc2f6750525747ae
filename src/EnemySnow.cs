/*
 * A spinning snowball enemy that flies straight at an angle and, when it dies, may split into
 * smaller snowballs fanned around its own flight direction. Big snowballs split into Normal ones,
 * Normal ones into Small, and Small ones never split. Children come from the pool and get their
 * direction from the parent through the two fan helpers. Each child also gets a short speed boost
 * through UpSpeedMove, which ReUpSpeedMove undoes after durationUpSpeed.
 */
using UnityEngine;

public class EnemySnow : EnemyMoveStraight
{
    public int numSnowChild = 0;
    protected int rememberNumSnowChild;
    float rememberSpeed;

    public float rotationSpeed = 0f;
    [Range(0, 360)]
    public float angleFly = 60;
    protected Vector3 directionFly = Vector2.down;

    public float percentSpawnSnowChild = 100;
    [Range(0, 360)]
    public float angleFlySnowChild = 30;

    public float upSpeed = 1.2f;
    public float durationUpSpeed = 0.25f;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Captured before any boost so ReUpSpeedMove can return to the base speed.
        rememberSpeed = moveSpeed;
        this.rememberNumSnowChild = numSnowChild;
        if (isSpawnByEnemy == false)
        {
            // Only snowballs placed by the wave aim along angleFly from straight down; children
            // are aimed by their parent.
            SetDirectionFly(angleFly, Vector2.down, transform.position);
        }
    }

    public void UpSpeedMove()
    {
        // With upSpeed 1.2, a speed of 5 becomes 6 for 0.25 s. A second call before the restore
        // gives 7.2, but the restore still returns to 5.
        moveSpeed *= upSpeed;
        Invoke("ReUpSpeedMove", durationUpSpeed);
    }

    public void ReUpSpeedMove()
    {
        moveSpeed = rememberSpeed;
    }

    public void SetDirectionFly(float angleFly, Vector3 vectorP, Vector3 posStart)
    {
        directionFly = Helper.GetDirectionFromAngle(vectorP, angleFly, this.transform.position);
    }

    public void RotateSnow()
    {
        rotationEnemy.Rotate(new Vector3(0, 0, 1) * rotationSpeed);
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        RotateSnow();
        transform.Translate(directionFly.normalized * moveSpeed * Time.deltaTime);
    }

    protected override void Die()
    {
        if (isDie == false)
        {
            SpawnSnowChild();
            base.Die();
            // Restores the count captured in InitInfor, undoing the zero that SpawnSnowChild
            // writes into a child after its init.
            numSnowChild = rememberNumSnowChild;
        }
    }

    bool IsSnowSmall()
    {
        if (typeEnemy == SkyForce.TypeEnemy.EnemySnow_Small_Straight
            || typeEnemy == SkyForce.TypeEnemy.EnemySnow_Small_Left
            || typeEnemy == SkyForce.TypeEnemy.EnemySnow_Small_Right)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the next smaller size from the parent type and the variant from the angle: 0 is
    /// straight, 300 left and 60 right. The float test is exact, so other angles, and parents that
    /// are neither Big nor Normal, fall through to Small_Right. For example, a Big snowball with
    /// angleFly 60 yields Normal_Right.
    /// </summary>
    SkyForce.TypeEnemy GetTypeSnowChild(float angle, SkyForce.TypeEnemy typeChild)
    {
        int type = 0;
        switch (typeChild)
        {
            case SkyForce.TypeEnemy.EnemySnow_Big_Straight:
            case SkyForce.TypeEnemy.EnemySnow_Big_Left:
            case SkyForce.TypeEnemy.EnemySnow_Big_Right:
                type = 1;
                break;
            case SkyForce.TypeEnemy.EnemySnow_Normal_Straight:
            case SkyForce.TypeEnemy.EnemySnow_Normal_Left:
            case SkyForce.TypeEnemy.EnemySnow_Normal_Right:
                type = 2;
                break;
        }

        if (angle == 0)
        {
            if (type == 1)
            {
                return SkyForce.TypeEnemy.EnemySnow_Normal_Straight;
            }
            else if (type == 2)
            {
                return SkyForce.TypeEnemy.EnemySnow_Small_Straight;
            }
        }
        else if (angle == 300)
        {
            if (type == 1)
            {
                return SkyForce.TypeEnemy.EnemySnow_Normal_Left;
            }
            else if (type == 2)
            {
                return SkyForce.TypeEnemy.EnemySnow_Small_Left;
            }
        }
        else if (angle == 60)
        {
            if (type == 1)
            {
                return SkyForce.TypeEnemy.EnemySnow_Normal_Right;
            }
            else if (type == 2)
            {
                return SkyForce.TypeEnemy.EnemySnow_Small_Right;
            }
        }
        return SkyForce.TypeEnemy.EnemySnow_Small_Right;
    }

    protected void SpawnSnowChild()
    {
        if (IsSnowSmall())
        {
            return;
        }

        // Random.Range(0, 100) gives 0 to 99 and the test uses <=, so 100 always splits and 0
        // still splits about once in 100 deaths.
        if (Random.Range(0, 100) <= percentSpawnSnowChild)
        {
            var c = GetTypeSnowChild(angleFly, typeEnemy);
            // Median index of the fan: 3 children give m = 1 and 4 give m = 2.
            int m = numSnowChild / 2;

            for (int i = 0; i < numSnowChild; i++)
            {
                EnemySnow a = Singleton<GameController>.Instance.poolController.SpawnEnemy(c, transform.position).GetComponent<EnemySnow>();
                a.InitInfor(this.infoWave);
                a.isSpawnByEnemy = true;
                a.numSnowChild = 0;
                // Added to listEnemy so the controller updates and tracks the child.
                Singleton<GameController>.Instance.listEnemy.Add(a);
                if (numSnowChild % 2 != 0)
                {
                    SetDirectionFlyForSnowChild_NumChildIsOdd(i, m, a);
                }
                else
                {
                    SetDirectionFlyForSnowChild_NumChildIsNotOdd(i, m, a);
                }
                a.UpSpeedMove();
            }
        }
    }

    /// <summary>
    /// For an odd count, the median child follows the parent's direction and the others spread
    /// evenly to either side. With 3 children and angleFlySnowChild 30, indexes 0, 1 and 2 get 30,
    /// 0 and 330 degrees.
    /// </summary>
    public void SetDirectionFlyForSnowChild_NumChildIsOdd(int index, int median, EnemySnow enemy)
    {
        if (index == median)
        {
            enemy.SetDirectionFly(0, this.directionFly.normalized, transform.position);
        }
        else if (index < median)
        {
            float angleFly = (median - index) * angleFlySnowChild;
            enemy.SetDirectionFly(angleFly, this.directionFly.normalized, transform.position);
        }
        else if (index > median)
        {
            float angleFly = 360 - (index - median) * angleFlySnowChild;
            enemy.SetDirectionFly(angleFly, this.directionFly.normalized, transform.position);
        }
    }

    /// <summary>
    /// For an even count, no child flies straight: the first half turns by (median - index) steps
    /// and the second half by 360 minus steps. With 4 children and a step of 30, median 2 and a = 1
    /// give 60, 30, 330 and 300 degrees.
    /// </summary>
    public void SetDirectionFlyForSnowChild_NumChildIsNotOdd(int index, int median, EnemySnow enemy)
    {
        int a = numSnowChild / 2;
        a--;
        if (index <= a)
        {
            float angleFly = (median - index) * angleFlySnowChild;
            enemy.SetDirectionFly(angleFly, this.directionFly.normalized, transform.position);
        }
        else
        {
            float angleFly = 360 - (index - a) * angleFlySnowChild;
            enemy.SetDirectionFly(angleFly, this.directionFly.normalized, transform.position);
        }
    }
}
