/*
 * Holds the stats every enemy shares and declares the hooks each concrete enemy must supply: setup
 * from an InfoWave, movement, shooting, death and a per-frame UpdateEnemy. Only hp has behaviour
 * of its own: a setter that reports every drop in value.
 */
using UnityEngine;

public abstract class BaseEnemy : UbhMonoBehaviour
{
    protected float hpValue;

    public float hpMax
    {
        get;set;
    }

    public float hp
    {
        get { return hpValue; }
        set
        {
            // The old value is kept so the damage text can show the drop; a raise or an unchanged
            // value shows nothing.
            float lastHpValue = hpValue;
            hpValue = value;
            if (hpValue < lastHpValue)
            {
                Singleton<GameController>.Instance.poolController.ShowTextDamage(lastHpValue, hpValue, transform.position);
            }
        }
    }

    public float atk
    {
        get;set;
    }

    public float moveSpeed
    {
        get; set;
    }

    public float bulletSpeed
    {
        get;set;
    }

    public float timeShoot
    {
        get;set;
    }

    public abstract void InitInfor(InfoWave infoWave);

    abstract protected void Move(Vector3 dir);

    abstract protected void Shoot();

    abstract protected void Die();

    public int score
    {
        get;set;
    }

    public int coin
    {
        get;set;
    }

    public bool isDie
    {
        get;set;
    }

    public abstract void UpdateEnemy(Vector3 dir);
}
