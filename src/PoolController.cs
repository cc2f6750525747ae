/*
 * Keeps reusable instances of enemies, explosion effects, pickups, pickup texts, islands, bullets
 * and damage numbers, so gameplay turns existing objects back on instead of creating new ones each
 * time. There are two kinds of pool. ObjectPooling<T> pools are filled by Store and drawn from
 * with New(); each Spawn method falls back to Instantiate when New() returns null, and each
 * matching Destroy method stores and deactivates the instance. Plain List pools treat any inactive
 * entry as free, so returning an object to them only means deactivating it. Start creates the
 * parentPool container and Init builds and prewarms the arrays; PoolEnemy(int[]) and
 * PoolTextDamage write into what Init creates, so they must run after it.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;


public class PoolController : MonoBehaviour
{
    /// <summary>
    /// One pool per enemy type, indexed by the byte value of TypeEnemy, so every enemy type used
    /// must be below numEnemy (120). Init replaces this public array, so anything assigned before
    /// Init is dropped.
    /// </summary>
    public ObjectPooling<EnemyController>[] enemy;
    /// <summary>
    /// One pool per explosion type, indexed by the byte value of TypeEffectExploision; Init sizes
    /// it to numFX (15).
    /// </summary>
    public ObjectPooling<FX>[] fx;
    /// <summary>
    /// Indexed by the byte value of TypeItem and sized to numItem (8), so every pooled item type,
    /// Coin included, must be below 8.
    /// </summary>
    public ObjectPooling<BaseItem>[] items;
    /// <summary>
    /// Uses the same TypeItem indexing as items, so a pickup and its text share a slot number.
    /// </summary>
    public ObjectPooling<DestroyTextItem>[] textItems;
    /// <summary>
    /// Indexed by island ID, not by map. SpawnIsland reuses whatever is stored in a slot regardless
    /// of the map type it is asked for; the map type only picks the prefab when the slot is empty.
    /// </summary>
    public ObjectPooling<GameObject>[] isLand;
    /// <summary>
    /// Indexed by the int value of TypeBattleBreak, sized to numBattleBreak (5).
    /// </summary>
    public ObjectPooling<BattleBreakeMove>[] poolBattleBreak;
    public ObjectPooling<ElementBomb> poolElementBomb;
    public ObjectPooling<TextEditorSpaceX> poolTextEditorSpaceX;
    /// <summary>
    /// Loaded in Init; ShowTextDamage and PoolTextDamage instantiate it, so both need Init to have
    /// run first.
    /// </summary>
    private TextEditorSpaceX prefabsTextEditorSpaceX;
    public ObjectPooling<BulletGunSmallMiniBossG1> poolBulletHand3Q1;
    /// <summary>
    /// List pools like this one have no Store step. An entry is free when its GameObject is
    /// inactive, and the GetPool method for the list reuses the first free entry it finds.
    /// </summary>
    List<BulletGunSmallMiniBossG1> poolBulletG1 = new List<BulletGunSmallMiniBossG1>();
    List<LaserMiddleGunMiniBossG1> poolLazerG1 = new List<LaserMiddleGunMiniBossG1>();
    /// <summary>
    /// Can hold instances of several prefabs at once; GetPoolBulletRocketFolow tells them apart by
    /// GameObject name.
    /// </summary>
    List<BulletBigBoss4> poolRocketFolow = new List<BulletBigBoss4>();
    List<BulletVibrate> poolBulletVibrate = new List<BulletVibrate>();
    List<BulletMoveSin> poolBulletMoveSin = new List<BulletMoveSin>();
    List<BulletCBigBoss5> poolBulletCBigBoss5 = new List<BulletCBigBoss5>();
    List<BulletRainBoom> poolBulletRainBoom = new List<BulletRainBoom>();
    /// <summary>
    /// Filled only through DestroyRocketBigBoss8. The prefab comes from the caller of
    /// SpawnRocketBigboss8 instead of from game data.
    /// </summary>
    ObjectPooling<RocketBigboss8> poolRocketBigBoss8 = new ObjectPooling<RocketBigboss8>();
    List<RocketStraightPlayer> poolRocketStraightPlayer = new List<RocketStraightPlayer>();
    List<BulletSpreadBall> poolBulletSpreadBall = new List<BulletSpreadBall>();
    List<BulletTorpedo> poolBulletTorpedo = new List<BulletTorpedo>();
    List<RocketChangeDirection> poolRocketChangeDirection = new List<RocketChangeDirection>();
    List<FrenceE4> poolFrenceE4 = new List<FrenceE4>();
    List<BulletShazamD2> poolBulletShazamD2 = new List<BulletShazamD2>();
    List<BulletMoveCircleBigBoss7> poolBulletMoveCircleBigBoss7 = new List<BulletMoveCircleBigBoss7>();
    /// <summary>
    /// Container created in Start. Bullets made by the list-based getters are parented under it,
    /// and so are damage texts created on demand; RemoveBulletNotUbhEnemy walks its children.
    /// </summary>
    GameObject parentPool;
    /// <summary>
    /// Gate for ShowTextDamage: while false, that method does nothing.
    /// </summary>
    bool isShowTextDmg;

    /// <summary>
    /// Lengths of the per-type pool arrays. Each one bounds the enum value or ID that can index its
    /// array.
    /// </summary>
    private int numEnemy = 120,
        numFX = 15,
        numItem = 8,
        numTextItem = 8,
        numIsland = 30,
        numBattleBreak = 5;

    /// <summary>
    /// The pools in this group all follow the same Spawn/Destroy pattern. Their Destroy methods
    /// deactivate the object before storing it.
    /// </summary>
    public ObjectPooling<GirdElectricBullet> poolGirdElectricBullet = new ObjectPooling<GirdElectricBullet>();

    public ObjectPooling<BulletRocketSpider> poolRocketSpider = new ObjectPooling<BulletRocketSpider>();

    public ObjectPooling<GameObject> poolWebSpider = new ObjectPooling<GameObject>();
    public ObjectPooling<BulletSawMiniboss1Z8> poolSawMiniboss1z8 = new ObjectPooling<BulletSawMiniboss1Z8>();

    // Start is called before the first frame update
    void Start()
    {
        // Created in Start, not in Init, so every method that parents objects to parentPool relies
        // on Start having run before its first call.
        parentPool = new GameObject();
        parentPool.name = "NotUbhPool";
    }

    public void Init()
    {
        // Resources.Load looks the name up relative to a Resources folder and returns null when no
        // asset of that type matches.
        prefabsTextEditorSpaceX = Resources.Load<TextEditorSpaceX>("TextEditorSpaceX");
        // Starts a new BulletG1 list on every Init call.
        poolBulletG1 = new List<BulletGunSmallMiniBossG1>();
        // Every slot gets its own empty pool up front, so indexing by enum value later never
        // reaches a null slot.
        enemy = new ObjectPooling<EnemyController>[numEnemy];
        for (int i = 0; i < numEnemy; i++)
        {
            enemy[i] = new ObjectPooling<EnemyController>();
        }

        fx = new ObjectPooling<FX>[numFX];
        for (int i = 0; i < numFX; i++)
        {
            fx[i] = new ObjectPooling<FX>();
        }

        items = new ObjectPooling<BaseItem>[numItem];
        for (int i = 0; i < numItem; i++)
        {
            items[i] = new ObjectPooling<BaseItem>();
        }

        textItems = new ObjectPooling<DestroyTextItem>[numTextItem];
        for (int i = 0; i < numTextItem; i++)
        {
            textItems[i] = new ObjectPooling<DestroyTextItem>();
        }

        isLand = new ObjectPooling<GameObject>[numIsland];
        for (int i = 0; i < numIsland; i++)
        {
            isLand[i] = new ObjectPooling<GameObject>();
        }

        poolBattleBreak = new ObjectPooling<BattleBreakeMove>[numBattleBreak];
        for (int i = 0; i < numBattleBreak; i++)
        {
            poolBattleBreak[i] = new ObjectPooling<BattleBreakeMove>();
        }

        poolElementBomb = new ObjectPooling<ElementBomb>();
        poolBulletHand3Q1 = new ObjectPooling<BulletGunSmallMiniBossG1>();
        poolTextEditorSpaceX = new ObjectPooling<TextEditorSpaceX>();
        // Pool() stores into the item, text and FX arrays, so it must run after they are created
        // above.
        Pool();
        // Per-map island pools are built only in Endless mode; in other modes tmpDictIsland keeps
        // its previous value, which is null if Init has never taken this branch.
        if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            InitPoolEndless();
        }
    }

    void InitPoolEndless()
    {
        // Integer division truncates. For example, MaxLevelMap 45 and MaxLevelZone 10 give 4 maps,
        // keyed 1 to 4.
        int numMap = GameManager.Instance.dataPlayer.MaxLevelMap / GameManager.Instance.dataPlayer.MaxLevelZone;
        // A new dictionary on each call, so calling Init again does not hit duplicate keys in Add.
        tmpDictIsland = new Dictionary<int, ObjectPooling<GameObject>[]>();
        // Keys run from 1 to numMap inclusive, not from 0.
        for (int i = 1; i <= numMap; i++)
        {
            // Each map gets its own full set of numIsland (30) empty island pools, matching the
            // layout of isLand.
            ObjectPooling<GameObject>[] tmp = new ObjectPooling<GameObject>[numIsland];
            for (int k = 0; k < numIsland; k++)
            {
                tmp[k] = new ObjectPooling<GameObject>();
            }

            tmpDictIsland.Add(i, tmp);
        }
    }

    void Pool()
    {
        // Prewarms 4 pickups and 4 pickup texts for each of the five power-up types, 20 of each in
        // total.
        for (int i = 0; i < 4; i++)
        {
            PoolItem(TypeItem.Health);
            PoolTextItem(TypeItem.Health);
            PoolItem(TypeItem.LevelPlus);
            PoolTextItem(TypeItem.LevelPlus);
            PoolItem(TypeItem.Magnet);
            PoolTextItem(TypeItem.Magnet);
            PoolItem(TypeItem.Pow);
            PoolTextItem(TypeItem.Pow);
            PoolItem(TypeItem.Shield);
            PoolTextItem(TypeItem.Shield);
        }

        // Bullet-hit explosions and coins get the largest prewarm, 50 each.
        for (int i = 0; i < 50; i++)
        {
            PoolFXEploisi(TypeEffectExploision.Effect_Exploision_Bullet);
            PoolItem(TypeItem.Coin);
        }

        for (int i = 0; i < 10; i++)
        {
            // The level-2 enemy explosions get 10 each, the level-3 ones below get 2 each.
            PoolFXEploisi(TypeEffectExploision.EffectE_xploision_Enemy_Water2);
            PoolFXEploisi(TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        }

        for (int i = 0; i < 2; i++)
        {
            PoolFXEploisi(TypeEffectExploision.EffectE_xploision_Enemy_Water3);
            PoolFXEploisi(TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        }
    }


    void PoolEnemy(TypeEnemy typeEnemy, int num)
    {
        // A count of zero or less creates nothing, including the child enemies from the switch
        // below.
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                // Each instance is created under this controller's transform and deactivated
                // before it is stored. PoolBullet prepares its bullets while it is still inactive.
                EnemyController enemyController =
                    GameObject.Instantiate<EnemyController>(
                        GameController.Instance.data.GetMonster(typeEnemy), transform);
                enemyController.gameObject.SetActive(false);
                enemyController.PoolBullet();
                enemy[(byte) typeEnemy].Store(enemyController);
            }

            // The switch runs once per call, not once per instance. PoolEnemy(EnemySnow_Big_Left,
            // 5) makes 5 big enemies but only 3 extra Normal_Left enemies.
            switch (typeEnemy)
            {
                //add con đẻ ở tank 
                case TypeEnemy.EnemySnow_Big_Left:
                    for (int i = 0; i < 3; i++)
                    {
                        // These extra enemies get no PoolBullet call, and they do not trigger
                        // their own child pooling. Small enemies appear only when a Normal type is
                        // itself passed in.
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Normal_Left), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Normal_Left].Store(enemyController);
                    }

                    break;
                case TypeEnemy.EnemySnow_Big_Right:
                    for (int i = 0; i < 3; i++)
                    {
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Normal_Right), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Normal_Right].Store(enemyController);
                    }

                    break;
                case TypeEnemy.EnemySnow_Big_Straight:
                    for (int i = 0; i < 3; i++)
                    {
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Normal_Straight), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Normal_Straight].Store(enemyController);
                    }

                    break;
                // The Normal snow types also pool 3 Small enemies each, but only when they are
                // requested directly, not when they are added as children of a Big type.
                case TypeEnemy.EnemySnow_Normal_Left:
                    for (int i = 0; i < 3; i++)
                    {
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Small_Left), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Small_Left].Store(enemyController);
                    }

                    break;
                case TypeEnemy.EnemySnow_Normal_Right:
                    for (int i = 0; i < 3; i++)
                    {
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Small_Right), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Small_Right].Store(enemyController);
                    }

                    break;
                case TypeEnemy.EnemySnow_Normal_Straight:
                    for (int i = 0; i < 3; i++)
                    {
                        EnemyController enemyController =
                            GameObject.Instantiate<EnemyController>(
                                GameController.Instance.data.GetMonster(TypeEnemy.EnemySnow_Small_Straight), transform);
                        enemyController.gameObject.SetActive(false);
                        enemy[(byte) TypeEnemy.EnemySnow_Small_Straight].Store(enemyController);
                    }

                    break;
            }
        }
    }

    void PoolFXEploisi(TypeEffectExploision typeEffectExploision)
    {
        // The effect prefab is chosen by the same byte index that selects the pool, so
        // fxExploision and fx must use the same ordering.
        FX fxItem =
            GameObject.Instantiate<FX>(GameController.Instance.data.fxExploision[(byte) typeEffectExploision],
                transform);
        fxItem.gameObject.SetActive(false);

        fx[(byte) typeEffectExploision].Store(fxItem);
    }

    void PoolItem(TypeItem type)
    {
        // listItems in game data must use the TypeItem ordering, since the same index picks both
        // the prefab and the pool.
        BaseItem item = GameObject.Instantiate(GameController.Instance.data.listItems[(byte) type], transform);
        item.gameObject.SetActive(false);
        items[(byte) type].Store(item);
    }

    void PoolTextItem(TypeItem type)
    {
        DestroyTextItem item =
            GameObject.Instantiate(GameController.Instance.data.listTextItems[(byte) type], transform);
        item.gameObject.SetActive(false);
        textItems[(byte) type].Store(item);
    }

    public EnemyController SpawnEnemy(TypeEnemy enemyType, Vector3 pos)
    {
        EnemyController item = null;
        // An empty pool is signalled by New() returning null, and the null check below handles it.
        item = enemy[(byte) enemyType].New();

        if (item == null)
        {
            // Fallback instances are parented to this transform like the prewarmed ones. They are
            // not stored, so they only join the pool if other code stores them.
            item = GameObject.Instantiate(
                GameController.Instance.data.GetMonster(enemyType), transform);
        }
        else if (item.gameObject.activeInHierarchy)
        {
            // A pooled enemy that is still active is not handed out. The method calls itself to
            // draw again, and once New() returns null it instantiates a new enemy instead.
            return SpawnEnemy(enemyType, pos);
        }

        // Position is set before activation, so code running on enable sees the spawn point rather
        // than the old location.
        item.transform.position = pos;
        item.gameObject.SetActive(true);
        return item;
    }

    public BattleBreakeMove SpawnBattleBreak(TypeBattleBreak type, Vector3 pos, Vector3 rotation)
    {
        BattleBreakeMove item = null;
        // Cast to int here but to byte in the other spawners; both give the same index while the
        // enum value is below 256.
        item = poolBattleBreak[(int) type].New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                GameController.Instance.data.listBattleBreak[(int) type], transform);
        }

        item.transform.position = pos;
        item.gameObject.SetActive(true);
        return item;
    }

    public void DestroyBattleBreak(TypeBattleBreak type, BattleBreakeMove battle)
    {
        // Stores first and deactivates second; the instance stays attached to this controller's
        // transform.
        poolBattleBreak[(int) type].Store(battle);
        battle.gameObject.SetActive(false);
    }

    public FX SpawnFXExloision(Vector3 pos, TypeEffectExploision effectType)
    {
        FX item = null;
        item = fx[(byte) effectType].New();
        // The created instance is returned without being stored; it joins the pool only if code
        // outside this file stores it.
        if (item == null)
        {
            item = GameObject.Instantiate(GameController.Instance.data.fxExploision[(byte) effectType], transform);
        }

        // Turning the effect off before turning it on again makes Unity call OnEnable again even
        // when the pooled instance was still active. Calling SetActive(true) on an already active
        // object does not call it.
        item.gameObject.SetActive(false);
        item.transform.position = pos;
        item.gameObject.SetActive(true);
        return item;
    }

    public GameObject SpawnIsland(int isLandID, Vector3 pos, Transform parent, TypeMap typeMap)
    {
        // A null result from New() means the slot for this island ID is empty, and only then is a
        // prefab chosen by map type.
        var item = isLand[isLandID].New();
        if (item == null)
        {
            switch (typeMap)
            {
                case TypeMap.Dragon_Bay:
                    item = GameObject.Instantiate(
                        GameController.Instance.data.GetIslandMapDragon_Bay(isLandID), parent);
                    break;
                case TypeMap.Dark_Desert:
                    item = GameObject.Instantiate(
                        GameController.Instance.data.GetIslandMapDark_Desert(isLandID), parent);
                    break;
                case TypeMap.Ruined_City:
                    item = GameObject.Instantiate(
                        GameController.Instance.data.GetIslandMapRuined_City(isLandID), parent);
                    break;
                case TypeMap.Winter:
                    // Instantiate without the GameObject prefix calls the same inherited static
                    // method as GameObject.Instantiate.
                    item = Instantiate(
                        GameController.Instance.data.GetIslandMapWinter(isLandID), parent);
                    break;
                case TypeMap.Volcanic_Eruptions:
                    item = GameObject.Instantiate(
                        GameController.Instance.data.GetIslandMapVolcanic(isLandID), parent);
                    break;
                case TypeMap.Strom_Zone:
                    item = Instantiate(
                        GameController.Instance.data.GetIslandMapStrom(isLandID), parent);
                    break;
                case TypeMap.Halloween:
                    item = Instantiate(
                        GameController.Instance.data.GetIslandMapHalloween(isLandID), parent);
                    break;
                case TypeMap.WildWest:
                    item = Instantiate(
                        GameController.Instance.data.GetIslandWildWest(isLandID), parent);
                    break;
            }
        }

        // localPosition is relative to the object's current parent. A new island uses the parent
        // argument, while a reused one keeps whatever parent it already has.
        item.transform.localPosition = pos;
        item.SetActive(true);

        return item;
    }


    public BaseItem SpawnItemInGame(Vector3 pos, TypeItem type)
    {
        BaseItem item = null;
        // Same draw-or-create pattern as the other spawners. Pickups are placed in world space
        // under this controller.
        item = items[(byte) type].New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                GameController.Instance.data.listItems[(byte) type], transform);
        }

        item.transform.position = pos;
        item.gameObject.SetActive(true);

        return item;
    }

    public DestroyTextItem SpawnTextItemInGame(TypeItem type)
    {
        DestroyTextItem item = null;
        item = textItems[(byte) type].New();

        if (item == null)
        {
            // Created with no parent, because the next step attaches it to the ship anyway.
            item = GameObject.Instantiate(
                GameController.Instance.data.listTextItems[(byte) type]);
        }

        // Both pooled and new texts are attached to the player ship at its origin, so they follow
        // the ship while shown.
        item.transform.parent = GameController.Instance.shipController.shipData.transformShip;
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);

        return item;
    }

    //ELEMENT BOMB
    public ElementBomb SpawnElementBomb(Vector3 pos)
    {
        ElementBomb item = null;
        // Filled back up only by DestroyElementBomb, which stores and deactivates in that order.
        item = poolElementBomb.New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                GameController.Instance.data.elementBomb, transform);
        }

        item.transform.position = pos;
        item.gameObject.SetActive(true);

        return item;
    }

    public void DestroyElementBomb(ElementBomb bomb)
    {
        poolElementBomb.Store(bomb);
        bomb.gameObject.SetActive(false);
    }


    public BulletGunSmallMiniBossG1 SpawnBulletHand3Q1(Vector3 posSpawn)
    {
        BulletGunSmallMiniBossG1 item = null;
        item = poolBulletHand3Q1.New();

        if (item == null)
        {
            // When the pool is empty the prefab is loaded from Resources on each call, and the new
            // bullet has no parent.
            item = GameObject.Instantiate(
                Resources.Load<BulletGunSmallMiniBossG1>("Bullet/BulletHand3Q1"), posSpawn,
                Quaternion.identity);
        }

        item.transform.position = posSpawn;
        item.gameObject.SetActive(true);
        return item;
    }

    public void DestroyBulletHand3Q1(BulletGunSmallMiniBossG1 bullet)
    {
        poolBulletHand3Q1.Store(bullet);
        bullet.gameObject.SetActive(false);
    }

    public RocketBigboss8 SpawnRocketBigboss8(Vector3 posSpawn, RocketBigboss8 rocket)
    {
        RocketBigboss8 item = null;
        item = poolRocketBigBoss8.New();

        if (item == null)
        {
            // The instance is made from the caller's prefab. Every rocket in this pool is reused
            // no matter which prefab created it, so callers should pass one prefab consistently.
            item = GameObject.Instantiate(rocket, posSpawn, Quaternion.identity);
        }

        item.transform.position = posSpawn;
        item.gameObject.SetActive(true);
        return item;
    }

    public void DestroyRocketBigBoss8(RocketBigboss8 bullet)
    {
        poolRocketBigBoss8.Store(bullet);
        bullet.gameObject.SetActive(false);
    }

    public BulletGunSmallMiniBossG1 GetPoolBulletG1(Vector3 posSpawn)
    {
        // Linear scan, so the cost grows with the number of bullets ever created for this list.
        // activeSelf checks the object's own flag, not whether its parents are active.
        for (int i = 0; i < poolBulletG1.Count; i++)
        {
            if (!poolBulletG1[i].gameObject.activeSelf)
            {
                // A reused bullet is activated before it is moved, so code running on enable still
                // sees its previous position.
                poolBulletG1[i].gameObject.SetActive(true);
                poolBulletG1[i].gameObject.transform.position = posSpawn;
                return poolBulletG1[i];
            }
        }

        // Runs only when every entry is active. The new object is added to the list, so the list
        // only ever grows.
        var objBulletG1 = GameObject.Instantiate(
            Resources.Load<GameObject>("Bullet/BulletG1"), posSpawn,
            Quaternion.identity);
        poolBulletG1.Add(objBulletG1.GetComponent<BulletGunSmallMiniBossG1>());
        // Parenting under parentPool lets RemoveBulletNotUbhEnemy find this bullet later.
        objBulletG1.transform.parent = parentPool.transform;
        return objBulletG1.GetComponent<BulletGunSmallMiniBossG1>();
    }

    public LaserMiddleGunMiniBossG1 GetPoolLaserG1(Vector3 posSpawn)
    {
        for (int i = 0; i < poolLazerG1.Count; i++)
        {
            if (!poolLazerG1[i].gameObject.activeSelf)
            {
                poolLazerG1[i].gameObject.SetActive(true);
                poolLazerG1[i].gameObject.transform.position = posSpawn;
                return poolLazerG1[i];
            }
        }

        var objLazerG1 = GameObject.Instantiate(
            Resources.Load<GameObject>("Bullet/LaserG1"), posSpawn,
            Quaternion.identity);
        // The component is looked up with GetComponent, which returns null if the prefab lacks it;
        // in that case a null entry is added to the list.
        poolLazerG1.Add(objLazerG1.GetComponent<LaserMiddleGunMiniBossG1>());
        objLazerG1.transform.parent = parentPool.transform;
        return objLazerG1.GetComponent<LaserMiddleGunMiniBossG1>();
    }

    public BulletVibrate GetPoolBulletVibrate(Vector3 posSpawn)
    {
        for (int i = 0; i < poolBulletVibrate.Count; i++)
        {
            if (!poolBulletVibrate[i].gameObject.activeSelf)
            {
                poolBulletVibrate[i].gameObject.SetActive(true);
                poolBulletVibrate[i].gameObject.transform.position = posSpawn;
                return poolBulletVibrate[i];
            }
        }

        var objBulletVibrate = GameObject.Instantiate(
            Resources.Load<GameObject>("Bullet/BulletVibrate"), posSpawn,
            Quaternion.identity);
        poolBulletVibrate.Add(objBulletVibrate.GetComponent<BulletVibrate>());
        objBulletVibrate.transform.parent = parentPool.transform;
        return objBulletVibrate.GetComponent<BulletVibrate>();
    }

    public BulletBigBoss4 GetPoolBulletRocketFolow(Vector3 posSpawn, string nameBullet)
    {
        for (int i = 0; i < poolRocketFolow.Count; i++)
        {
            if (!poolRocketFolow[i].gameObject.activeSelf)
            {
                // Unity names an instantiated object after its prefab plus "(Clone)". For
                // nameBullet "Rocket1" only an object named "Rocket1(Clone)" matches. An object
                // renamed after creation is never reused.
                if (poolRocketFolow[i].gameObject.name != $"{nameBullet}(Clone)")
                {
                    continue;
                }
                // Rotation is reset to identity and position set before activation, so on-enable
                // logic starts from a clean transform.
                poolRocketFolow[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolRocketFolow[i].gameObject.transform.position = posSpawn;
                poolRocketFolow[i].gameObject.SetActive(true);
                return poolRocketFolow[i];
            }
        }

        // nameBullet is both the path under Resources/Bullet and the name that the loop above
        // matches, so each prefab's file name must equal its asset name.
        var objRocketFolow = GameObject.Instantiate(
            Resources.Load<GameObject>($"Bullet/{nameBullet}"), posSpawn,
            Quaternion.identity);
        poolRocketFolow.Add(objRocketFolow.GetComponent<BulletBigBoss4>());
        // Instantiate already placed the object at posSpawn; this sets the same value again.
        objRocketFolow.transform.position = posSpawn;
        objRocketFolow.transform.parent = parentPool.transform;
        return objRocketFolow.GetComponent<BulletBigBoss4>();
    }

    public BulletTorpedo GetPoolBulletTorpedo(Vector3 posSpawn, string nameBullet)
    {
        for (int i = 0; i < poolBulletTorpedo.Count; i++)
        {
            if (!poolBulletTorpedo[i].gameObject.activeSelf)
            {
                if (poolBulletTorpedo[i].gameObject.name != $"{nameBullet}(Clone)")
                {
                    continue;
                }
                poolBulletTorpedo[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletTorpedo[i].gameObject.transform.position = posSpawn;
                poolBulletTorpedo[i].gameObject.SetActive(true);
                return poolBulletTorpedo[i];
            }
        }

        var objBulletTorpedo = GameObject.Instantiate(
            Resources.Load<GameObject>($"Bullet/{nameBullet}"), posSpawn,
            Quaternion.identity);
        poolBulletTorpedo.Add(objBulletTorpedo.GetComponent<BulletTorpedo>());
        objBulletTorpedo.transform.position = posSpawn;
        objBulletTorpedo.transform.parent = parentPool.transform;
        return objBulletTorpedo.GetComponent<BulletTorpedo>();
    }

    public BulletMoveSin GetPoolBulletMoveSin(Vector3 posSpawn, GameObject objPrefab)
    {
        for (int i = 0; i < poolBulletMoveSin.Count; i++)
        {
            if (!poolBulletMoveSin[i].gameObject.activeSelf)
            {
                // Matching uses the prefab's own name, so two different prefabs with the same name
                // would share instances.
                if (poolBulletMoveSin[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolBulletMoveSin[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletMoveSin[i].gameObject.transform.position = posSpawn;
                poolBulletMoveSin[i].gameObject.SetActive(true);
                return poolBulletMoveSin[i];
            }
        }

        // The prefab comes from the caller here, not from Resources, but free entries are still
        // matched by name as above.
        var obj = GameObject.Instantiate(objPrefab, posSpawn,
            Quaternion.identity);
        poolBulletMoveSin.Add(obj.GetComponent<BulletMoveSin>());
        obj.transform.position = posSpawn;
        obj.transform.parent = parentPool.transform;
        return obj.GetComponent<BulletMoveSin>();
    }

    public BulletCBigBoss5 GetPoolBulletCBigBoss5(Vector3 posSpawn, GameObject objPrefab)
    {
        for (int i = 0; i < poolBulletCBigBoss5.Count; i++)
        {
            if (!poolBulletCBigBoss5[i].gameObject.activeSelf)
            {
                if (poolBulletCBigBoss5[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolBulletCBigBoss5[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletCBigBoss5[i].gameObject.transform.position = posSpawn;
                poolBulletCBigBoss5[i].gameObject.SetActive(true);
                return poolBulletCBigBoss5[i];
            }
        }

        // New bullets are created from the caller's prefab and appended, so this list can hold
        // several bullet variants side by side.
        var obj = GameObject.Instantiate(objPrefab, posSpawn,
            Quaternion.identity);
        poolBulletCBigBoss5.Add(obj.GetComponent<BulletCBigBoss5>());
        obj.transform.position = posSpawn;
        obj.transform.parent = parentPool.transform;
        return obj.GetComponent<BulletCBigBoss5>();
    }

    public BulletRainBoom GetPoolBulletRainBoom(Vector3 posSpawn, GameObject objPrefab)
    {
        for (int i = 0; i < poolBulletRainBoom.Count; i++)
        {
            if (!poolBulletRainBoom[i].gameObject.activeSelf)
            {
                if (poolBulletRainBoom[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolBulletRainBoom[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletRainBoom[i].gameObject.transform.position = posSpawn;
                poolBulletRainBoom[i].gameObject.SetActive(true);
                return poolBulletRainBoom[i];
            }
        }

        var obj = GameObject.Instantiate(objPrefab, posSpawn,
            Quaternion.identity);
        poolBulletRainBoom.Add(obj.GetComponent<BulletRainBoom>());
        obj.transform.position = posSpawn;
        obj.transform.parent = parentPool.transform;
        return obj.GetComponent<BulletRainBoom>();
    }

    /// <summary>
    /// Same name-matched reuse as GetPoolBulletRocketFolow, loading from Resources/Bullet when no
    /// free instance of that name exists.
    /// </summary>
    public RocketStraightPlayer GetPoolRocketStraightPlayer(Vector3 posSpawn, string nameBullet)
    {
        for (int i = 0; i < poolRocketStraightPlayer.Count; i++)
        {
            if (!poolRocketStraightPlayer[i].gameObject.activeSelf)
            {
                if (poolRocketStraightPlayer[i].gameObject.name != $"{nameBullet}(Clone)")
                {
                    continue;
                }
                poolRocketStraightPlayer[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolRocketStraightPlayer[i].gameObject.transform.position = posSpawn;
                poolRocketStraightPlayer[i].gameObject.SetActive(true);
                return poolRocketStraightPlayer[i];
            }
        }

        var objRocket = GameObject.Instantiate(
            Resources.Load<GameObject>($"Bullet/{nameBullet}"), posSpawn,
            Quaternion.identity);
        poolRocketStraightPlayer.Add(objRocket.GetComponent<RocketStraightPlayer>());
        objRocket.transform.position = posSpawn;
        objRocket.transform.parent = parentPool.transform;
        return objRocket.GetComponent<RocketStraightPlayer>();
    }

    public BulletSpreadBall GetPoolBulletSpreadBall(Vector3 posSpawn, GameObject objPrefab)
    {
        // Free entries are matched to objPrefab by name, and only inactive ones are considered.
        for (int i = 0; i < poolBulletSpreadBall.Count; i++)
        {
            if (!poolBulletSpreadBall[i].gameObject.activeSelf)
            {
                if (poolBulletSpreadBall[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolBulletSpreadBall[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletSpreadBall[i].gameObject.transform.position = posSpawn;
                poolBulletSpreadBall[i].gameObject.SetActive(true);
                return poolBulletSpreadBall[i];
            }
        }

        var objRocket = GameObject.Instantiate(
            objPrefab, posSpawn,
            Quaternion.identity);
        poolBulletSpreadBall.Add(objRocket.GetComponent<BulletSpreadBall>());
        objRocket.transform.position = posSpawn;
        objRocket.transform.parent = parentPool.transform;
        return objRocket.GetComponent<BulletSpreadBall>();
    }

    public RocketChangeDirection GetPoolRocketChangeDirection(Vector3 posSpawn, GameObject objPrefab)
    {
        // A rocket is reused only if it is inactive and carries the name of the prefab passed in.
        for (int i = 0; i < poolRocketChangeDirection.Count; i++)
        {
            if (!poolRocketChangeDirection[i].gameObject.activeSelf)
            {
                if (poolRocketChangeDirection[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolRocketChangeDirection[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolRocketChangeDirection[i].gameObject.transform.position = posSpawn;
                poolRocketChangeDirection[i].gameObject.SetActive(true);
                return poolRocketChangeDirection[i];
            }
        }

        var objRocket = GameObject.Instantiate(
            objPrefab, posSpawn,
            Quaternion.identity);
        poolRocketChangeDirection.Add(objRocket.GetComponent<RocketChangeDirection>());
        objRocket.transform.position = posSpawn;
        objRocket.transform.parent = parentPool.transform;
        return objRocket.GetComponent<RocketChangeDirection>();
    }

    public FrenceE4 GetPoolFrenceE4(Vector3 posSpawn, string nameBullet)
    {
        // Loads Resources/Bullet/nameBullet only after no free instance with the matching clone
        // name is found.
        for (int i = 0; i < poolFrenceE4.Count; i++)
        {
            if (!poolFrenceE4[i].gameObject.activeSelf)
            {
                if (poolFrenceE4[i].gameObject.name != $"{nameBullet}(Clone)")
                {
                    continue;
                }
                poolFrenceE4[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolFrenceE4[i].gameObject.transform.position = posSpawn;
                poolFrenceE4[i].gameObject.SetActive(true);
                return poolFrenceE4[i];
            }
        }

        var objFrenceE4 = GameObject.Instantiate(
            Resources.Load<GameObject>($"Bullet/{nameBullet}"), posSpawn,
            Quaternion.identity);
        poolFrenceE4.Add(objFrenceE4.GetComponent<FrenceE4>());
        objFrenceE4.transform.position = posSpawn;
        objFrenceE4.transform.parent = parentPool.transform;
        return objFrenceE4.GetComponent<FrenceE4>();
    }

    public BulletShazamD2 GetPoolBulletShazamD2(Vector3 posSpawn, string nameBullet)
    {
        // The list grows by one whenever every stored instance of this name is active.
        for (int i = 0; i < poolBulletShazamD2.Count; i++)
        {
            if (!poolBulletShazamD2[i].gameObject.activeSelf)
            {
                if (poolBulletShazamD2[i].gameObject.name != $"{nameBullet}(Clone)")
                {
                    continue;
                }
                poolBulletShazamD2[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletShazamD2[i].gameObject.transform.position = posSpawn;
                poolBulletShazamD2[i].gameObject.SetActive(true);
                return poolBulletShazamD2[i];
            }
        }

        var objBulletShazamD2 = GameObject.Instantiate(
            Resources.Load<GameObject>($"Bullet/{nameBullet}"), posSpawn,
            Quaternion.identity);
        poolBulletShazamD2.Add(objBulletShazamD2.GetComponent<BulletShazamD2>());
        objBulletShazamD2.transform.position = posSpawn;
        objBulletShazamD2.transform.parent = parentPool.transform;
        return objBulletShazamD2.GetComponent<BulletShazamD2>();
    }

    public BulletMoveCircleBigBoss7 GetPoolBulletMoveCircleBigBoss7(Vector3 posSpawn,
        GameObject objPrefab)
    {
        // Same name-matched scan; a free entry created from another prefab is skipped, not reused.
        for (int i = 0; i < poolBulletMoveCircleBigBoss7.Count; i++)
        {
            if (!poolBulletMoveCircleBigBoss7[i].gameObject.activeSelf)
            {
                if (poolBulletMoveCircleBigBoss7[i].gameObject.name != $"{objPrefab.name}(Clone)")
                {
                    continue;
                }
                poolBulletMoveCircleBigBoss7[i].gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                poolBulletMoveCircleBigBoss7[i].gameObject.transform.position = posSpawn;
                poolBulletMoveCircleBigBoss7[i].gameObject.SetActive(true);
                return poolBulletMoveCircleBigBoss7[i];
            }
        }

        var obj = GameObject.Instantiate(objPrefab, posSpawn, Quaternion.identity);
        poolBulletMoveCircleBigBoss7.Add(obj.GetComponent<BulletMoveCircleBigBoss7>());
        obj.transform.position = posSpawn;
        obj.transform.parent = parentPool.transform;
        return obj.GetComponent<BulletMoveCircleBigBoss7>();
    }

    public void RemoveBulletNotUbhEnemy()
    {
        // Only direct children of parentPool are checked. Objects stored in ObjectPooling pools,
        // or created without a parent, are not reached.
        for (int i = 0; i < parentPool.transform.childCount; i++)
        {
            // Already inactive children are skipped, since they are already free for reuse.
            if (!parentPool.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                continue;
            }

            // Children without a BulletNotUbh component, or with isBulletEnemy false, such as
            // player rockets, are left running.
            var obj = parentPool.transform.GetChild(i).gameObject.GetComponent<BulletNotUbh>();
            if (obj != null && obj.isBulletEnemy)
            {
                // Deactivating is what returns a list-pooled bullet, so these become available to
                // the GetPool methods again. The position is also reset to the origin.
                obj.gameObject.SetActive(false);
                obj.transform.position = Vector3.zero;
            }
        }
    }

    public void PoolEnemy(int[] listQuantityEnemy)
    {
        // Entry i is the count for the enemy type whose value is i. For {0, 3, 2} nothing is made
        // for type 0, 3 of type 1 and 2 of type 2. The array must not be longer than numEnemy.
        for (int i = 0; i < listQuantityEnemy.Length; i++)
        {
            PoolEnemy((TypeEnemy) i, listQuantityEnemy[i]);
        }
    }

    public void ShowTextDamage(float hp1, float hp2, Vector3 pos)
    {
        if (isShowTextDmg)
        {
            TextEditorSpaceX item = null;
            // Reuses a stored damage text when there is one; otherwise the prefab loaded in Init
            // is instantiated at pos.
            item = poolTextEditorSpaceX.New();

            if (item == null)
            {
                item = GameObject.Instantiate(
                    prefabsTextEditorSpaceX, pos, Quaternion.identity);
                // Only texts created here go under parentPool; texts prewarmed by PoolTextDamage
                // keep no parent.
                item.transform.parent = parentPool.transform;
            }
            else
            {
                item.transform.position = pos;
            }

            // Shows the difference of the two values. For example, hp1 100 and hp2 72.5 display
            // "27.5".
            item.SetText((hp1 - hp2).ToString());
            item.gameObject.SetActive(true);
        }
    }

    public void PoolTextDamage(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Created with no parent and stored inactive; Init must have loaded
            // prefabsTextEditorSpaceX first.
            var item = GameObject.Instantiate(
                prefabsTextEditorSpaceX);
            item.gameObject.SetActive(false);
            poolTextEditorSpaceX.Store(item);
        }
    }

    /// <summary>
    /// Per-map island pools built by InitPoolEndless, keyed 1 to numMap, each array sized
    /// numIsland. SpawnIsland does not read it.
    /// </summary>
    public Dictionary<int, ObjectPooling<GameObject>[]> tmpDictIsland;

    public void DestroyOldEnemy()
    {
        // Only the pools are emptied. Enemies that are out of their pool, such as those active in
        // the scene, are not reached.
        for (int i = 0; i < numEnemy; i++)
        {
            // Count is read once before the inner loop, then that many instances are drawn with
            // New() and destroyed.
            var numTmp = enemy[i].Count;
            for (var j = 0; j < numTmp; j++)
            {
                var destroyObj = enemy[i].New().transform.gameObject;
                Destroy(destroyObj);
            }
        }

        // Battle-break pools are emptied the same way.
        for (int i = 0; i < numBattleBreak; i++)
        {
            var numTmp = poolBattleBreak[i].Count;
            for (var j = 0; j < numTmp; j++)
            {
                var destroyObj = poolBattleBreak[i].New().transform.transform.gameObject;
                Destroy(destroyObj);
            }
        }

        // Runs after both pools have been emptied.
        GameController.Instance.DestroyPath();
    }


    public GirdElectricBullet GetPoolGirdElectricBullet(Vector3 posSpawn, GirdElectricBullet objPrefab)
    {
        GirdElectricBullet item = null;
        // Instances are created without a parent when the pool is empty.
        item = poolGirdElectricBullet.New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                objPrefab);
        }

        item.transform.position = posSpawn;
        item.gameObject.SetActive(true);

        return item;
    }

    public void DestroyGirdElectricBullet(GirdElectricBullet objPrefab)
    {
        // Deactivates before storing, the reverse of DestroyBattleBreak; the instance ends up
        // inactive in the pool either way.
        objPrefab.gameObject.SetActive(false);
        poolGirdElectricBullet.Store(objPrefab);
    }

    public BulletRocketSpider GetPoolBulletRocketSpider(Vector3 posSpawn, BulletRocketSpider objPrefab)
    {
        BulletRocketSpider item = null;
        item = poolRocketSpider.New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                objPrefab);
        }

        item.transform.position = posSpawn;
        // Activation comes after positioning, so on-enable logic sees the spawn point.
        item.gameObject.SetActive(true);

        return item;
    }

    public void DestroyBulletRocketSpider(BulletRocketSpider objPrefab)
    {
        objPrefab.gameObject.SetActive(false);
        poolRocketSpider.Store(objPrefab);
    }

    //webSpider
    public GameObject SpawnWebSpider()
    {
        // The web prefab comes from game data, and the instance is attached to the player ship
        // like the pickup texts.
        GameObject item = null;
        item = poolWebSpider.New();

        if (item == null)
        {
            item = GameObject.Instantiate(
                GameController.Instance.data.objWebSpider);
        }

        // Parenting to the ship with a zero local position keeps the web on the ship while it is
        // active.
        item.transform.parent = GameController.Instance.shipController.shipData.transformShip;
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);

        return item;
    }

    public void DestroyWebSpider(GameObject obj)
    {
        obj.gameObject.SetActive(false);
        poolWebSpider.Store(obj);
    }

    //bulletSaw
    public BulletSawMiniboss1Z8 SpawnSawMiniboss1Z8(Vector3 pos)
    {
        BulletSawMiniboss1Z8 item = null;
        // An empty pool falls back to the prefab from game data, and the new saw gets no parent.
        item = poolSawMiniboss1z8.New();
        if (item == null)
        {
            item = GameObject.Instantiate(
                GameController.Instance.data.objSawMiniboss1Z8);
        }

        item.transform.position = pos;
        item.gameObject.SetActive(true);

        return item;
    }

    public void DestroyBulletSaw(BulletSawMiniboss1Z8 obj)
    {
        // Deactivates and stores, so the next SpawnSawMiniboss1Z8 call can draw this saw again.
        obj.gameObject.SetActive(false);
        poolSawMiniboss1z8.Store(obj);
    }
}
