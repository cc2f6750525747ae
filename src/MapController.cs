/*
 * Drives the scrolling map during a level. InitData, or SetupDataEndless for the next endless
 * level, pulls wave and island lists from the level controller, builds a spline for each path
 * wave, and sets up clouds, enemy pools and storms. Each UpdateMap call scrolls the island layer
 * and spawns or recycles islands, while UpdateWaves starts each wave once the scrolled distance
 * passes its start. Scrolled distance is the negated y of transListIsland, which BGMove lowers
 * every frame, so every trigger in the level data is measured in that layer's units.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class MapController : MonoBehaviour
{

    public GameObject prefabObjGlowCloud;
    GameObject objGlowCloud;
    /// <summary>
    /// Level numbers that use the zone cloud background; isZoneCloud compares the selected level
    /// against them.
    /// </summary>
    public List<int> listLevelCloud;


    [SerializeField]
    private Transform transListIsland;
    [SerializeField]
    private SpawnStorm spawnStorm;
    /// <summary>
    /// Start position of the island layer, saved in InitData so SetupDataEndless can rewind the
    /// scroll for the next endless level.
    /// </summary>
    private Vector3 posStartListIsland;
    /// <summary>
    /// Islands currently spawned and not yet recycled; isLandCountAppear is kept equal to its
    /// Count.
    /// </summary>
    private List<InfoIsLandAppear> listIslandAppear;
    private List<PathData> listPath;
    private List<IslandData> listIsLand;
    private int isLandCountAppear;
    /// <summary>
    /// Holds one entry per wave in listPath order, and null for waves that are not path based, so
    /// currentWave indexes both lists.
    /// </summary>
    private List<Spline> listPathAppear;
    private List<Spline> listPathMiniboss;
    /// <summary>
    /// True while the next wave's data is cached in infoPath and path and its start distance has
    /// not yet been passed.
    /// </summary>
    private bool isWavePathCreating;
    private int waveCount;
    /// <summary>
    /// Number of waves already started, which is also the index of the next wave.
    /// </summary>
    private int currentWave;
    private bool isIsLandPathCreating;
    private int isLandCount;
    /// <summary>
    /// Set by whichever spawn routine finishes once every wave has been started.
    /// </summary>
    public bool isWaveEnd
    {
        get;
        set;
    }
    private int currenIsland;
    private PathData infoPath;
    private Spline path;
    private IslandData infoIsland;
    /// <summary>
    /// World y below which a spawned island is recycled: 15 units under the bottom side marker.
    /// </summary>
    private float yCheckIsland;

    public MoveBgStartGame moveBgStart;
    public GameObject objCloud;
    private GameObject zoneCloud;
    public bool isStopRunBGByBoss;
    public bool isStopBG;
    private CloundController cloundController;
    public float moveSpeed;

    private float distaneCheck;

    //Endless
    private int zoneCurrent;
    /// <summary>
    /// zoneCurrent and zoneBefore hold the zone index plus one, the keys of the per-zone island
    /// pools; comparing them tells whether an endless level changed zone.
    /// </summary>
    private int zoneBefore;
    /// <summary>
    /// Per-zone caches indexed by zone index, so returning to a zone reuses its cloud objects;
    /// sized for ten zones.
    /// </summary>
    private CloundController[] listCloudController;
    private GameObject[] listObjCloudStart;
    private GameObject objCloudStart;
    private bool isInitCloudInGame;
    private bool isUpdateIsland;

    #region INIT

    /// <summary>
    /// Must run before UpdateMap or UpdateWaves. Endless setup comes first because
    /// InstanceCloundStart uses the zone arrays it allocates. GetInfoPath then fills the freshly
    /// emptied listPathAppear, and PoolEnemy pre-pools the enemies counted over all waves.
    /// </summary>
    public void InitData()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            InitModeEndless();
        }
        posStartListIsland = transListIsland.transform.position;
        currentWave = 0;
        isWavePathCreating = false;
        currenIsland = 0;
        isIsLandPathCreating = false;
        listPathAppear = new List<Spline>();
        listPathMiniboss = new List<Spline>();
        isWaveEnd = false;
        listIsLand = Singleton<GameController>.Instance.levelController.listIsLand;
        listPath = Singleton<GameController>.Instance.levelController.listPath;
        waveCount = listPath.Count;
        isLandCount = listIsLand.Count;
        isLandCountAppear = 0;
        yCheckIsland = Singleton<GameManager>.Instance.tranSideBottom.position.y - 15;
        listIslandAppear = new List<InfoIsLandAppear>();

        InstanceCloundStart();
        GetInfoPath();
        PoolEnemy();
        if (cloundController != null)
        {
            cloundController.Init();
        }
        spawnStorm.Init(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());

    }

    /// <summary>
    /// Allocates the endless cloud caches and records the starting zone; both zone fields start
    /// equal, so the first cloud setup treats the zone as unchanged.
    /// </summary>
    private void InitModeEndless()
    {
        zoneCurrent = Helper.currentZoneIgnoreStar() + 1;
        zoneBefore = zoneCurrent;
        listCloudController = new CloundController[10];
        listObjCloudStart = new GameObject[10];
        isInitCloudInGame = false;
        // Random.Range(0, 2) with integer arguments returns 0 or 1, so this is a coin flip.
        isUpdateIsland = Random.Range(0, 2) > 0 ? true : false;
    }

    /// <summary>
    /// Resets the controller for the next endless level without rebuilding clouds or enemy pools.
    /// It rewinds the island layer, destroys the previous level's splines and recycles the islands
    /// still on screen before it reads the new level's lists.
    /// </summary>
    public void SetupDataEndless()
    {
        isUpdateIsland = Random.Range(0, 2) > 0 ? true : false;
        transListIsland.transform.position = posStartListIsland;
        currentWave = 0;
        isWavePathCreating = false;
        currenIsland = 0;
        isIsLandPathCreating = false;
        DestroyOldPath();
        isWaveEnd = false;
        listIsLand = Singleton<GameController>.Instance.levelController.listIsLand;
        listPath = Singleton<GameController>.Instance.levelController.listPath;
        waveCount = listPath.Count;
        isLandCount = listIsLand.Count;
        // In the same zone the visible islands go back into the shared pools by id; a new zone
        // swaps pool contents instead.
        if (zoneCurrent == zoneBefore)
        {
            for (int i = 0; i < listIslandAppear.Count; i++)
            {
                listIslandAppear[i].isLand.SetActive(false);
                Singleton<GameController>.Instance.poolController.isLand[listIslandAppear[i].id].Store(
                    listIslandAppear[i].isLand);
            }
        }
        else
        {
            InitPoolIslandNewZone();
        }
        // The counter and the list are cleared together, so the loop bound in UpdateIsLand stays
        // in step with the list.
        isLandCountAppear = 0;
        listIslandAppear.Clear();
        GetInfoPath();
        spawnStorm.Init(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());

    }

    /// <summary>
    /// For every shared island pool slot, moves objects from the shared pool into the previous
    /// zone's pool while IsStackPoolNull returns true. It then moves objects from the current
    /// zone's pool into the shared pool in the same way. The visible islands are only deactivated
    /// here.
    /// </summary>
    private void InitPoolIslandNewZone()
    {
        for (int i = 0; i < listIslandAppear.Count; i++)
        {
            listIslandAppear[i].isLand.SetActive(false);
        }
        var islandsBefore = Singleton<GameController>.Instance.poolController.tmpDictIsland[zoneBefore];
        for (int i = 0; i < Singleton<GameController>.Instance.poolController.isLand.Length; i++)
        {
            while (Singleton<GameController>.Instance.poolController.isLand[i].IsStackPoolNull())
            {
                islandsBefore[i].Store(Singleton<GameController>.Instance.poolController.isLand[i].New());
            }
        }
        var islandCurrent = Singleton<GameController>.Instance.poolController.tmpDictIsland[zoneCurrent];
        for (int i = 0; i < Singleton<GameController>.Instance.poolController.isLand.Length; i++)
        {
            while (islandCurrent[i].IsStackPoolNull())
            {
                Singleton<GameController>.Instance.poolController.isLand[i].Store(islandCurrent[i].New());
            }
        }
    }

    /// <summary>
    /// Entries for non-path waves are null, hence the check; miniboss splines registered through
    /// AddPathMiniboss are destroyed as well.
    /// </summary>
    private void DestroyOldPath()
    {
        for (int i = 0; i < listPathAppear.Count; i++)
        {
            if (listPathAppear[i] != null)
            {
                Destroy(listPathAppear[i].gameObject);
            }
        }
        listPathAppear.Clear();
        for (int i = 0; i < listPathMiniboss.Count; i++)
        {
            Destroy(listPathMiniboss[i].gameObject);
        }
        listPathMiniboss.Clear();
    }

    /// <summary>
    /// Rebuilds the background clouds for the selected level. Cloud-zone levels get a zone cloud
    /// background in place of objCloud, and levels 4, 11 and 18 also get the glow cloud and the
    /// start cloud variant requested with true. All other levels show objCloud and get in-game
    /// clouds for the current game mode.
    /// </summary>
    public void InstanceCloundStart()
    {
        if (zoneCloud != null)
        {
            Destroy(zoneCloud);
        }
        int currentZone = Helper.currentZoneIgnoreStar();
        if (isZoneCloud())
        {
            zoneCloud = Instantiate(Singleton<GameController>.Instance.data.GetBGLevelCloud(currentZone), gameObject.transform);
            zoneCloud.SetActive(true);
            objCloud.SetActive(false);
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 11 || Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() ==18|| Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 4)
            {
                objGlowCloud = Instantiate(prefabObjGlowCloud, gameObject.transform);
                Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, true),
                    moveBgStart.gameObject.transform);
            }
            else
            {
                Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, false),
                    moveBgStart.gameObject.transform);
            }
        }
        else
        {
            if (!objCloud.activeSelf)
            {
                objCloud.SetActive(true);
            }
            if (zoneCloud != null)
            {
                zoneCloud.SetActive(false);
            }
            if (objGlowCloud != null)
            {
                Destroy(objGlowCloud);
            }
            InstanceCloudIngame(currentZone);
        }
    }

    /// <summary>
    /// Linear search of listLevelCloud; returns false when the list is empty.
    /// </summary>
    public bool isZoneCloud()
    {
        for (int i = 0; i < listLevelCloud.Count; i++)
        {
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == listLevelCloud[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Endless mode hands off to the zone-cached setup. Halloween event levels get only a start
    /// cloud. Other modes also create the in-game cloud controller once and reuse it on later
    /// calls, except level 14, which gets none.
    /// </summary>
    private void InstanceCloudIngame(int currentZone)
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            int zone = Helper.currentZoneIgnoreStar();
            SetupCloudModeEndless(zone);
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.EventHalloween)
        {
            Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, false), moveBgStart.gameObject.transform);
        }
        else
        {
            Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, false), moveBgStart.gameObject.transform);
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 14)
            {
                return;
            }
            if (cloundController == null)
            {
                cloundController = Instantiate(Singleton<GameController>.Instance.data.GetCloudIngame(currentZone),
                    objCloud.transform);
            }
            cloundController.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Start clouds are cached per zone in listObjCloudStart: the first visit instantiates one, a
    /// revisit reactivates the cached object, and the one shown before is hidden. The in-game cloud
    /// is set up at once on the first call, and one second later on any later call through
    /// waitSetupCloundIngameEndless.
    /// </summary>
    private void SetupCloudModeEndless(int currentZone)
    {
        // Shifts the zone history before SetupCloudInGameEndless compares it; zone 2 after zone 1
        // gives zoneBefore 2 and zoneCurrent 3.
        zoneBefore = zoneCurrent;
        zoneCurrent = Helper.currentZoneIgnoreStar() + 1;
        if (listObjCloudStart[currentZone] == null)//nếu không có
        {
            if (objCloudStart == null)//đã Null
            {
                objCloudStart = Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, false), moveBgStart.gameObject.transform);
            }
            else
            {
                objCloudStart.SetActive(false);
                objCloudStart = Instantiate(Singleton<GameController>.Instance.data.GetCloudStartGame(currentZone, false), moveBgStart.gameObject.transform);
                objCloudStart.SetActive(true);
            }
            listObjCloudStart[currentZone] = objCloudStart;
        }
        else//có đối tượng
        {
            objCloudStart.SetActive(false);
            objCloudStart = listObjCloudStart[currentZone];
            objCloudStart.SetActive(true);
        }
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 14)
        {
            return;
        }
        if (!isInitCloudInGame)
        {
            SetupCloudInGameEndless(currentZone);
            isInitCloudInGame = true;
            if (cloundController != null)
            {
                cloundController.Init();
            }
        }
        else
        {
            StartCoroutine(waitSetupCloundIngameEndless(currentZone));
        }
    }

    IEnumerator waitSetupCloundIngameEndless(int currentZone)
    {
        yield return new WaitForSeconds(1);
        SetupCloudInGameEndless(currentZone);
        if (cloundController != null)
        {
            cloundController.Init();
        }
    }
    /// <summary>
    /// If the zone is unchanged, it keeps or creates the current controller and records it for this
    /// zone. If the zone changed, it hides the current controller and switches to the one cached
    /// for the new zone, creating one when none is cached.
    /// </summary>
    private void SetupCloudInGameEndless(int zone)
    {
        if (zoneCurrent == zoneBefore)
        {
            if (cloundController == null)
            {
                cloundController = Instantiate(Singleton<GameController>.Instance.data.GetCloudIngame(zone), objCloud.transform);
            }
            cloundController.gameObject.SetActive(true);
            listCloudController[zone] = cloundController;
        }
        else
        {
            if (cloundController != null)
            {
                cloundController.gameObject.SetActive(false);
            }
            if (listCloudController[zone] == null)
            {
                cloundController = Instantiate(Singleton<GameController>.Instance.data.GetCloudIngame(zone), objCloud.transform);
            }
            else
            {
                cloundController = listCloudController[zone];
            }
            cloundController.gameObject.SetActive(true);
        }
    }
    #endregion
    #region WAVE

    /// <summary>
    /// Coroutine that releases a path wave's enemies one at a time at the first spline node, spaced
    /// offset seconds apart, and stops early if in-game action ends. timeDelay starts at offset, so
    /// the first enemy appears on the first frame; with offset 0.3 and four enemies, spawns happen
    /// at about 0, 0.3, 0.6 and 0.9 seconds.
    /// </summary>
    private IEnumerator InitWavePath(PathData infoPath, Spline path)
    {
        int numEnemy = 0;
        int i = 0;
        path.gameObject.SetActive(true);
        InfoWave dataPath = infoPath.infoWave;
        numEnemy = dataPath.listEnemy.Count;
        float timeDelay = dataPath.offset;
        while (numEnemy > 0 && Singleton<GameController>.Instance.isActionIngame)
        {
            timeDelay += Time.deltaTime;
            if (timeDelay >= dataPath.offset)
            {
                EnemyMoveFollowPath enemyMove = Singleton<GameController>.Instance.poolController.SpawnEnemy
                    (dataPath.listEnemy[i],path.splineNodes[0].Position).GetComponent<EnemyMoveFollowPath>();
                
                enemyMove.InitInfor(dataPath);
                enemyMove.InitPath(path, WrapMode.Once);

                // Only the enemy at indexEnemyDropItem in spawn order gets the wave's drop list.
                if (dataPath.isDropItem&&i== dataPath.indexEnemyDropItem)
                {
                    enemyMove.isDropItem = true;
                    enemyMove.listItemDrop = dataPath.listItemDrop;
                }
                Singleton<GameController>.Instance.listEnemy.Add(enemyMove);
                timeDelay = 0;
                numEnemy--;
                Singleton<GameController>.Instance.data.numEnemy++;
                i++;
                // Besides numEnemy, H1 counts as a station, and BodyBoss1 and Dust_Storm_Path each
                // count as a body.
                switch (enemyMove.typeEnemy)
                {
                    case TypeEnemy.H1:
                        Singleton<GameController>.Instance.data.numStations++;
                        break;
                    case TypeEnemy.BodyBoss1:
                        Singleton<GameController>.Instance.data.numBody++;
                        break;
                    case TypeEnemy.Dust_Storm_Path:
                        Singleton<GameController>.Instance.data.numBody++;
                        break;
                    default:
                        break;
                }
            }

            yield return null;
        }
        // currentWave was incremented before this coroutine started, so equality here means no
        // wave is left to start; the check runs only after this wave's spawning ends.
        if (waveCount == currentWave)
        {
            this.isWaveEnd = true;
        }
    }

    /// <summary>
    /// Spawns every enemy of a straight wave in the same frame at its listPosEnemy entry, so that
    /// list needs at least as many items as listEnemy; drops and counters follow the same rules as
    /// path waves.
    /// </summary>
    private void InitWaveNormal(PathData waveNormal)
    {
        List<TypeEnemy> listEnemy = waveNormal.infoWave.listEnemy;
        List<Vector3> listPos = waveNormal.infoWave.listPosEnemy;
        int num = listEnemy.Count;
        for (int i = 0; i < num; i++)
        {
            EnemyController enemyController =
                Singleton<GameController>.Instance.poolController.SpawnEnemy(listEnemy[i], listPos[i])
                    .GetComponent<EnemyController>();
            enemyController.InitInfor(waveNormal.infoWave);

            if (waveNormal.infoWave.isDropItem && i == waveNormal.infoWave.indexEnemyDropItem)
            {
                enemyController.isDropItem = true;
                enemyController.listItemDrop = waveNormal.infoWave.listItemDrop;
            }

            Singleton<GameController>.Instance.listEnemy.Add(enemyController);
            Singleton<GameController>.Instance.data.numEnemy++;
            switch (listEnemy[i])
            {
                case TypeEnemy.H1:
                    Singleton<GameController>.Instance.data.numStations++;
                    break;
                case TypeEnemy.BodyBoss1:
                    Singleton<GameController>.Instance.data.numBody += 1;
                    break;
                case TypeEnemy.Dust_Storm_Path:
                    Singleton<GameController>.Instance.data.numBody += 1;
                    break;
                default:
                    break;
            }
        }
        // currentWave was incremented just before this call, so this is true when this wave was
        // the last one.
        if (waveCount == currentWave)
        {
            this.isWaveEnd = true;
        }
    }

    #endregion

    #region ISLAND

    /// <summary>
    /// Takes an island for this id from the pool controller, passing the level position and the
    /// island layer, and tracks it with its id for recycling.
    /// </summary>
    private void InitIsLand(IslandData infoIsland, TypeMap typeMap)
    {
        InfoIsLandAppear island = new InfoIsLandAppear();
        island.id = infoIsland.isLandId;
        island.isLand = Singleton<GameController>.Instance.poolController.SpawnIsland(infoIsland.isLandId, infoIsland.pos, transListIsland, typeMap);
        listIslandAppear.Add(island);
        isLandCountAppear++;
    }

    /// <summary>
    /// Spawns islands in list order, at most one per call, and recycles spawned ones that have
    /// scrolled below yCheckIsland.
    /// </summary>
    private void UpdateIsLand()
    {
        if (isLandCount > currenIsland)
        {
            if (!isIsLandPathCreating)
            {
                isIsLandPathCreating = true;
                infoIsland = listIsLand[currenIsland];
            }
            // An island appears once the scrolled distance comes within 15 of its y; for pos.y 40,
            // that is when the layer's y drops below -25.
            if (transListIsland.position.y * -1 > infoIsland.pos.y - 15)
            {
                currenIsland++;
                InitIsLand(infoIsland, Singleton<GameController>.Instance.levelController.typeMap);
                infoIsland = null;
                isIsLandPathCreating = false;
            }
        }
        // Each recycled island is hidden and returned to the shared pool slot for its id before it
        // leaves the tracked list.
        for (int i = 0; i < isLandCountAppear; i++)
        {
            if (listIslandAppear[i].isLand.transform.position.y < yCheckIsland)
            {

                listIslandAppear[i].isLand.SetActive(false);
                Singleton<GameController>.Instance.poolController.isLand[listIslandAppear[i].id].Store(
                    listIslandAppear[i].isLand);
                listIslandAppear.RemoveAt(i);
                isLandCountAppear--;
                i = 0;
            }
        }

    }

    #endregion

    /// <summary>
    /// Starts at most one wave per call, in list order. The next wave's data stays cached until the
    /// scrolled distance passes its posStart; posStart 20 fires once transListIsland's y is below
    /// -20. Path waves spawn gradually through InitWavePath, and straight waves spawn all at once.
    /// </summary>
    public void UpdateWaves()
    {
        if (waveCount > currentWave)
        {
            if (!isWavePathCreating)
            {
                isWavePathCreating = true;
                infoPath = listPath[currentWave];
                path = listPathAppear[currentWave];
            }

            switch (infoPath.typeMove)
            {
                case TypeMove.Path:
                    if (transListIsland.position.y * -1 > this.infoPath.posStart)
                    {
                        currentWave++;
                        StartCoroutine(InitWavePath(infoPath, path));
                        infoPath = null;
                        isWavePathCreating = false;
                    }
                    break;
                case TypeMove.Straight:
                    if (transListIsland.position.y * -1 > this.infoPath.posStart)
                    {
                        currentWave++;
                        InitWaveNormal(infoPath);
                        infoPath = null;
                        isWavePathCreating = false;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Per-frame map step: islands first, then the scroll, then storms, which receive the layer's y
    /// after this frame's move.
    /// </summary>
    public void UpdateMap()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            if (IsUpdateIsLand())
            {
                UpdateIsLand();
            }
        }
        else
        {
            UpdateIsLand();
        }
        BGMove();
        spawnStorm.UpdateStorm(transListIsland.position.y);
    }

    /// <summary>
    /// Uses deltaTime, so it is frame-rate independent; with moveSpeed 2 the layer drops 2 units
    /// per second against this object's up axis.
    /// </summary>
    public void BGMove()
    {
        transListIsland.position -= transform.up * moveSpeed * Time.deltaTime;
        if (cloundController != null)
        {
            cloundController.UpdateClound();
        }
    }


    /// <summary>
    /// Builds a spline from a wave's listPos points. Each point becomes a child transform at that
    /// local position, in order, under a new object that stays inactive until InitWavePath enables
    /// it.
    /// </summary>
    private Spline CreatePath(PathData pathData)
    {
        GameObject gPath = new GameObject();
        gPath.SetActive(false);
        Spline path = gPath.AddComponent<Spline>();
        path.nodeMode = Spline.ControlNodeMode.UseArray;
        path.tangentMode = pathData.infoWave.tangentMode;
        int numPos = pathData.listPos.Count;
        path.splineNodesTransform = new Transform[numPos];
        for (int i = 0; i < numPos; i++)
        {
            GameObject gPosPath = new GameObject();
            gPosPath.transform.parent = path.transform;
            gPosPath.transform.localPosition = pathData.listPos[i];
            path.splineNodesTransform[i] = gPosPath.transform;
        }
        return path;
    }

    #region GET INFOR

    public int GetWaveCount()
    {
        return this.waveCount;
    }

    public int GetWaveCurrent()
    {
        return currentWave;
    }

    /// <summary>
    /// Appends one entry per wave to listPathAppear and adds each wave's enemies to the level
    /// totals: H1 goes to TotalStation, the listed types to neither, and every other type to
    /// TotalEnemy. The totals are only added to here, never reset.
    /// </summary>
    private void GetInfoPath()
    {
        for (int i = 0; i < waveCount; i++)
        {
            if (listPath[i].typeMove == TypeMove.Path)
            {
                Spline path = CreatePath(listPath[i]);
                listPathAppear.Add(path);
            }
            else
            {
                listPathAppear.Add(null);
            }
            for (int j = 0; j < listPath[i].infoWave.listEnemy.Count; j++)
            {
                switch (listPath[i].infoWave.listEnemy[j])
                {
                    case TypeEnemy.ElectricHorizontal_Left:
                    case TypeEnemy.ElectricHorizontal_Middle:
                    case TypeEnemy.ElectricHorizontal_Right:
                    case TypeEnemy.ElectricHorizontal_Vertical:
                    case TypeEnemy.EnemyY1:
                    case TypeEnemy.Wall_Left:
                    case TypeEnemy.Wall_Middle:
                    case TypeEnemy.Wall_Right:
                    case TypeEnemy.Electric_L1:
                    case TypeEnemy.Electric_M1:
                    case TypeEnemy.Electric_R1:
                    case TypeEnemy.Electric_V1:
                    case TypeEnemy.BodyBoss1:
                    case TypeEnemy.Dust_Storm_Path:
                    case TypeEnemy.EnemyRocketK1:
                        break;
                    case TypeEnemy.H1:
                        Singleton<GameController>.Instance.data.TotalStation++;
                        break;
                    default:
                        Singleton<GameController>.Instance.data.TotalEnemy++;
                        break;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Counts how many of each enemy type appear across all waves, indexed by the enum value cast
    /// to byte, and hands the counts to the pool controller. Every type used needs a value below
    /// the number of enemy data entries to fit the array.
    /// </summary>
    private void PoolEnemy()
    {
        int[] tmp = new int[Singleton<GameManager>.Instance.listDataEnemys.enemyData.Count];
        for (int i = 0; i < waveCount; i++)
        {
            for (int j = 0; j < listPath[i].infoWave.listEnemy.Count; j++)
            {
                tmp[(byte)listPath[i].infoWave.listEnemy[j]]++;
            }
        }
        Singleton<GameController>.Instance.poolController.PoolEnemy(tmp);
    }

    public bool IsUpdateIsLand()
    {
        return true;
    }

    /// <summary>
    /// Registers a miniboss spline so the next DestroyOldPath removes it.
    /// </summary>
    public void AddPathMiniboss(Spline path)
    {
        listPathMiniboss.Add(path);
    }
}

/// <summary>
/// Pairs a spawned island object with the pool id it is returned to.
/// </summary>
class InfoIsLandAppear
{
    public GameObject isLand;
    public int id;
}
