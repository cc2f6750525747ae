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
        m_shooting = true;
        int wayIndex = 0;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (wayIndex >= m_wayNum)
            {
                wayIndex = 0;
                FiredShot();
                if (m_nextLineDelay > 0f)
                {
                    yield return UbhUtil.WaitForSeconds(m_nextLineDelay);
                }
            }
            Vector3 from = posShot != Vector3.zero ? posShot : transform.position;
            UbhBullet bullet = GetBullet(from, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float center = m_centerAngle;
            if (isTurnTarget && targetTurn != null)
            {
                Vector3 d = targetTurn.transform.position - from;
                center = UbhUtil.GetAngle(d.x, d.y);
            }
            float baseAngle = (m_wayNum % 2 == 0) ? center - m_betweenAngle / 2f : center;
            ShotBullet(bullet, m_bulletSpeed, UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle));
            wayIndex++;
        }
        FiredShot();
        FinishedShot();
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
        m_shooting = true;
        int wayIndex = 0;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (wayIndex >= m_wayNum)
            {
                wayIndex = 0;
                FiredShot();
                if (m_nextLineDelay > 0f)
                {
                    yield return UbhUtil.WaitForSeconds(m_nextLineDelay);
                }
            }
            UbhBullet bullet = GetBullet(isUsePosParent ? transform.position : pos, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float baseAngle = (m_wayNum % 2 == 0) ? m_centerAngle - m_betweenAngle / 2f : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle, false, null, 0f, true, m_waveSpeed, m_waveRangeSize);
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
            wayIndex++;
        }
        FiredShot();
        FinishedShot();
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
        m_shooting = true;
        int wayIndex = 0;
        float elapsed = 0f;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (wayIndex >= m_wayNum)
            {
                wayIndex = 0;
                FiredShot();
                if (m_nextLineDelay > 0f)
                {
                    yield return UbhUtil.WaitForSeconds(m_nextLineDelay);
                    elapsed += m_nextLineDelay;
                }
            }
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float center = m_waveCenterAngle + Mathf.Sin(elapsed * m_waveSpeed) * m_waveRangeSize / 2f;
            float baseAngle = (m_wayNum % 2 == 0) ? center - m_betweenAngle / 2f : center;
            ShotBullet(bullet, m_bulletSpeed, UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle));
            wayIndex++;
        }
        FiredShot();
        FinishedShot();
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
            float baseAngle = (m_wayNum % 2 == 0) ? center - m_betweenAngle / 2f : center;
            ShotBullet(bullet, m_bulletSpeed, UbhUtil.GetShiftedAngle(i % m_wayNum, baseAngle, m_betweenAngle));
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
