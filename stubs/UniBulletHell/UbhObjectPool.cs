// Replacement for UniBulletHell UbhObjectPool/UbhBulletManager: bullet instances kept per prefab and reused; the live ones moved every frame and taken back off screen or all at once.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InitializePool
{
    public GameObject m_bulletPrefab;
    public int m_initialPoolNum;
}

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    private readonly Dictionary<GameObject, List<UbhBullet>> m_pools = new Dictionary<GameObject, List<UbhBullet>>();

    // Makes count more parked instances of the prefab.
    public void CreatePool(GameObject prefab, int count)
    {
        if (prefab == null)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            UbhBullet bullet = Create(prefab, Vector3.zero, Quaternion.identity);
            if (bullet != null)
            {
                bullet.gameObject.SetActive(false);
            }
        }
    }

    // A parked instance (or a new one) moved to pos/rot and activated.
    public UbhBullet GetBullet(GameObject prefab, Vector3 pos, Quaternion rot, bool forceInstantiate = false)
    {
        List<UbhBullet> list = Pool(prefab);
        list.RemoveAll(b => b == null);
        UbhBullet bullet = forceInstantiate ? null : list.Find(b => !b.gameObject.activeSelf);
        if (bullet == null)
        {
            bullet = Create(prefab, pos, rot);
        }
        if (bullet != null)
        {
            bullet.transform.position = pos;
            bullet.transform.rotation = rot;
            bullet.gameObject.SetActive(true);
        }
        return bullet;
    }

    // Stops the bullet and parks it for reuse (or destroys it).
    public void ReleaseBullet(UbhBullet bullet, bool destroy = false)
    {
        if (bullet == null)
        {
            return;
        }
        Action released = bullet.onReleased;
        destroy |= bullet.destroyOnRelease;
        bullet.onReleased = null;
        bullet.destroyOnRelease = false;
        bullet.End();
        UbhBulletManager.instance.RemoveBullet(bullet);
        if (destroy)
        {
            foreach (List<UbhBullet> list in m_pools.Values)
            {
                list.Remove(bullet);
            }
            Destroy(bullet.gameObject);
        }
        else
        {
            bullet.gameObject.SetActive(false);
        }
        if (released != null)
        {
            released();
        }
    }

    private List<UbhBullet> Pool(GameObject prefab)
    {
        List<UbhBullet> list;
        if (!m_pools.TryGetValue(prefab, out list))
        {
            list = new List<UbhBullet>();
            m_pools[prefab] = list;
        }
        return list;
    }

    private UbhBullet Create(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        GameObject go = Instantiate(prefab, pos, rot, transform);
        UbhBullet bullet = go.GetComponent<UbhBullet>();
        if (bullet == null)
        {
            Destroy(go);
            return null;
        }
        Pool(prefab).Add(bullet);
        return bullet;
    }
}

public class UbhBulletManager : UbhSingletonMonoBehavior<UbhBulletManager>
{
    private readonly List<UbhBullet> m_bullets = new List<UbhBullet>();

    internal void AddBullet(UbhBullet bullet)
    {
        if (!m_bullets.Contains(bullet))
        {
            m_bullets.Add(bullet);
        }
    }

    internal void RemoveBullet(UbhBullet bullet)
    {
        m_bullets.Remove(bullet);
    }

    // Takes every bullet in flight back to the pool.
    public void RemoveAllBulletAppear()
    {
        foreach (UbhBullet bullet in m_bullets.ToArray())
        {
            UbhObjectPool.instance.ReleaseBullet(bullet);
        }
        m_bullets.Clear();
    }

    private void Update()
    {
        m_bullets.RemoveAll(b => b == null);
        Camera cam = Camera.main;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        if (cam != null)
        {
            min = cam.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
            max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
        }
        foreach (UbhBullet bullet in m_bullets.ToArray())
        {
            if (bullet == null || !bullet.shooting || !bullet.gameObject.activeInHierarchy)
            {
                continue;
            }
            bullet.UpdateMove();
            if (bullet != null && bullet.shooting && bullet.autoRelease && cam != null)
            {
                Vector3 p = bullet.transform.position;
                if (p.x < min.x - 1f || p.x > max.x + 1f || p.y < min.y - 1f || p.y > max.y + 1f)
                {
                    UbhObjectPool.instance.ReleaseBullet(bullet);
                }
            }
        }
    }
}
