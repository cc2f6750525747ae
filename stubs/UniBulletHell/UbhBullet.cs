// Replacement for UniBulletHell UbhBullet: a pooled bullet that flies by its speed and angle each frame (straight, waving or homing) and goes back to the pool on a hit or at the play-area edge.
using System;
using UnityEngine;

public class UbhBullet : UbhMonoBehaviour
{
    public float m_speed;
    public float m_angle;
    public float atk;
    public bool isEnemyBullet;
    public IHealth health;
    public Vector3 posExploision;

    // True from ShotBullet until the bullet is released to the pool.
    public bool shooting { get; private set; }

    public Transform transformBullet
    {
        get { return transform; }
    }

    private bool m_homing;
    private Transform m_homingTarget;
    private float m_homingAngleSpeed;
    private bool m_wave;
    private float m_waveSpeed;
    private float m_waveRangeSize;
    private float m_waveTime;
    internal bool autoRelease;
    internal Action onReleased;
    internal bool destroyOnRelease;

    // Takes damage and owner from the firing character; called when a shot takes the bullet from the pool.
    public virtual void Init(UnityEngine.Object character)
    {
    }

    internal void Begin(float speed, float angle, bool homing, Transform homingTarget, float homingAngleSpeed,
        bool wave, float waveSpeed, float waveRangeSize, Action released, bool destroy)
    {
        m_speed = speed;
        m_angle = angle;
        m_homing = homing;
        m_homingTarget = homingTarget;
        m_homingAngleSpeed = homingAngleSpeed;
        m_wave = wave;
        m_waveSpeed = waveSpeed;
        m_waveRangeSize = waveRangeSize;
        m_waveTime = 0f;
        autoRelease = false;
        onReleased = released;
        destroyOnRelease = destroy;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
        shooting = true;
        UbhBulletManager.instance.AddBullet(this);
    }

    internal void End()
    {
        shooting = false;
        autoRelease = false;
    }

    // One frame of flight along the heading, on the bullet clock; called each frame by UbhBulletManager.
    public virtual void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }
        float dt = UbhTimer.instance.deltaTime;
        if (m_homing && m_homingTarget != null)
        {
            Vector3 d = m_homingTarget.position - transform.position;
            float turn = (UbhUtil.GetAngle(d.x, d.y) - m_angle + 540f) % 360f - 180f;
            float max = m_homingAngleSpeed * dt;
            m_angle += Math.Clamp(turn, -max, max);
            transform.rotation = Quaternion.Euler(0f, 0f, m_angle);
        }
        else if (m_wave)
        {
            m_waveTime += dt;
            transform.rotation = Quaternion.Euler(0f, 0f, m_angle + MathF.Sin(m_waveTime * m_waveSpeed) * m_waveRangeSize / 2f);
        }
        transform.position += transform.up.normalized * m_speed * dt;
    }

    // Explosion effect at posExploision (nothing at the parked origin).
    public virtual void ShowExploision()
    {
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
        }
    }

    // The play-area edge (DestroyArena) takes the bullet back. Enemy bullets damage the player's side
    // through its IHealth; player bullets stop on anything with health (enemies take their damage
    // from the bullet's tag themselves). A hit explodes and releases the bullet.
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (!shooting)
        {
            return;
        }
        if (other.CompareTag("DestroyArena"))
        {
            UbhObjectPool.instance.ReleaseBullet(this);
            return;
        }
        bool playerSide = other.CompareTag("Player") || other.CompareTag("PlayerSupport");
        if (playerSide != isEnemyBullet)
        {
            return;
        }
        health = other.GetComponent<IHealth>();
        if (health == null && other.transform.parent != null)
        {
            health = other.transform.parent.gameObject.GetComponent<IHealth>();
        }
        if (health == null)
        {
            return;
        }
        if (isEnemyBullet)
        {
            health.HP(atk);
        }
        posExploision = transformBullet.position;
        ShowExploision();
        UbhObjectPool.instance.ReleaseBullet(this);
    }
}
