using System.Collections.Generic;
using SkyForce;
using UniRx;
using UnityEngine;

/// <summary>
/// One game's data: the running counters, reset by Init at the start of each game, and the
/// prefabs the game spawns. Prefab lists are indexed by the enum value (ships, AE, SE, satellites,
/// enemies, effects, items, battle breaks) or by zone (clouds) and island id (per map).
/// </summary>
[CreateAssetMenu(fileName = "Ingame Data", menuName = "SkyForce/Ingame Data")]
public class IngameData : ScriptableObject
{
    [Header("Counters of the running game")]
    public IntReactiveProperty score = new IntReactiveProperty(0);
    public int coin;
    public int numEnemyDie;
    public int numEnemy;
    public int TotalEnemy;
    public int numStations;
    public int TotalStation;
    public int numStationsRepared;
    public int numBody;
    public int numBomb;
    public int numShield;
    public int numPow;
    public int numBoosterHP;
    public float startTime;
    public float timePlay;
    public float pvpTimePlay;
    public bool isActiveTimePlay;
    public float distanceMax;
    public float timeCountDownSkillSatellite;
    public bool isPrepareActiveSkillSatellite;

    [Header("Player")]
    [SerializeField] private List<ShipController> listAircraft;
    [SerializeField] private List<AEController> listAE;
    [SerializeField] private List<SEController> listSE;
    [SerializeField] private List<SatelliteController> listSatellite;
    public Sprite[] listIconSkillSatelliteActive;
    public Sprite[] listIconSkillSatelliteDeactive;

    [Header("Enemies and effects")]
    [SerializeField] private List<EnemyController> listMonster;
    public FX[] fxExploision;
    public BattleBreakeMove[] listBattleBreak;
    public ElementBomb elementBomb;
    public GameObject objWebSpider;
    public BulletSawMiniboss1Z8 objSawMiniboss1Z8;

    [Header("Items")]
    public BaseItem[] listItems;
    public DestroyTextItem[] listTextItems;

    [Header("Clouds, by zone")]
    [SerializeField] private List<CloundController> listCloudIngame;
    [SerializeField] private List<GameObject> listBGLevelCloud;
    [SerializeField] private List<GameObject> listCloudStartGame;
    [SerializeField] private List<GameObject> listCloudStartGameGlow;

    [Header("Islands, by island id")]
    [SerializeField] private List<GameObject> listIslandDragon_Bay;
    [SerializeField] private List<GameObject> listIslandDark_Desert;
    [SerializeField] private List<GameObject> listIslandRuined_City;
    [SerializeField] private List<GameObject> listIslandWinter;
    [SerializeField] private List<GameObject> listIslandVolcanic;
    [SerializeField] private List<GameObject> listIslandStrom;
    [SerializeField] private List<GameObject> listIslandHalloween;
    [SerializeField] private List<GameObject> listIslandWildWest;

    /// <summary>
    /// Resets the counters and starts the play clock. An endless run resumed from its save point
    /// takes back the score and coins stored when it was paused.
    /// </summary>
    public void Init()
    {
        if (score == null)
        {
            score = new IntReactiveProperty(0);
        }
        score.Value = 0;
        coin = 0;
        numEnemyDie = 0;
        numEnemy = 0;
        TotalEnemy = 0;
        numStations = 0;
        TotalStation = 0;
        numStationsRepared = 0;
        numBody = 0;
        numBomb = 0;
        numShield = 0;
        numPow = 0;
        numBoosterHP = 0;
        startTime = Time.time;
        timePlay = 0f;
        pvpTimePlay = 0f;
        isActiveTimePlay = false;
        distanceMax = 0f;
        timeCountDownSkillSatellite = 0f;
        isPrepareActiveSkillSatellite = false;

        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless
            && Singleton<GameManager>.Instance.endlessModeController.isContinusSavePointEndless)
        {
            score.Value = Singleton<PlayerDataManager>.Instance.GetScoreEndless();
            coin = Singleton<PlayerDataManager>.Instance.GetCoinEndless();
        }
    }

    /// <summary>
    /// Enemies to kill for the kill-all mission: every enemy the level map holds, stations and
    /// scenery not counted.
    /// </summary>
    public int GetTotalEnemyMission()
    {
        return TotalEnemy;
    }

    public ShipController GetAircraft(TypeAircraft type)
    {
        return listAircraft[(int)type];
    }

    public AEController GetAE(TypeAE type)
    {
        return listAE[(int)type];
    }

    public SEController GetSE(TypeSE type)
    {
        return listSE[(int)type];
    }

    public SatelliteController GetSatellite(TypeSatellite type)
    {
        return listSatellite[(int)type];
    }

    public EnemyController GetMonster(TypeEnemy type)
    {
        return listMonster[(byte)type];
    }

    public CloundController GetCloudIngame(int zone)
    {
        return listCloudIngame[zone];
    }

    public GameObject GetBGLevelCloud(int zone)
    {
        return listBGLevelCloud[zone];
    }

    /// <summary>
    /// isGlow picks the start cloud made for the glow-cloud levels.
    /// </summary>
    public GameObject GetCloudStartGame(int zone, bool isGlow)
    {
        return isGlow ? listCloudStartGameGlow[zone] : listCloudStartGame[zone];
    }

    public GameObject GetIslandMapDragon_Bay(int id) { return listIslandDragon_Bay[id]; }

    public GameObject GetIslandMapDark_Desert(int id) { return listIslandDark_Desert[id]; }

    public GameObject GetIslandMapRuined_City(int id) { return listIslandRuined_City[id]; }

    public GameObject GetIslandMapWinter(int id) { return listIslandWinter[id]; }

    public GameObject GetIslandMapVolcanic(int id) { return listIslandVolcanic[id]; }

    public GameObject GetIslandMapStrom(int id) { return listIslandStrom[id]; }

    public GameObject GetIslandMapHalloween(int id) { return listIslandHalloween[id]; }

    public GameObject GetIslandWildWest(int id) { return listIslandWildWest[id]; }
}
