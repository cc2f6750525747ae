/*
 * A timed burst bullet. After Init(bool) it moves by the base movement and counts up time. When
 * timeExploision seconds pass, or when it hits an object whose parent has an IHealth, it fires the
 * WaveAE3Special at its position and goes back to the pool. It moves only while isStart is set.
 */
using DG.Tweening;
using UnityEngine;
using SkyForce;

public class AE3Bullet : ShipBullet
{
    private Vector3 pos;
    [SerializeField]
    private WaveAE3Special wave;
    private float tmpTimeExploision;
    [SerializeField]
    private float timeExploision = 1.5f;
    private bool isStart;

    public override void Init(Object character)
    {
        base.Init(character);
    }

    /// <summary>
    /// This resets the timer on every spawn, because pooled bullets are reused. The wave receives
    /// shipController, so base Init should run first.
    /// </summary>
    public void Init(bool isLobby)
    {
        tmpTimeExploision = 0;
        isStart = true;          
        wave.Init(shipController, isLobby);        
    }

    public override void UpdateMove()
    {
        if (isStart)
        {
            tmpTimeExploision += Time.deltaTime;
            // For example, with the default 1.5, the bullet bursts in the first frame after 1.5
            // seconds have added up.
            if (tmpTimeExploision > timeExploision)
            {
                isStart = false;
                Shot(transform.position);
                UbhObjectPool.instance.ReleaseBullet(this);
            }
            base.UpdateMove();
        }       
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The IHealth is looked up on the parent of the hit collider, not on the collider's own
        // object.
        health = other.transform.parent.gameObject.GetComponent<IHealth>();
        if (other.CompareTag("DestroyArena"))
        {
            UbhObjectPool.instance.ReleaseBullet(this);
            return;
        }
        if (health != null)
        {
            // Clearing isStart stops the timed burst from firing a second wave from the same
            // bullet.
            isStart = false;
            pos = transform.position;
            Shot(pos);
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(other.transform.position, TypeEffectExploision.Effect_Exploision_Bullet);
            Singleton<SoundManager>.Instance.PlayFxSound("boom");
            health.HP(atk);
            UbhObjectPool.instance.ReleaseBullet(this);
        }
    }

    private void Shot(Vector3 pos)
    {
        wave.pos = pos;
        wave.Shot();
    }
}
