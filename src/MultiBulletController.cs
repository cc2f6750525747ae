/*
 * Fires a list of UbhBaseShot waves together or one at a time. InitBullet must run first, because
 * the loops use the countWave it records.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiBulletController : BaseBulletController {
    public List<UbhBaseShot> listWave;
    protected int countWave;
    [SerializeField]
    int[] bulletNumberWave;

    public override void InitBullet(Object character, bool isLobby = false)
    {
        countWave = listWave.Count;
        for (int i = 0; i < countWave; i++) {
            // Null entries are skipped here but not in Shoot, which calls every counted wave.
            if (listWave[i] != null) {
                listWave[i].Init(character, isLobby);
            }
        }     
    }

    public override void Shoot()
    {
        for (int i = 0; i < countWave; i++) {
            listWave[i].Shot();
        }
    }

    public override void Shoot(int index)
    {
        // index must be a valid position in listWave.
        listWave[index].Shot();
    }

	public void SetNumberBullet (int wave) {
		// Only the first wave's bullet count changes, taken from bulletNumberWave at position
		// wave.
		listWave[0].m_bulletNum = bulletNumberWave[wave];
	}
}
