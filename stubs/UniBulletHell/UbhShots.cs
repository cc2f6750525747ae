// Replacement for UniBulletHell shot patterns (n-way, sine-wave n-way, waving n-way, spiral multi n-way, random): volleys fired as coroutines from the shot's fields.
using System.Collections;
using UnityEngine;

public class UbhNwayShot : UbhBaseShot
{
    public int m_wayNum = 5;
    public float m_centerAngle = 180f;
    public float m_betweenAngle = 10f;
    public float m_nextLineDelay = 0.1f;
    // Fire position when set (non-zero); otherwise this object's position.
    public Vector3 posShot;
    // With isTurnTarget, the fan is centred toward targetTurn.
    public bool isTurnTarget;
    public GameObject targetTurn;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0 || m_shooting)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    private IEnumerator ShotCoroutine()
    {
        Vector3 From() => posShot != Vector3.zero ? posShot : transform.position;
        return NwayVolley(m_wayNum, m_nextLineDelay, From, (bullet, wayIndex, elapsed) =>
        {
            float center = m_centerAngle;
            if (isTurnTarget && targetTurn != null)
            {
                Vector3 d = targetTurn.transform.position - From();
                center = UbhUtil.GetAngle(d.x, d.y);
            }
            ShotBullet(bullet, m_bulletSpeed, FanAngle(m_wayNum, wayIndex, center, m_betweenAngle));
        });
    }
}

public class UbhSinWaveBulletNwayShot : UbhBaseShot
{
    public int m_wayNum = 5;
    public float m_centerAngle = 180f;
    public float m_betweenAngle = 10f;
    public float m_nextLineDelay = 0.1f;
    public float m_waveSpeed = 10f;
    public float m_waveRangeSize = 40f;
    // Fire from this object's position, or from pos.
    public bool isUsePosParent = true;
    public Vector3 pos;

    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    public virtual IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0 || m_shooting)
        {
            yield break;
        }
        yield return NwayVolley(m_wayNum, m_nextLineDelay, () => isUsePosParent ? transform.position : pos, (bullet, wayIndex, elapsed) =>
        {
            ShotBullet(bullet, m_bulletSpeed, FanAngle(m_wayNum, wayIndex, m_centerAngle, m_betweenAngle), false, null, 0f, true, m_waveSpeed, m_waveRangeSize);
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
        });
    }
}

public class UbhWavingNwayShot : UbhBaseShot
{
    public int m_wayNum = 5;
    public float m_waveCenterAngle = 180f;
    public float m_waveRangeSize = 40f;
    public float m_waveSpeed = 10f;
    public float m_betweenAngle = 5f;
    public float m_nextLineDelay = 0.1f;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0 || m_shooting)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    // Each line's fan centre swings around m_waveCenterAngle by ±m_waveRangeSize/2 over time.
    private IEnumerator ShotCoroutine()
    {
        return NwayVolley(m_wayNum, m_nextLineDelay, () => transform.position, (bullet, wayIndex, elapsed) =>
            ShotBullet(bullet, m_bulletSpeed, FanAngle(m_wayNum, wayIndex, m_waveCenterAngle + Mathf.Sin(elapsed * m_waveSpeed) * m_waveRangeSize / 2f, m_betweenAngle)));
    }
}

public class UbhSpiralMultiNwayShot : UbhBaseShot
{
    public int m_spiralWayNum = 4;
    public int m_wayNum = 1;
    public float m_startAngle = 180f;
    public float m_shiftAngle = 5f;
    public float m_betweenAngle = 10f;
    public float m_betweenDelay = 0.2f;
    // Fire position when set (non-zero); otherwise this object's position.
    public Vector3 posShoot;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_spiralWayNum <= 0 || m_wayNum <= 0 || m_shooting)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    // Lines of m_spiralWayNum evenly spaced arms, each an m_wayNum fan; every line turns by m_shiftAngle.
    private IEnumerator ShotCoroutine()
    {
        m_shooting = true;
        int perLine = m_spiralWayNum * m_wayNum;
        for (int i = 0; i < m_bulletNum; i++)
        {
            int line = i / perLine;
            if (i > 0 && i % perLine == 0)
            {
                FiredShot();
                if (m_betweenDelay > 0f)
                {
                    yield return UbhUtil.WaitForSeconds(m_betweenDelay);
                }
            }
            UbhBullet bullet = GetBullet(posShoot != Vector3.zero ? posShoot : transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            int arm = (i % perLine) / m_wayNum;
            float center = m_startAngle + arm * 360f / m_spiralWayNum + line * m_shiftAngle;
            ShotBullet(bullet, m_bulletSpeed, FanAngle(m_wayNum, i % m_wayNum, center, m_betweenAngle));
        }
        FiredShot();
        FinishedShot();
    }
}

public class UbhRandomShot : UbhBaseShot
{
    public float m_randomCenterAngle = 180f;
    public float m_randomRangeSize = 60f;
    public float m_randomSpeedMin = 1f;
    public float m_randomSpeedMax = 3f;
    public float m_randomDelayMin = 0.01f;
    public float m_randomDelayMax = 0.1f;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_randomSpeedMax <= 0f || m_shooting)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    // Bullets one by one at a random angle within the range, a random speed and a random pause between.
    private IEnumerator ShotCoroutine()
    {
        m_shooting = true;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (i > 0 && m_randomDelayMax > 0f)
            {
                FiredShot();
                yield return UbhUtil.WaitForSeconds(Random.Range(m_randomDelayMin, m_randomDelayMax));
            }
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float half = m_randomRangeSize / 2f;
            float angle = Random.Range(m_randomCenterAngle - half, m_randomCenterAngle + half);
            ShotBullet(bullet, Random.Range(m_randomSpeedMin, m_randomSpeedMax), angle);
        }
        FiredShot();
        FinishedShot();
    }
}
