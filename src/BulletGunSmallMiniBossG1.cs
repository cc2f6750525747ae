/*
 * A mini-boss bullet that flies straight and, after covering a set distance, splits once. When it
 * splits it reverses its own heading and draws three bullets from the pool at a point computed
 * from radius and its heading. Each child gets the parent's incremented spawn count through Init,
 * so splitting stops once that count reaches 2. SetUpInfo sets damage as a percentage of the
 * player's maximum HP. Resets returns an instance to an unrotated, zero-count state.
 */
using DG.Tweening;
using UnityEngine;

public class BulletGunSmallMiniBossG1 : BulletNotUbh
{
    public float speed;
    public float percentDamageOfPlayer = 10;
    public float radius;
    public float distanceForSpawnChild;
    protected Vector2 directionMove;
    private bool isSpawnChild;
    private float distanceForSpawn;
    private TypeBullet typeBullet;
    protected int countSpawn = 0;
    private MiniBossG1Controller boss;
    private Vector3 posSpawn;
    [HideInInspector]
    public Vector3 posTargetLookAt;

    public void SetUpInfo(float damage)
    {
        // Damage is a percent of the ship's max HP: damage 10 with maxHp 500 gives atk 50.
        atk = (damage * Singleton<GameController>.Instance.shipController.maxHp)/100;
    }
    public void Init(Vector2 directionMove, bool isSpawnChild, float distanceForSpawn, TypeBullet typeBullet ,int countSpawn)
    {
        this.directionMove = directionMove;
        this.isSpawnChild = isSpawnChild;
        this.typeBullet = typeBullet;
        this.countSpawn = countSpawn;
        // posSpawn is the origin that Update measures travel from. distanceForSpawn is replaced
        // only when this bullet may split; otherwise the old value stays, and Update does not read
        // it.
        posSpawn = transform.position;
        posTargetLookAt = Helper.GetPointDistanceFromObject(1000, directionMove, transform.position);
        SpirteLookAt(posTargetLookAt);
        if (isSpawnChild)
        {
            this.distanceForSpawn = distanceForSpawn;
        }
    }

    private void Update()
    {
        // Translate works in local space, so the 45-degree root rotation set for type X also turns
        // the travel direction by 45 degrees.
        transform.Translate(directionMove * speed * Time.deltaTime);
        if (isSpawnChild)
            if (Vector2.Distance(transform.position, posSpawn) >= distanceForSpawn)
            {
                SpawnChildType(typeBullet);
                // Cleared so that each bullet splits at most once.
                isSpawnChild = false;
            }
    }

    public virtual void SpawnChildType(TypeBullet typeBullet)
    {
        Vector3 pointSpawn = Helper.GetPointDistanceFromObject(radius, directionMove.normalized, transform.position);
        // The parent keeps flying in the opposite direction. posMovePrevious below is built from
        // the spawn point taken before this reversal, so the children are angled from the original
        // heading.
        directionMove = -directionMove;
        countSpawn++;
        bool isSpawnChild = true;
        // Example: a first bullet initialised with count 0 splits at count 1, and its children may
        // split. Their children get count 2 and fly without splitting.
        if (countSpawn >= 2)
        {
            isSpawnChild = false;
        }

        Vector3 posMovePrevious = pointSpawn - transform.position;
        if (typeBullet == TypeBullet.X)
        {
            transform.rotation = Quaternion.Euler(0, 0, 45);
        }

        for (int i = 0; i < 3; i++)
        {
            float angle = 0;
            if (i == 1)
            {
                angle = 90;
            }else if (i == 2)
            {
                angle = 360;
            }
            
            var p = Singleton<GameController>.Instance.poolController.GetPoolBulletG1(pointSpawn);
            p.Init(Helper.GetDirectionFromAngle(posMovePrevious.normalized,angle,pointSpawn).normalized, isSpawnChild, distanceForSpawnChild, typeBullet,countSpawn);
            if (typeBullet == TypeBullet.X)
            {
                p.transform.rotation = Quaternion.Euler(0, 0,  45);
            }
            p.SetUpInfo(percentDamageOfPlayer);
        }
    }

    public enum TypeBullet
    {
        X,
        C
    }

    public void SpirteLookAt(Vector3 target)
    {
        float dx =target.x- transform.position.x;
        float dy = target.y - transform.position.y ;
        float angle = Mathf.Atan2(dy,dx) * Mathf.Rad2Deg + 90;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        // Slerp clamps t to 1, so at deltaTime 0.016 the factor of 8 makes the child sprite snap
        // straight to the angle. That angle is atan2 plus 90 degrees.
        transform.GetChild(0).transform.rotation = Quaternion.Slerp(transform.GetChild(0).transform.rotation,q,Time.deltaTime* 500);
    }

    protected override void Resets()
    {
        transform.rotation = Quaternion.Euler(0, 0, 0);
        this.countSpawn = 0;
        transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, 0);
        // isSpawnChild is set true here, but every Init overwrites it with its argument.
        isSpawnChild = true;
    }
}
