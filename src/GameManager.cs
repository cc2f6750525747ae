/*
 * Holds the game's shared state in one singleton: config assets, controllers, session flags and
 * object pools. Awake restores saved flags and sets up libraries and payment. Start sets up
 * controllers and converts old mission progress, then one second later logs in to PlayFab and
 * loads remote config, whose callback runs CheckConfigIapNew. The shop offer logic keeps a pool of
 * pack ids 2 to 6 (listIdPackIAP) and a drawn set of doubled offers (listIdX2Pack), saves both as
 * JSON through PlayerDataManager and redraws the set once enough days pass. Update counts online
 * time, which OnApplicationPause saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SkyForce;
using UnityEngine;
using Newtonsoft.Json;
using Facebook.Unity;
using AlroRex.Sdk.Services.Payment;
using DG.Tweening;
using UniRx;

[Singleton("GameManager", true)]
public class GameManager : Singleton<GameManager> {
    public DataPlayerConfig dataPlayer;
    public ListPlayerData dataLevelPlayer;
    public DataSkillPH90Config dataSkillPH90;
    public ListEnemyData listDataEnemys;
    public DataShopPackConfig dataShopPack;
    public ObjectPooler objectPooler;
    public ListAEData listAEData;
    public ListSEData listSEData;
    public ListSatelliteData satelliteData;
    public RewardCompleteLevel rewardCompletelevel;
    public ProgressQuestDataConfig progressQuestDataConfig;
    public DailyQuestDataConfig dailyQuestDataConfig;
    public EnemyConfig enemyConfig;
    public TextCollection txtCollection;

    public RewardBossMode rewardBossMode;

    public DataUIConfig dataUI;

    public Profile profileUser;

    public MissionMode missionMode;

    public IapConfig iapConfig;
    public int isHacker { get; set; }
    /// <summary>
    /// Sets the flag in memory and in PlayerPrefs; Awake reads the saved value back and this class
    /// never clears it, so it lasts across runs.
    /// </summary>
    public void SetHack() {
        isHacker = 1;
        PlayerPrefs.SetInt("Hacker", 1);
    }
    public bool IsShowDialogRestorePurchase { get; set; }
    public TypeModeLobby typeModeLobby = TypeModeLobby.None;
    public IapController iapController;
    public FacebookController facebookController;
    public Stack<Action> m_objectCloseStack;
    public DataPopupInfoConfig dataPopupInfo;
    public bool isNoBack { get; set; }
    public bool isRemveAds{get; set;}
    public bool isSendScore{get; set;}
    public bool isShowRateGame{get; set;}

    public EndlessModeController endlessModeController;
    public ModeBossController modeBossController;

    public float timeOnlineInGame{get; set;}
    public bool isClaimedAllReward{get; set;}

    public string YourGiftQueue { get; set; }
    public string YourGiftMessage { get; set; }
    public string YourGiftUrl { get; set; }

    /// <summary>
    /// Returns true while remote services are not initialized, so permanent packs stay on until the
    /// remote flag can be read.
    /// </summary>
    public bool isActivePackPermanent {
        get {
            if (!Singleton<SpaceXServices>.Instance.firebaseInitialized) return true;
            return RocketRemoteConfig.GetConfig("on_off_permanent").BooleanValue;
        }
    }
    public DataDevice[] dataDevices;
    public DataSetDevice dataSetDevice;
    public DataVip dataVip;

    private int currentScene;

    public TutorialController tutorialController;

    public bool isSyncFirstLogin;
    public bool isTrySkinShip;
    public bool isResetDailyQuest;

    public bool isShowBigSale { get; set; }
    public int versionIOS;
    public bool isShowReviewIOS { get; set; }
    public int diamondBought { get; set; }

    public Action actionEndPop;
    public bool isClickOnlineReward { get; set; }

    //IAP New
    public int[] listIdX2Pack;
    /// <summary>
    /// Candidate pack ids still waiting to be drawn; ids are taken from 2 to 6 and removed as they
    /// are drawn or bought.
    /// </summary>
    public List<int> listIdPackIAP;
    private int idCheckChangeX2Offer;
    /// <summary>
    /// Runs at the end of Start, so listIdX2Pack is null until Start has finished.
    /// </summary>
    private void InitIapNew() {
        listIdX2Pack = new int[5];
    }

    
    /// <summary>
    /// Redraws the doubled offers once the wait since the saved check time has passed, and
    /// otherwise reloads the saved draw. A player who bought diamonds waits num * bonusDay +
    /// yDayRest days, e.g. 2 purchases, bonusDay 3 and yDayRest 7 give 13; other players wait
    /// xDayRest, or redraw at once when isResetChangeX2Offer is set.
    /// </summary>
    public void SetupShopIAPNew() {
        if(!RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue) return;
        
        var isBuyIAPDiamond = Singleton<PlayerDataManager>.Instance.CheckBuyIAPDiamond();
        if (isBuyIAPDiamond) {
            var num = Singleton<PlayerDataManager>.Instance.GetNumberBuyIAPNew();
            
            num = num * ServerConfigManager.Instance.Config.genaralConfig.bonusDay;
            var day = num + ServerConfigManager.Instance.Config.genaralConfig.yDayRest;

            if (Helper.CheckDistanceDay(Singleton<PlayerDataManager>.Instance.GetTimeCheckShopIAPNoBuy(), 
                day)) {
                
                var dataJson = Singleton<PlayerDataManager>.Instance.GetDataListPackIAPNew();
                // SaveDataListIdPackIAP stores an empty pool as an empty string, so this rebuilds
                // the pool rather than deserializing it.
                if (dataJson.Equals(string.Empty)) {
                    ResetIdShopIAP();
                }
                else {
                    listIdPackIAP = JsonConvert.DeserializeObject<List<int>>(dataJson);
                }

                // Each draw removes the chosen id, so one round never picks the same id twice; an
                // emptied pool is refilled with ids not already in listIdX2Pack.
                for (int i = 0; i < ServerConfigManager.Instance.Config.genaralConfig.numberIdX2Offer; i++) {
                    var idRandom = UnityEngine.Random.Range(0, listIdPackIAP.Count);
                    listIdX2Pack[i] = listIdPackIAP[idRandom];
                    listIdPackIAP.Remove(listIdPackIAP[idRandom]);
                    if (listIdPackIAP.Count == 0) {
                        ResetIdShopIAP();
                    }
                }
                SaveDataListIdPackX2();
                SaveDataListIdPackIAP();
                Singleton<PlayerDataManager>.Instance.SetTimeCheckShopIAPNoBuy(DateTime.Now.ToString());
                // Clears the purchase flags and sets the purchase count to -1, so the longer wait
                // applies only to purchases made after this draw.
                ResetDataIAPNew();
            } else {
                var json = Singleton<PlayerDataManager>.Instance.GetIdPackX2();
                listIdX2Pack = JsonConvert.DeserializeObject<int[]>(json);
            }
        }
        else {
            if (Helper.CheckDistanceDay(Singleton<PlayerDataManager>.Instance.GetTimeCheckShopIAPNoBuy(),
                ServerConfigManager.Instance.Config.genaralConfig.xDayRest) || isResetChangeX2Offer) {
                    
                // Cleared here so a config change forces exactly one redraw.
                isResetChangeX2Offer = false;
                var dataJson = Singleton<PlayerDataManager>.Instance.GetDataListPackIAPNew();
                if (dataJson.Equals(string.Empty)) {
                    ResetIdShopIAP();
                }
                else {
                    listIdPackIAP = JsonConvert.DeserializeObject<List<int>>(dataJson);
                }

                for (int i = 0; i < ServerConfigManager.Instance.Config.genaralConfig.numberIdX2Offer; i++) {
                    var idRandom = UnityEngine.Random.Range(0, listIdPackIAP.Count);
                    listIdX2Pack[i] = listIdPackIAP[idRandom];
                    listIdPackIAP.Remove(listIdPackIAP[idRandom]);
                    if (listIdPackIAP.Count == 0) {
                        ResetIdShopIAP();
                    }
                }
                SaveDataListIdPackX2();
                SaveDataListIdPackIAP();
                Singleton<PlayerDataManager>.Instance.SetTimeCheckShopIAPNoBuy(DateTime.Now.ToString());
            } else {
                var json = Singleton<PlayerDataManager>.Instance.GetIdPackX2();
                listIdX2Pack = JsonConvert.DeserializeObject<int[]>(json);
            }

        }
    }
    /// <summary>
    /// Appends ids 2 to 6 that are not currently offered as doubled. While some one-time pack is
    /// unbought, only unbought ids are added (e.g. 3 and 5 bought and doubled [2, 6] adds 4),
    /// falling back to every id that is not doubled if none qualify.
    /// </summary>
    private void ResetIdShopIAP() {
        if (listIdPackIAP == null) listIdPackIAP = new List<int>();
        if (IsCheckIapOneTimeOffer()) {
            for (int i = 2; i < 7; i++) {
                if (!Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime(i) && !IsIdX2(i)) {
                    listIdPackIAP.Add(i);
                }
            }
            if (listIdPackIAP.Count == 0) {
                for (int i = 2; i < 7; i++) {
                    if(!IsIdX2(i))
                    listIdPackIAP.Add(i);
                }
            }
        } else {
            // With every one-time pack bought, an existing pool is kept and only an empty one is
            // refilled.
            if (listIdPackIAP.Count == 0) {
                for (int i = 2; i < 7; i++) {
                    if (!IsIdX2(i)) {
                        listIdPackIAP.Add(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks only the first numberIdX2Offer slots, including ones filled earlier in the current
    /// draw.
    /// </summary>
    private bool IsIdX2(int id) {
        for (int i = 0; i < ServerConfigManager.Instance.Config.genaralConfig.numberIdX2Offer; i++) {
            if (id == listIdX2Pack[i]) {
                return true;
            }
        }
        return false;
    }

    private void ResetDataIAPNew() {
        for (int i = 2; i < 7; i++) {
            Singleton<PlayerDataManager>.Instance.SetBuyPackIAP(i,false);
        }
        
        Singleton<PlayerDataManager>.Instance.SetBuyDiamond(false);
        Singleton<PlayerDataManager>.Instance.SetNumberBuyIAPNew(-1);
    }

    /// <summary>
    /// Keeps a bought pack out of later draws and saves the shrunken pool right away.
    /// </summary>
    public void RemoveIdPackBought(int id) {
        if (listIdPackIAP.Contains(id)) {
            listIdPackIAP.Remove(id);
            SaveDataListIdPackIAP();
        }
    }

    private void SaveDataListIdPackIAP() {
        var json = JsonConvert.SerializeObject(listIdPackIAP);
        if (listIdPackIAP.Count != 0) {
            Singleton<PlayerDataManager>.Instance.SetDataListPackIAPNew(json);
        } else {
            Singleton<PlayerDataManager>.Instance.SetDataListPackIAPNew(string.Empty);
        }
    }
    private void SaveDataListIdPackX2() {
        var json = JsonConvert.SerializeObject(listIdX2Pack);
        Singleton<PlayerDataManager>.Instance.SetIdPackX2(json);
    }

    /// <summary>
    /// True when any of packs 2 to 6 still lacks its one-time purchase flag.
    /// </summary>
    private bool IsCheckIapOneTimeOffer() {
        for (int i = 2; i < 7; i++) {
            if (!Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime(i)) {
                return true;
            }
        }
        return false;
    }
    
    public void ResetIapOneTimeOffer() {
        for (int i = 2; i < 7; i++) {
            Singleton<PlayerDataManager>.Instance.SetBuyPackIAPOneTime(i,false);
        }
    }

    /// <summary>
    /// Both checks run before the OR so each one saves its new marker, even when the other already
    /// returns true.
    /// </summary>
    private bool IsResetIapOneTimeOffer() {
        var resetEveryMonth = IsResetOneTimeOfferEveryMonth();
        var resetByConfig = IsResetOneTimeOfferByConfig();
        if (resetEveryMonth || resetByConfig) return true;
        return false;
    }

    /// <summary>
    /// Saves the config id when it differs, so a given id change resets the one-time offers only
    /// once.
    /// </summary>
    private bool IsResetOneTimeOfferByConfig() {
        var id = Singleton<PlayerDataManager>.Instance.GetIdResetOneTimeOffer();
        if (id != ServerConfigManager.Instance.Config.genaralConfig.idResetOneOffer) {
            Singleton<PlayerDataManager>.Instance.SetIdResetOneTimeOffer(ServerConfigManager.Instance.Config.genaralConfig.idResetOneOffer);
            return true;
        }
        return false;
    }
    private bool IsResetOneTimeOfferEveryMonth() {
        // The Day test always holds, so the result rests on Helper.IsNewMonth; saving the current
        // time makes the next check compare against this login.
        if (DateTime.Now.Day >= 1 && 
            Helper.IsNewMonth(Singleton<PlayerDataManager>.Instance.GetTimeLoginShopIap())) {
            Singleton<PlayerDataManager>.Instance.SetTimeLoginShopIap(DateTime.Now.ToString());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the stored numberIdX2Offer as a marker: a changed count clears the purchase data, saves
    /// the new count and returns true once.
    /// </summary>
    private bool IsChangeIapX2Offer() {
        var id = Singleton<PlayerDataManager>.Instance.GetIdChangeX2Offer();
        if (id != ServerConfigManager.Instance.Config.genaralConfig.numberIdX2Offer) {
            Singleton<PlayerDataManager>.Instance.SetIdChangeX2Offer(ServerConfigManager.Instance.Config.genaralConfig.numberIdX2Offer);
            ResetDataIAPNew();
            return true;
        }
        return false;
    }
    
    private bool isResetChangeX2Offer;
    
    /// <summary>
    /// Called from the remote config callback, after the config values it compares against have
    /// been loaded.
    /// </summary>
    private void CheckConfigIapNew() {
        if (IsResetIapOneTimeOffer()) {
            ResetIapOneTimeOffer();
        }

        // The flag is read and cleared in the branch of SetupShopIAPNew for players who have not
        // bought diamonds.
        if (IsChangeIapX2Offer()) {
            isResetChangeX2Offer = true;
        }
    }
    
    //ENd IAP New
    public Transform tranSideLeft, tranSideRight, tranSideTop, tranSideBottom;
    public override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;
        isTrySkinShip = false;
        isShowReviewIOS = false;
        // Restores the flag saved by SetHack before the installer check below can set it again.
        isHacker = PlayerPrefs.GetInt("Hacker", 0);
        // Init and a fresh Profile run only when isDestroy is false.
        if (!isDestroy)
        {
            Instance.Init();
            profileUser = new Profile();
        }
        
        // Rotates the main menu pack each launch: a saved 2, which is also the default, becomes 0
        // for this run and is saved for the next.
        idShowPackMainMenu = PlayerPrefs.GetInt("idShowPackMainMenu", 2);
        NextIdShowPack();
        PlayerPrefs.SetInt("idShowPackMainMenu", idShowPackMainMenu);
        
        Helper.SetLanguage();
        DOTween.Init();

        m_objectCloseStack = new Stack<Action>();
        typeModeLobby = TypeModeLobby.None;

        IsShowDialogRestorePurchase = false;

        PlayfabHelper.SetServerType(PlayfabHelper.ServerType.SERVER_LIVE);

        paymentManager.Init();

        SetPack();
        isShowBigSale = false;
        if (!Helper.verifyInstaller())
        {
            SetHack();
        }
    }

    public int idShowPackMainMenu{
        get;set;
    }
    
    /// <summary>
    /// Cycles through 0, 1 and 2.
    /// </summary>
    public void NextIdShowPack(){
        idShowPackMainMenu++;
        if(idShowPackMainMenu > 2)
            idShowPackMainMenu = 0;
    }

    [SerializeField]
    private PaymentManager paymentManager;
    
    public Dictionary<IdPackIap, int> listPack;
    /// <summary>
    /// Maps each pack type to its index in listDataShopPack; Dictionary.Add throws if two entries
    /// share a typePack.
    /// </summary>
    public void SetPack()
    {
        listPack = new Dictionary<IdPackIap, int>();
        
        for (int i = 0; i < dataShopPack.listDataShopPack.Count; i++)
        {
            int idpack = i;   
            listPack.Add(dataShopPack.listDataShopPack[i].typePack,idpack);
        }
    }

    void Start()
    {
        iapController.Init();
        Context.Init();
        tutorialController.Init();
        InitItemMove();

        // Pack index 0 holds the remove-ads purchase.
        isRemveAds = Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack(0);

        isShowRateGame = false;
        
        
        ConvertValue();

        // The one-second delay runs login and remote config loading off the startup frame; either
        // path ends in CheckConfigIapNew whatever the success value, and any exception thrown
        // while starting them is discarded.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(i => {
            if (PlayfabHelper.isLoggedIn())
            {
                try
                {
                    Singleton<ServerTime>.Instance.LogginPlayFab();
                    ServerConfigManager.Instance.loadRemoteConfig(success =>
                    {
                        DebugCustom.LogEditor(success);
                        CheckConfigIapNew();

                    });
                }
                catch (Exception)
                {
                }

            }
            else
            {
                PlayfabHelper.LoginPlayfab((result) =>
                {
                    DebugCustom.LogEditor("Login playfab success");
                    try
                    {
                        Singleton<ServerTime>.Instance.LogginPlayFab();
                        ServerConfigManager.Instance.loadRemoteConfig(success =>
                        {
                            DebugCustom.LogEditor(success);
                            CheckConfigIapNew();
  
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
                , (error) =>
                {

                    DebugCustom.LogErrorEditor("Login playfab fail");
                });
            }
        }) ;

        
        

        GetTimeOnlineInGame();
        endlessModeController.Init(this);
        modeBossController.Init();
        // Keeps the screen awake for the whole session.
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

        InitIapNew();
    }

    void Update()
    {
        // Unscaled time keeps counting while Time.timeScale is 0, e.g. when the game is paused.
        MathfTimeOnlineInGame();
    }

    /// <summary>
    /// Converts levels 1 to levelReached-1 in all three modes, and does nothing when levelReached
    /// is 1 or the level 1 Easy mission 0 flag is already set.
    /// </summary>
    public void ConvertValue(){
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        if(Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(1, TypeMode.Easy, 0)){
            return;
        }
        for(int i=1;i < levelReached;i++){
            ConvertValueProgressMission(i,TypeMode.Easy);
            ConvertValueProgressMission(i,TypeMode.Normal);
            ConvertValueProgressMission(i,TypeMode.Heroeic);
        }
    }

    /// <summary>
    /// One star per completed mission. Mission 0 counts as done if any other mission is done,
    /// always in Easy, or otherwise when the old mission 0 flag is set. Example: mission1 true,
    /// mission2 false gives 2 stars.
    /// </summary>
    public void ConvertValueProgressMission(int level, TypeMode typeMode){
        int star = 0;
        bool mission0, mission1, mission2;
        
        mission1 = Singleton<PlayerDataManager>.Instance.GetProgesstMissionModeConvert(level,typeMode,1);
        mission2 = Singleton<PlayerDataManager>.Instance.GetProgesstMissionModeConvert(level,typeMode,2);
        
        if(mission1)star++;
        if(mission2)star++;
        if(star>0){
            mission0 = true;
        }else{
            if(typeMode == TypeMode.Easy){
                mission0 = true;
            }else{
                mission0 = Singleton<PlayerDataManager>.Instance.GetProgesstMissionModeConvert(level,typeMode, 0);
            }
        }
        
        if(mission0)star++;

        // Writes the derived mission 0 flag back in the new format next to the converted flags for
        // missions 1 and 2.
        Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode, 0, mission0);
        Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode, 1, mission1);
        Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode, 2, mission2);
        Singleton<PlayerDataManager>.Instance.SaveStarMode(level, typeMode, star);
    }

    public void SetCurrentScene(int indexScene)
    {
        currentScene = indexScene;
    }

    public int GetCurrentScene()
    {
        return currentScene;
    }
    public GameObject InstanceObj(GameObject obj)
    {
        return Instantiate(obj);
    }
    private DateTime dateTimeLogin;
    public DateTime GetDateTimeLogin()
    {
        return dateTimeLogin;
    }
    public void SetDateTimeLogin(DateTime dateTime)
    {
        // Only the first call of a day saves the given time; later calls parse the saved string
        // back, so the login time stays the first one of that day.
        if(Singleton<PlayerDataManager>.Instance.GetTimeLoginInDay() == String.Empty)
        {
            dateTimeLogin = dateTime;
            Singleton<PlayerDataManager>.Instance.SaveTimeLoginInDay(dateTime.ToString());
        }else{
            String timein = Singleton<PlayerDataManager>.Instance.GetTimeLoginInDay();
            // DateTime.Parse uses the current culture, the same one ToString used when saving.
            dateTimeLogin = DateTime.Parse(timein);
        }
    }

    /// <summary>
    /// Zeroes the online timer and clears the claim flags of the five online rewards, 0 to 4.
    /// </summary>
    public void ResetOnlineReward(DateTime timeLogin)
    {
        timeOnlineInGame = 0;
        dateTimeLogin = timeLogin;
        Singleton<PlayerDataManager>.Instance.SaveTimeLoginInDay(timeLogin.ToString());
        for(int i=0;i<5;i++){
            Singleton<PlayerDataManager>.Instance.SaveClaimedOnlineReward(i,false);
        }
    }

    private void GetTimeOnlineInGame(){
        timeOnlineInGame = Singleton<PlayerDataManager>.Instance.GetTimeOnlineInDay();
    }

    /// <summary>
    /// Stops counting once every reward is claimed, so the saved time stays where it was.
    /// </summary>
    private void MathfTimeOnlineInGame(){
        if(isClaimedAllReward)return;
        timeOnlineInGame += Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Online time is saved only when the app pauses, so time since the last pause is lost if the
    /// app ends without pausing.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if(pause){
            Singleton<PlayerDataManager>.Instance.SaveTimeOnlineInDay(timeOnlineInGame);
        }
    }

    /// <summary>
    /// Picks one color per five levels and caps at the last color; e.g. level 12 gives index 2, and
    /// with 4 colors level 30 gives 6, capped to 3.
    /// </summary>
    public string GetColorUpgrade(int level)
    {
        int max = level / 5;
        if(max >= objectPooler.hexColorUpgrade.Count)
            max = objectPooler.hexColorUpgrade.Count-1;
        return objectPooler.hexColorUpgrade[max];
    }

    public ObjectPooling<GameObject>[] poolItemsMove;
    public void InitItemMove(){
        // One pool per TypeMoveItem value; every value used must be below 22.
        poolItemsMove = new ObjectPooling<GameObject>[22];
        for (int i = 0; i < 22; i++)
        {
            poolItemsMove[i] = new ObjectPooling<GameObject>();
        }
    }
    public GameObject SqawnItemMove(TypeMoveItem type)
    {
        GameObject newItemMove = null;
        // When the pool gives null, a new copy of the matching prefab from objectPooler is
        // created.
        newItemMove = poolItemsMove[(int)type].New();
        if (newItemMove == null)
        {
            newItemMove = Instantiate(objectPooler.listObjMove[(int)type]);
        }
        newItemMove.SetActive(true);
        return newItemMove;
    }
    /// <summary>
    /// type must be the TypeMoveItem value used at spawn, or the object goes back to another type's
    /// pool.
    /// </summary>
    public void RemoveItemMove(GameObject obj, int type)
    {
        obj.SetActive(false);
        poolItemsMove[type].Store(obj);

    }

    /// <summary>
    /// Stack.Pop throws on an empty stack; actionEndPop runs after every pop, and the popped action
    /// is discarded without being called.
    /// </summary>
    public void PopStack(){
        m_objectCloseStack.Pop();
        if(actionEndPop != null){
            actionEndPop.Invoke();
        }
    }
    public bool isSyncData, isInitNewData;
}
