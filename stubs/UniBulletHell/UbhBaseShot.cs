// Replacement for UniBulletHell UbhBaseShot: a weapon that takes bullets of its prefab from UbhObjectPool and starts them with its speed and angles.
using System;
using UnityEngine;

public abstract class UbhBaseShot : UbhMonoBehaviour
{
    public GameObject m_bulletPrefab;
    public int m_bulletNum = 10;
    public float m_bulletSpeed = 2f;
    // True while a volley is being fired.
    public bool m_shooting;
    public UnityEngine.Object character;
    public bool isLooby;
    private float m_damage = -1f;

    public abstract void Shot();

    // An n-way volley: m_bulletNum bullets in lines of wayNum from from(), FiredShot after each line and lineDelay
    // between lines; aim(bullet, wayIndex, elapsed) starts each one (elapsed: the lines' delays so far).
    protected System.Collections.IEnumerator NwayVolley(int wayNum, float lineDelay, Func<Vector3> from, Action<UbhBullet, int, float> aim)
    {
        m_shooting = true;
        int wayIndex = 0;
        float elapsed = 0f;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (wayIndex >= wayNum)
            {
                wayIndex = 0;
                FiredShot();
                if (lineDelay > 0f)
                {
                    yield return UbhUtil.WaitForSeconds(lineDelay);
                    elapsed += lineDelay;
                }
            }
            UbhBullet bullet = GetBullet(from(), transform.rotation);
            if (bullet == null)
            {
                break;
            }
            aim(bullet, wayIndex, elapsed);
            wayIndex++;
        }
        FiredShot();
        FinishedShot();
    }

    // The angle of way wayIndex in a fan of wayNum ways betweenAngle apart around center.
    protected static float FanAngle(int wayNum, int wayIndex, float center, float betweenAngle)
    {
        return UbhUtil.GetShiftedAngle(wayIndex, wayNum % 2 == 0 ? center - betweenAngle / 2f : center, betweenAngle);
    }

    public virtual void Init(UnityEngine.Object character, bool isLobby = false)
    {
        this.character = character;
        isLooby = isLobby;
    }

    // Damage every bullet of this shot deals, instead of the one its Init takes from the character.
    public void SetDamage(float damage)
    {
        m_damage = damage;
    }

    // A pooled bullet of m_bulletPrefab placed at pos/rot and initialised for the character; null without a usable prefab.
    public UbhBullet GetBullet(Vector3 pos, Quaternion rot, bool forceInstantiate = false)
    {
        if (m_bulletPrefab == null)
        {
            return null;
        }
        UbhBullet bullet = UbhObjectPool.instance.GetBullet(m_bulletPrefab, pos, rot, forceInstantiate);
        if (bullet == null)
        {
            return null;
        }
        if (character != null)
        {
            bullet.Init(character);
        }
        if (m_damage >= 0f)
        {
            bullet.atk = m_damage;
        }
        return bullet;
    }

    // Starts the bullet at speed along angle (degrees, 0 = up; omitted = its current heading),
    // optionally turning toward homingTarget or waving its heading by waveRangeSize at waveSpeed.
    // onReleased runs when it goes back to the pool; destroyOnRelease destroys it there instead.
    public void ShotBullet(UbhBullet bullet, float speed, float? angle = null, bool homing = false, Transform homingTarget = null,
        float homingAngleSpeed = 0f, bool wave = false, float waveSpeed = 0f, float waveRangeSize = 0f,
        Action onReleased = null, bool destroyOnRelease = false)
    {
        if (bullet == null)
        {
            return;
        }
        bullet.Begin(speed, angle ?? bullet.transform.eulerAngles.z, homing, homingTarget, homingAngleSpeed,
            wave, waveSpeed, waveRangeSize, onReleased, destroyOnRelease);
    }

    // Returns the bullet to the pool once it leaves the camera's view (where no DestroyArena edge exists, e.g. the lobby).
    public void AutoReleaseBullet(UbhBullet bullet)
    {
        if (bullet != null && bullet.shooting)
        {
            bullet.autoRelease = true;
        }
    }

    // Called after each fired line of a volley.
    public void FiredShot()
    {
    }

    public void FinishedShot()
    {
        m_shooting = false;
    }
}
