using UbhUtilSpace;
using UnityEngine;

public class WaveBulletEnemyInvisiblePath : UbhSinWaveBulletNwayShot
{
    /// <summary>
    /// Initialize with the owning character and take its bullet speed.
    /// </summary>
    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);

        // The character must be an EnemyController, and its bulletSpeed replaces the serialized
        // speed.
        EnemyController enemyparents = (EnemyController)character;
        m_bulletSpeed = enemyparents.bulletSpeed;
    }

    public override void Shot()
    {
        if (m_shooting)
            return;

        base.Shot();
    }
}
