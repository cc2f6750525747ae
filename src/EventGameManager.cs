/*
 * Tracks timed in-game events from the server config. It sorts each event by the local clock into
 * incoming, active or ended, and drives the main-menu banners and event panel to match. On
 * entering MainMenu, the first Load ensures a PlayFab login and remote config, then builds
 * eventsActive from the server list. Later loads re-evaluate the stored entries and reopen the
 * panel of an event just played. Each state handler keeps countdowns on the shared EventActiving
 * objects and starts coroutines that tick them down and move the event to its next state. Daily
 * purchase and play quotas live in ObscuredPrefs under keys that begin with the event type name.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;
using PlayFab.ClientModels;
using PlayFab;
using SkyForce;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

[Singleton("EventGameManager", true)]
public class EventGameManager : MonoBehaviour
{
    private static EventGameManager s_instance;

    public SpritesItemEvent lstSpriteIcon;

    /// <summary>
    /// Lazily creates a GameObject carrying this component when none exists yet. The setter stores
    /// nothing, so Awake assigns s_instance directly.
    /// </summary>
    public static EventGameManager Instance
    {
        get {
            if (s_instance == null)
            {
                var go = new GameObject();
                s_instance = go.AddComponent<EventGameManager>();
                go.name = "Singleton - EventDispatcher";
            }

            return s_instance;
        }
        private set {
        }
    }

    /// <summary>
    /// lstEventInGame is indexed by (int)typeEvent throughout, so its order must follow the
    /// TypeEventGame values.
    /// </summary>
    public EventGameConfig eventGameConfig;
    /// <summary>
    /// Keyed by event type and null until LoadFirst creates it. The countdown coroutines capture
    /// these entry objects, so replacing an entry would leave its timers running on the old object.
    /// </summary>
    public Dictionary<TypeEventGame, EventActiving> eventsActive;
    /// <summary>
    /// Set once the first load has built eventsActive. After that, Load skips login and config
    /// fetching and only re-evaluates.
    /// </summary>
    public bool isLoadFirst;
    [HideInInspector]
    public int remeberNumItem = 0;
    /// <summary>
    /// Event launched by the last PlayEvent call. ReLoadEvent reopens its panel and then resets
    /// this to None.
    /// </summary>
    public TypeEventGame eventPlayed;
    /// <summary>
    /// Cleared by LoadEvent when events exist and by ReCheckTurns.
    /// </summary>
    public bool isSyncing;

    private void Awake()
    {
        Instance = this;
        // Keeps the first registered instance; a later copy with a different instance id leaves
        // s_instance pointing at the original.
        if (s_instance == null || s_instance.GetInstanceID() == GetInstanceID())
        {
            s_instance = this;
        }

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Unity scene-load message. Only the MainMenu scene triggers a reload of event state.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (SceneManagerHelper.ActiveSceneName == "MainMenu")
        {
            Load();
        }
    }

    /// <summary>
    /// Every path builds a fresh eventsActive before LoadEvent(true), which reads the server event
    /// list from ServerConfigManager.Config.
    /// </summary>
    void LoadFirst()
    {
        if (ServerConfigManager.Instance.RemoteConfig == null)
        {
            // Both callback branches do the same work, so a failed remote fetch still proceeds
            // with whatever Config already holds.
            ServerConfigManager.Instance.loadRemoteConfig(delegate (bool isSuccess) {
                if (isSuccess)
                {
                    eventsActive = new Dictionary<TypeEventGame, EventActiving>();
                    LoadEvent(true);
                    isLoadFirst = true;
                }
                else
                {
                    eventsActive = new Dictionary<TypeEventGame, EventActiving>();
                    LoadEvent(true);
                    isLoadFirst = true;
                }
            });
        }
        else
        {
            eventsActive = new Dictionary<TypeEventGame, EventActiving>();
            LoadEvent(true);
            isLoadFirst = true;
        }
    }

    /// <summary>
    /// Runs on each MainMenu load. The first path initialises, and every later path re-evaluates
    /// the stored events.
    /// </summary>
    void Load()
    {
        if (!isLoadFirst)
        {
            if (PlayfabHelper.isLoggedIn())
            {
                LoadFirst();
            }
            else
            {
                // The error callback is empty, so isLoadFirst stays false and the next MainMenu
                // load tries the login again.
                PlayfabHelper.LoginPlayfab(
                delegate (LoginResult result)
                {
                    LoadFirst();
                },
                delegate (PlayFabError error)
                {
                });
            }
        }
        else
        {
            // Re-evaluates the stored entries. Unchanged states give isFirstState false there, so
            // no duplicate timers start.
            LoadEvent(false);
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            // After a 0.05 second delay, ReLoadEvent reopens the panel of the event just played,
            // and then the waiting overlay is hidden.
            Helper.StartActionNotUseCorutines(delegate () {
                ReLoadEvent();
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, 0.05f);
        }
    }

    /// <summary>
    /// Writes the Halloween keys back to their starting values. A PlayPass of -1 makes
    /// EventActiving grant the full numMaxPlay, and empty time strings make the reset checks treat
    /// nothing as bought yet.
    /// </summary>
    public void ResetLocalData()
    {
        ObscuredPrefs.SetInt("Punkin", 0);
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtItem", 0);
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtTurnPlay", 0);
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_PlayPass", -1);
        ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeReset", string.Empty);
        ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_Timebought", string.Empty);
        ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeResetTurnPlay", string.Empty);
        ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeboughtTurnPlay", string.Empty);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_DarkBatAircraft, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_TR15, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_EagleAircraft, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_HawkT2, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_SwallowAircraft, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LarkAircraft, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LinnetAircraft, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.coin, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Gear, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Nut, 0);
        ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.GasTank, 0);
    }

    /// <summary>
    /// Classifies each event by comparing DateTime.Now with its parsed timeStart and timeEnd, then
    /// hands it to the matching state handler and banner. isLoaded true takes the server list;
    /// false re-reads the entries already in eventsActive.
    /// </summary>
    public void LoadEvent(bool isLoaded)
    {
        List<EventActiving> lstEventAct = new List<EventActiving>();
        // The early return happens in both modes, so reload also stops when the server list is
        // empty.
        if (ServerConfigManager.Instance.Config.eventConfigServer.eventsActive == null ||
            ServerConfigManager.Instance.Config.eventConfigServer.eventsActive.Count <= 0)
        {
            return;
        }
        if (isLoaded)
        {
            lstEventAct = ServerConfigManager.Instance.Config.eventConfigServer.eventsActive;
        }
        else
        {
            foreach (KeyValuePair<TypeEventGame, EventActiving> ev in eventsActive)
            {
                lstEventAct.Add(ev.Value);
            }
        }
        if (lstEventAct.Count > 0) {
            isSyncing = false;
            // When uiEventGame is still null, the big event panel is shown and closed once before
            // any event UI is initialised.
            if (Singleton<UIMainMenuController>.Instance.uiEventGame == null)
            {
                Singleton<UIMainMenuController>.Instance.ShowPanelBigEvent();
                Singleton<UIMainMenuController>.Instance.ClosePanelBigEvent();
            }
            for (int i = 0; i < lstEventAct.Count; i++)
            {
                if(lstEventAct[i].typeEvent == TypeEventGame.None) continue;
                EventActiving eventAct = new EventActiving();
                // eventAct ends up as the list element itself, since EventActiving is a class.
                // Writes below therefore go to the server list object on first load, or to the
                // dictionary entry on reload.
                eventAct = lstEventAct[i];
                DateTime timeNow = DateTime.Now;
                // DateTime.Parse uses the current culture, so the config's date strings must parse
                // in the player's locale or this throws.
                DateTime timeStart = DateTime.Parse(eventAct.timeStart);
                DateTime timeEnd = DateTime.Parse(eventAct.timeEnd);
                // The active window includes timeStart and excludes timeEnd; the ended branch
                // takes timeEnd itself.
                if (timeNow >= timeStart && timeNow < timeEnd)
                {
                    // Set to 1 the first time any event is found active, and never reset to 0
                    // here.
                    if (PlayerPrefs.GetInt("EventBottom", 0) == 0)
                    {
                        PlayerPrefs.SetInt("EventBottom", 1);
                    } 
                    eventAct.timeLeftEndEvent = TimeManager.CaculateTime(timeNow, timeEnd);
                    eventAct.state = StateEvenGame.Activing;
                    bool isFirstState = true;
                    // isFirstState is true for a type not yet stored or whose stored state
                    // differs, so timers start only on a state change. On reload, eventAct is the
                    // stored entry whose state was just set, so this comes out false.
                    if (!eventsActive.ContainsKey(eventAct.typeEvent))
                    {
                        eventsActive.Add(eventAct.typeEvent, eventAct);
                    }
                    else
                    {
                        if (eventsActive[eventAct.typeEvent].state == StateEvenGame.Activing)
                        {
                            isFirstState = false;
                        }
                    }

                    // Calls the state handler method of the same name as the type, not a
                    // constructor.
                    EventActiving(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent], isFirstState);
                    Singleton<CanvasEventGameMainMenu>.Instance.Inits(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent],
                        delegate () {
                            OpenEventUI(eventAct.typeEvent);
                        }, true
                    );
                    // ActiveEvent receives true only from the active branch, and only when the
                    // active scene has build index 1.
                    if (SceneManager.GetActiveScene().buildIndex == 1)
                    {
                        Singleton<UIMainMenuController>.Instance.tabViewController.ActiveEvent(true);
                    }
                }
                else if (timeNow < timeStart)
                {
                    // Here timeLeftEndEvent holds the countdown to the event's start;
                    // EventInComming ticks it down to trigger activation.
                    eventAct.timeLeftEndEvent = TimeManager.CaculateTime(timeStart, timeNow);
                    eventAct.state = StateEvenGame.InComming;
                    bool isFirstState = true;
                    if (!eventsActive.ContainsKey(eventAct.typeEvent))
                    {
                        eventsActive.Add(eventAct.typeEvent, eventAct);
                    }
                    else
                    {
                        if (eventsActive[eventAct.typeEvent].state == StateEvenGame.InComming)
                        {
                            isFirstState = false;
                        }
                    }

                    EventInComming(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent], isFirstState);
                    Singleton<CanvasEventGameMainMenu>.Instance.Inits(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent],
                        delegate () {
                            OpenEventUI(eventAct.typeEvent);
                        }, true
                    );
                    if (SceneManager.GetActiveScene().buildIndex == 1)
                    {
                        Singleton<UIMainMenuController>.Instance.tabViewController.ActiveEvent(false);
                    }
                }
                else if (timeNow >= timeEnd)
                {
                    eventAct.state = StateEvenGame.End;
                    // Time elapsed since the end, compared below with timeLifeExchange hours
                    // converted to seconds. For example, with timeLifeExchange 48 the limit is
                    // 172800.
                    float timeLeftReceiveReward = TimeManager.CaculateTime(timeNow, timeEnd);
                    bool isFirstState = true;
                    if (!eventsActive.ContainsKey(eventAct.typeEvent))
                    {
                        eventsActive.Add(eventAct.typeEvent, eventAct);
                    }
                    else
                    {
                        if (eventsActive[eventAct.typeEvent].state == StateEvenGame.End)
                        {
                            isFirstState = false;
                        }
                    }
                    // Inits runs before EventEnded here because EventEnded may call DeleteEvent at
                    // once, which deactivates this event's banner.
                    Singleton<CanvasEventGameMainMenu>.Instance.Inits(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent],
                        delegate () {
                            OpenEventUI(eventAct.typeEvent);
                        }, timeLeftReceiveReward <= eventAct.timeLifeExchange * 3600f);
                    EventEnded(eventAct, eventGameConfig.lstEventInGame[(int)eventAct.typeEvent], isFirstState);
                    if (SceneManager.GetActiveScene().buildIndex == 1)
                    {
                        Singleton<UIMainMenuController>.Instance.tabViewController.ActiveEvent(false);
                    }
                }
            }
        } 
    }

    /// <summary>
    /// Does nothing while a lobby mode is set. It only reopens a panel when the current mode is
    /// EventHalloween.
    /// </summary>
    public void ReLoadEvent()
    {
        if (Singleton<GameManager>.Instance.typeModeLobby != TypeModeLobby.None)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.EventHalloween)
        {
            if (eventPlayed != TypeEventGame.None)
            {
                OpenEventUI(eventPlayed);
            }
            eventPlayed = TypeEventGame.None;
        }
    }

    private void CheckConditionToPlayEvent()
    {

    }
    /// <summary>
    /// Both coroutines share thisEvent. The first is given the condition that timeLeftEndEvent
    /// reaches zero and then calls EventActiving with true. The second decreases timeLeftEndEvent
    /// by Time.deltaTime under the same stop condition.
    /// </summary>
    void EventInComming(EventActiving eventAc, EventGameData dataConfig, bool isFirstState)
    {
        eventsActive[eventAc.typeEvent].state = StateEvenGame.InComming;
        var thisEvent = eventsActive[eventAc.typeEvent];
        if (isFirstState)
        {
            StartCoroutine(Helper.StartAction(delegate () {
                EventActiving(eventAc, dataConfig, true);
            }, () => thisEvent.timeLeftEndEvent <= 0));
            StartCoroutine(Helper.StartThread(delegate () {
                thisEvent.timeLeftEndEvent -= Time.deltaTime;
            }, () => thisEvent.timeLeftEndEvent <= 0, null, 0.01f));
        }
    }

    /// <summary>
    /// Moves an entry to the active state. It restores the play passes, sets up the end-of-event
    /// and purchase-unlock timers on a state change, and refreshes the open panel.
    /// </summary>
    void EventActiving(EventActiving eventAc, EventGameData dataConfig, bool isFirstState)
    {
        eventsActive[eventAc.typeEvent].state = StateEvenGame.Activing;
        // GetInt without a default gives 0 for a missing key. So both a missing key and -1 end
        // with numPlayPass equal to numMaxPlay, the first through the else branch's default.
        if(ObscuredPrefs.GetInt(eventAc.typeEvent.ToString() + "_PlayPass") == -1)
        {
            eventsActive[eventAc.typeEvent].numPlayPass = eventsActive[eventAc.typeEvent].numMaxPlay;
        }
        else
        {
            eventsActive[eventAc.typeEvent].numPlayPass = ObscuredPrefs.GetInt(eventAc.typeEvent.ToString() + "_PlayPass", eventsActive[eventAc.typeEvent].numMaxPlay);
        }
        if (isFirstState)
        {
            var thisEvent = eventsActive[eventAc.typeEvent];
            DateTime timeNow = DateTime.Now;
            DateTime timeEnd = DateTime.Parse(eventsActive[eventAc.typeEvent].timeEnd);
            // timeLeftEndEvent now counts to timeEnd, replacing the start countdown left by
            // EventInComming.
            eventsActive[eventAc.typeEvent].timeLeftEndEvent = TimeManager.CaculateTime(timeNow, timeEnd);
            DateTime timeStartDt = DateTime.Parse(eventAc.timeStart);

            // Seconds until item purchase unlocks: the span from timeStart to timeToChangeDiamod
            // hours later, minus the time since start. For example, with 24 hours and 10 hours
            // elapsed, 86400 - 36000 = 50400.
            float timeToActiveShowGo = TimeManager.CaculateTime(timeStartDt, timeStartDt.AddHours(eventAc.timeToChangeDiamod)) - TimeManager.CaculateTime(timeStartDt, timeNow);

            // When the end countdown reaches zero, the inner action waits until MainMenu is the
            // active scene before calling EventEnded.
            StartCoroutine(Helper.StartAction(delegate () {
                StartCoroutine(Helper.StartAction(delegate () {
                    EventEnded(eventAc, dataConfig, true);
                }, () => SceneManagerHelper.ActiveSceneName == "MainMenu"));
            }, () => thisEvent.timeLeftEndEvent <= 0));
            StartCoroutine(Helper.StartThread(delegate () {
                thisEvent.timeLeftEndEvent -= Time.deltaTime;
            }, () => thisEvent.timeLeftEndEvent <= 0, null, 0.01f));
           
            // A negative value means the unlock moment has passed, so purchasing is enabled
            // immediately without a timer.
            if(timeToActiveShowGo < 0)
            {
                eventsActive[eventAc.typeEvent].isCanChangeDiamod = true;
            }
            else
            {
                // This StartAction overload takes the delay in seconds. On firing it unlocks
                // purchasing, starts the item reset cycle and shows the buy button if this event's
                // panel is open.
                StartCoroutine(Helper.StartAction(() =>
                {
                    eventsActive[eventAc.typeEvent].isCanChangeDiamod = true;
                    CheckResetTurnBuyItem(eventAc, true);
                    if(eventAc.typeEvent == CanvasEventGame.Instance.typeEventShowing)
                    {
                        CanvasEventGame.Instance.ActiveButtonBuyItem(true);
                    }
                }, timeToActiveShowGo));
            }
            
        }

        // The turn-play check runs on every call, but the item check runs only once purchasing is
        // unlocked.
        CheckResetTurnBuyTurnPlay(eventAc, isFirstState);
        if(eventsActive[eventAc.typeEvent].isCanChangeDiamod)
        {
            CheckResetTurnBuyItem(eventAc, isFirstState);
        }
       
        if (eventAc.typeEvent == CanvasEventGame.Instance.typeEventShowing)
        {
            CanvasEventGame.Instance.InitEventUI(eventsActive[eventAc.typeEvent], dataConfig, delegate() {
                PlayEvent(eventAc);
            }, true);
        }
    }

    /// <summary>
    /// typeEventShowing is set first because the state handlers compare against it to decide
    /// whether to redraw this panel later. The type must already be a key in eventsActive.
    /// </summary>
    public void OpenEventUI(TypeEventGame typeEventOpen)
    {
        CanvasEventGame.Instance.typeEventShowing = typeEventOpen;
        CanvasEventGame.Instance.InitEventUI(eventsActive[typeEventOpen], eventGameConfig.lstEventInGame[(int)typeEventOpen], delegate () {
            PlayEvent(eventsActive[typeEventOpen]);
        }, true);
        Singleton<UIMainMenuController>.Instance.ShowPanelBigEvent();
    }

    public void CloseEventUI()
    {
        // Clearing typeEventShowing stops later state changes and resets from redrawing the closed
        // panel.
        CanvasEventGame.Instance.typeEventShowing = TypeEventGame.None;
        Singleton<UIMainMenuController>.Instance.ClosePanelBigEvent();
    }

    /// <summary>
    /// Keeps the daily item-purchase quota, numChangedDiamod, in step with the next reset time
    /// stored under _TimeReset. With nothing bought it schedules the next reset and refills at
    /// once. Otherwise it measures time to the stored reset, and with isFirst it waits for that
    /// moment, refills, advances the reset and repeats.
    /// </summary>
    public void CheckResetTurnBuyItem(EventActiving eventAc,bool isFirst = false)
    {
        #region reset
        
        DateTime timeNow = DateTime.Now;
        DateTime startEventDt = DateTime.Parse(eventAc.timeStart);
        DateTime dayStart = new DateTime(startEventDt.Year, startEventDt.Month, startEventDt.Day, 23, 59, 59);
        float timeDistanceToEndDay = TimeManager.CaculateTime(timeNow, dayStart);
        // Treating CaculateTime as the gap in seconds between two times, this counts the whole
        // days since the event's first day closed at 23:59:59, plus one once that close has
        // passed. For example, with that close at Mon 23:59:59 and now at Wed 10:00, the gap is
        // about 34h, so 1 + 1 = 2, and the next reset is Wed 23:59:59.
        int dayPass = (int)(timeDistanceToEndDay / 86400f);
        if (timeNow >= dayStart)
        {
            dayPass += 1;
        }

        string keyTimeReset = eventAc.typeEvent.ToString() + "_TimeReset";
        string timeResetStr = ObscuredPrefs.GetString(keyTimeReset, string.Empty);
        string keyTimebought = eventAc.typeEvent.ToString() + "_Timebought";
        string timeboughtStr = ObscuredPrefs.GetString(keyTimebought, string.Empty);
        if (eventsActive.ContainsKey(eventAc.typeEvent)){
            // The saved remaining count defaults to the full numTurnChangeDiamod when no purchase
            // has been stored.
            eventsActive[eventAc.typeEvent].numChangedDiamod = ObscuredPrefs.GetInt(eventAc.typeEvent.ToString() + "_TurnBoughtItem", eventsActive[eventAc.typeEvent].numTurnChangeDiamod);
        }
        
        bool isPassSevenalDay = false;
        if (timeboughtStr != string.Empty)
        {
            if (timeResetStr != string.Empty)
            {
                DateTime timeResetDT = DateTime.Parse(timeResetStr);
                if (timeNow >= timeResetDT)
                {
                    eventsActive[eventAc.typeEvent].timeLeftResetBuyItem = 0;
                    // More than a day past the stored reset means at least one reset was missed,
                    // so the wait below jumps to the computed boundary instead of adding one day.
                    if (TimeManager.CaculateTime(timeNow, timeResetDT) > 86400L)
                    {
                        isPassSevenalDay = true;
                    }
                }    
                else
                {
                    float timeSpace = TimeManager.CaculateTime(timeNow, timeResetDT);
                    eventsActive[eventAc.typeEvent].timeLeftResetBuyItem = timeSpace;
                }
            }
            else
            {
                // With a purchase recorded but no reset stored, the next 23:59:59 boundary from
                // dayPass becomes the reset time.
                string dayTimeReset = dayStart.AddDays(dayPass).ToString();
                ObscuredPrefs.SetString(keyTimeReset, dayTimeReset);
                eventsActive[eventAc.typeEvent].timeLeftResetBuyItem = TimeManager.CaculateTime(timeNow, DateTime.Parse(dayTimeReset));
            }

            // Without isFirst only the remaining time is refreshed, which keeps repeated loads
            // from stacking wait coroutines.
            if (!isFirst)
            {
                return;
            }

            var thisEvent = eventsActive[eventAc.typeEvent];
            // The stored reset is read when the action fires, not when it is scheduled. For
            // example, a reset of Tue 23:59:59 firing on time becomes Wed 23:59:59, and the
            // recursive call below schedules the next wait.
            StartCoroutine(Helper.StartAction(delegate () {
                string getPrefTimeReset = ObscuredPrefs.GetString(keyTimeReset);
                DateTime getPrefTimeResetDt = DateTime.Parse(getPrefTimeReset);
                if (isPassSevenalDay)
                {
                    getPrefTimeResetDt = dayStart.AddDays(dayPass);
                }
                else
                {
                    getPrefTimeResetDt = getPrefTimeResetDt.AddDays(1);
                }

                ObscuredPrefs.SetString(keyTimeReset, getPrefTimeResetDt.ToString());
                ObscuredPrefs.SetInt(eventAc.typeEvent.ToString() + "_TurnBoughtItem", eventsActive[eventAc.typeEvent].numTurnChangeDiamod);
                eventsActive[eventAc.typeEvent].numChangedDiamod = eventsActive[eventAc.typeEvent].numTurnChangeDiamod;
                if (CanvasEventGame.Instance.typeEventShowing == eventAc.typeEvent)
                {
                    if (Singleton<UIMainMenuController>.Instance.uiPopupBuyItemEvent != null && UIPopupBuyItemEvent.Instance.isShow)
                    {
                        UIPopupBuyItemEvent.Instance.ActiveButtonBuy(true, string.Empty);
                        UIPopupBuyItemEvent.Instance.availableText.text = eventsActive[eventAc.typeEvent].numTurnChangeDiamod.ToString() + "/" + eventsActive[eventAc.typeEvent].numTurnChangeDiamod.ToString();
                    }
                }
                if (eventsActive[eventAc.typeEvent].state == StateEvenGame.Activing)
                {
                    CheckResetTurnBuyItem(eventAc, true);
                }
            }, () => thisEvent.timeLeftResetBuyItem <= 0));
            // At zero no ticker is needed, because the wait's condition already holds.
            if(eventsActive[eventAc.typeEvent].timeLeftResetBuyItem > 0)
            {
                StartCoroutine(Helper.StartThread(delegate () {
                    thisEvent.timeLeftResetBuyItem -= Time.deltaTime;
                }, () => thisEvent.timeLeftResetBuyItem <= 0, null, 0.01f));
            }
        }
        else
        {
            DateTime timeNowDt = DateTime.Now;
            // The value from DateTime.Now is overwritten, so the stored reset is always the day
            // boundary computed from dayPass.
            timeNowDt = dayStart.AddDays(dayPass);
            ObscuredPrefs.SetString(keyTimeReset, timeNowDt.ToString());
            ObscuredPrefs.SetInt(eventAc.typeEvent.ToString() + "_TurnBoughtItem", eventsActive[eventAc.typeEvent].numTurnChangeDiamod);
            eventsActive[eventAc.typeEvent].numChangedDiamod = eventsActive[eventAc.typeEvent].numTurnChangeDiamod;
            if (CanvasEventGame.Instance.typeEventShowing == eventAc.typeEvent)
            {
                if (Singleton<UIMainMenuController>.Instance.uiPopupBuyItemEvent != null && UIPopupBuyItemEvent.Instance.isShow)
                {
                    UIPopupBuyItemEvent.Instance.ActiveButtonBuy(true, string.Empty);
                    UIPopupBuyItemEvent.Instance.availableText.text = eventsActive[eventAc.typeEvent].numTurnChangeDiamod.ToString() + "/" + eventsActive[eventAc.typeEvent].numTurnChangeDiamod.ToString();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Same reset scheme as CheckResetTurnBuyItem, for the buy-turn quota and play passes under the
    /// TurnPlay keys. It has no refill branch when nothing is recorded; PlayEvent writes
    /// _TimeboughtTurnPlay, so the cycle begins after the first play.
    /// </summary>
    public void CheckResetTurnBuyTurnPlay(EventActiving eventAc, bool isFirst = false)
    {
        #region reset
        DateTime timeNow = DateTime.Now;
        DateTime startEventDt = DateTime.Parse(eventAc.timeStart);
        DateTime dayStart = new DateTime(startEventDt.Year, startEventDt.Month, startEventDt.Day, 23, 59, 59);
        float timeDistanceToEndDay = TimeManager.CaculateTime(timeNow, dayStart);
        int dayPass = (int)(timeDistanceToEndDay / 86400f);
        // Unlike the item check, one day is always added, without comparing timeNow to dayStart.
        dayPass += 1;

        string keyTimeReset = eventAc.typeEvent.ToString() + "_TimeResetTurnPlay";
        string timeResetStr = ObscuredPrefs.GetString(keyTimeReset, string.Empty);
        string keyTimebought = eventAc.typeEvent.ToString() + "_TimeboughtTurnPlay";
        string timeboughtStr = ObscuredPrefs.GetString(keyTimebought, string.Empty);
        if (eventsActive.ContainsKey(eventAc.typeEvent))
        {
            eventsActive[eventAc.typeEvent].numBuyTurnPlay = ObscuredPrefs.GetInt(eventAc.typeEvent.ToString() + "_TurnBoughtTurnPlay", eventsActive[eventAc.typeEvent].numMaxBuyTurnPlay);
        }

        bool isPassSevenalDay = false;
        if (timeboughtStr != string.Empty)
        {
            if (timeResetStr != string.Empty)
            {
                DateTime timeResetDT = DateTime.Parse(timeResetStr);
                if (timeNow >= DateTime.Parse(timeResetStr))
                {
                    eventsActive[eventAc.typeEvent].timeLeftResetBuyTurn = 0;
                    if (TimeManager.CaculateTime(timeNow, timeResetDT) > 86400L)
                    {
                        isPassSevenalDay = true;
                    }
                }
                else
                {
                    float timeSpace = TimeManager.CaculateTime(timeNow, timeResetDT);
                    eventsActive[eventAc.typeEvent].timeLeftResetBuyTurn = timeSpace;
                }
            }
            else
            {
                string dayTimeReset = dayStart.AddDays(dayPass).ToString();
                ObscuredPrefs.SetString(keyTimeReset, dayTimeReset);
                eventsActive[eventAc.typeEvent].timeLeftResetBuyTurn = TimeManager.CaculateTime(timeNow, DateTime.Parse(dayTimeReset));
            }

            if (!isFirst)
            {
                return;
            }

            var thisEvent = eventsActive[eventAc.typeEvent];
            StartCoroutine(Helper.StartAction(delegate () {
                string getPrefTimeReset = ObscuredPrefs.GetString(keyTimeReset);
                DateTime getPrefTimeResetDt = DateTime.Parse(getPrefTimeReset);
                if (isPassSevenalDay)
                {
                    getPrefTimeResetDt = dayStart.AddDays(dayPass);
                }
                else
                {
                    getPrefTimeResetDt = getPrefTimeResetDt.AddDays(1);
                }
                ObscuredPrefs.SetString(keyTimeReset, getPrefTimeResetDt.ToString());
                // A reset refills both the buy-turn quota and the play passes. The play passes are
                // also written to _PlayPass, so the next EventActiving call reads the full count.
                ObscuredPrefs.SetInt(eventAc.typeEvent.ToString() + "_TurnBoughtTurnPlay", eventsActive[eventAc.typeEvent].numMaxBuyTurnPlay);
                eventsActive[eventAc.typeEvent].numBuyTurnPlay = eventsActive[eventAc.typeEvent].numMaxBuyTurnPlay;
                eventsActive[eventAc.typeEvent].numPlayPass = eventsActive[eventAc.typeEvent].numMaxPlay;
                ObscuredPrefs.SetInt(eventAc.typeEvent.ToString() + "_PlayPass", eventsActive[eventAc.typeEvent].numMaxPlay);
                if (CanvasEventGame.Instance.typeEventShowing == eventAc.typeEvent)
                {
                    // Redraws the play counter as full and closes the buy-turn popup if this
                    // event's panel is showing.
                    CanvasEventGame.Instance.numTurnPlayText.text = Localization.Get("lb_PLAY") + " " + eventsActive[eventAc.typeEvent].numMaxPlay.ToString() + "/" + eventsActive[eventAc.typeEvent].numMaxPlay.ToString();
                    if (Singleton<UIMainMenuController>.Instance.uIPopupBuyTurn != null && UIPopupBuyTurn.Instance.isShow)
                    {
                        Singleton<UIMainMenuController>.Instance.ClosePopupUIBuyTurnEvent();
                    }
                }
                if (eventsActive[eventAc.typeEvent].state == StateEvenGame.Activing)
                {
                    CheckResetTurnBuyTurnPlay(eventAc, true);
                }
            }, () => thisEvent.timeLeftResetBuyTurn <= 0));
            if(eventsActive[eventAc.typeEvent].timeLeftResetBuyTurn > 0)
            {
                StartCoroutine(Helper.StartThread(delegate () {
                    thisEvent.timeLeftResetBuyTurn -= Time.deltaTime;
                }, () => thisEvent.timeLeftResetBuyTurn <= 0, null, 0.01f));
            } 
        }
        #endregion
    }

    /// <summary>
    /// Restarts the reset checks with isFirst true for every active event. Each call can start new
    /// wait coroutines for events whose purchase keys are set.
    /// </summary>
    public void ReCheckTurns()
    {
        foreach (var eventElement in eventsActive)
        {
            if (eventElement.Value.state == StateEvenGame.Activing)
            {
                CheckResetTurnBuyTurnPlay(eventElement.Value, true);
                if (eventsActive[eventElement.Value.typeEvent].isCanChangeDiamod)
                {
                    CheckResetTurnBuyItem(eventElement.Value, true);
                }
            }
        }

        isSyncing = false;
    }

    /// <summary>
    /// With no passes left it opens the buy-turn popup and stops. Otherwise it spends one pass,
    /// saves it and records the play time that starts the turn-play reset cycle.
    /// </summary>
    public void PlayEvent(EventActiving eventAc)
    {

        if(eventsActive[eventAc.typeEvent].numPlayPass <= 0)
        {
            Singleton<UIMainMenuController>.Instance.ShowPopupUIBuyTurnEvent();
            UIPopupBuyTurn.Instance.Inits(eventAc.typeEvent);
            return;
        }

        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);

        // Cleared so state refreshes during play do not redraw the panel. ReLoadEvent reopens it
        // through eventPlayed afterwards.
        CanvasEventGame.Instance.typeEventShowing = TypeEventGame.None;
        eventsActive[eventAc.typeEvent].numPlayPass--;
        ObscuredPrefs.SetInt(eventAc.typeEvent.ToString() + "_PlayPass", eventsActive[eventAc.typeEvent].numPlayPass);
        ObscuredPrefs.SetString(eventAc.typeEvent.ToString() + "_TimeboughtTurnPlay", DateTime.Now.ToString());
        
        eventPlayed = eventAc.typeEvent;
        switch (eventAc.typeEvent)
        {
            case TypeEventGame.Halloween:
                // Only Halloween spawns a gameplay object; other types just consume a pass.
                GameObject go = new GameObject();
                go.AddComponent<HalloweenBigEvent>();
                go.GetComponent<HalloweenBigEvent>().StartEvent();
                // Parenting under this object ties the event object's lifetime to this manager,
                // which is kept across scene loads.
                go.transform.parent = transform;
                remeberNumItem = Singleton<GameManager>.Instance.profileUser.GetNumberPumpkin();
                Analytics.LogPlayHalloween(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect(),Helper.GetCurrentLevelShip());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Marks the entry ended and refreshes the open panel. On a state change, it deletes the event
    /// now if the exchange window is over, or schedules deletion.
    /// </summary>
    void EventEnded(EventActiving eventAc, EventGameData dataConfig, bool isFirstState)
    {
        eventsActive[eventAc.typeEvent].state = StateEvenGame.End;
        DateTime timeNow = DateTime.Now;
        DateTime timeEnd = DateTime.Parse(eventAc.timeEnd);
        bool isShowGo = true;

        // timeSpace2 is the gap to the end of the exchange window, timeLifeExchange hours after
        // the event end. Once now is past that point, the window is over and the data is deleted
        // now. Otherwise deletion waits for that gap.
        float timeSpace2 = TimeManager.CaculateTime(timeNow, timeEnd.AddHours(eventAc.timeLifeExchange));
        float timeToDeleteEvent = 0;
        if (timeNow >= timeEnd.AddHours(eventAc.timeLifeExchange))
        {
            isShowGo = false;
        }
        else
        {
            isShowGo = true;
            timeToDeleteEvent = timeSpace2;
        }

        if (eventAc.typeEvent == CanvasEventGame.Instance.typeEventShowing)
        {
            CanvasEventGame.Instance.InitEventUI(eventAc, dataConfig, delegate () {
                PlayEvent(eventAc);
            }, true);
        }

        if (isFirstState)
        {
            if (isShowGo)
            {
                // Deletion waits timeToDeleteEvent seconds, then for MainMenu to be the active
                // scene, so it never runs during a play scene.
                StartCoroutine(Helper.StartAction(delegate () {
                    StartCoroutine(Helper.StartAction(delegate () {
                        DeleteEvent(eventAc.typeEvent);
                        Debug.Log("Delete Late");
                    }, () => SceneManagerHelper.ActiveSceneName == "MainMenu"));
                }, timeToDeleteEvent));
            }
            else
            {
                if (eventsActive.ContainsKey(eventAc.typeEvent))
                {
                    DeleteEvent(eventAc.typeEvent);
                }             
            }
        }   
    }

    /// <summary>
    /// Removes the entry and all seven of its per-type prefs keys. With _PlayPass gone, the next
    /// activation grants full passes.
    /// </summary>
    void DeleteEvent(TypeEventGame type)
    {
        if (eventsActive.ContainsKey(type))
        {
            eventsActive.Remove(type);
            string keyTimeReset = type.ToString() + "_TimeReset";
            ObscuredPrefs.DeleteKey(keyTimeReset);
            string keyTimebought = type.ToString() + "_Timebought";
            ObscuredPrefs.DeleteKey(keyTimebought);
            string keyTurnboughtItem = type.ToString() + "_TurnBoughtItem";
            ObscuredPrefs.DeleteKey(keyTurnboughtItem);


            string keyTimeResetTurnplay = type.ToString() + "_TimeResetTurnPlay";
            ObscuredPrefs.DeleteKey(keyTimeResetTurnplay);
            string keyTimeboughtTurnplay = type.ToString() + "_TimeboughtTurnPlay";
            ObscuredPrefs.DeleteKey(keyTimeboughtTurnplay);
            string keyTurnboughtTurnplay = type.ToString() + "_TurnBoughtTurnPlay";
            ObscuredPrefs.DeleteKey(keyTurnboughtTurnplay);

            string playpass = type.ToString() + "_PlayPass";
            ObscuredPrefs.DeleteKey(playpass);
        }
        // Hides the first banner child whose ElementBannerEvent has this type. Every child must
        // carry that component. This step and the ones below run even when the key was absent.
        for (int i = 0; i < Singleton<CanvasEventGameMainMenu>.Instance.contentElementBanner.transform.childCount; i++)
        {
            if (Singleton<CanvasEventGameMainMenu>.Instance.contentElementBanner.transform.GetChild(i).gameObject.GetComponent<ElementBannerEvent>().typeEvent == type)
            {
                Singleton<CanvasEventGameMainMenu>.Instance.contentElementBanner.transform.GetChild(i).gameObject.SetActive(false);
                break;
            }
        }
        switch (type)
        {
            case TypeEventGame.Halloween:
                // Adding the negated balance brings the pumpkin count to zero, whatever it was.
                int remeberPunkin = Singleton<PlayerDataManager>.Instance.GetPunkin();
                Singleton<PlayerDataManager>.Instance.AddPunkin(-remeberPunkin);
                break;
            default:
                break;
        }
        if (CanvasEventGame.Instance.typeEventShowing == type)
        {
            Singleton<UIMainMenuController>.Instance.ClosePanelBigEvent();
        }
    }

    #region claim effect
    /// <summary>
    /// Maps a reward name to a TypeMoveItem and a target point, then runs the fly animation. Coins
    /// and diamonds, including the Special variants, fly to the top-menu icons, and most others fly
    /// to the avatar. An unmatched name does nothing.
    /// </summary>
    public void MoveItemClaim(string type, Vector3 posSpawn,Vector3 posCome ,int numItemMove = 0)
    {
        if (type == TypeMoveItem.Coin.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, posSpawn,
                Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin(), 0));
        }
        else if (type == TypeMoveItem.Diamond.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, posSpawn,
                Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond(), 0));
        }
        else if (type == TypeMoveItem.Nut.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Nut, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.Gas.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gas, posSpawn,
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == "MaterialGear")
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, posSpawn,
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.Bomb.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Bomb, posSpawn,
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.SpecialCoin.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, posSpawn,
                Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin(), 0));
        }
        else if (type == TypeMoveItem.SpecialDiamod.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, posSpawn,
                Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond(), 0));
        }
        else if (type == TypeMoveItem.SpecialPvPMedal.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.SpecialPvPMedal, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.PvPCoin.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.PvPCoin, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.Shield.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Shield, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.HawkT2.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.HawkT2, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.DarkBatAircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.DarkBatAircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.TR15Aircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.TR15Aircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.LinnetAircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.LinnetAircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.LarkAircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.LarkAircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.SwallowAircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.SwallowAircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == TypeMoveItem.EagleAircraft.ToString())
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.EagleAircraft, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == "Enegri")
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Enegry, posSpawn,
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
        }
        else if (type == "Punkin")
        {
            StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Punkin, posSpawn,
                posCome == Vector3.zero ? CanvasEventGame.Instance.iconReward.gameObject.transform.position : posCome, numItemMove));
        }
    }
    #endregion

    /// <summary>
    /// Stops every countdown and reset wait this component started. They come back only through
    /// calls that pass true for isFirstState or isFirst, such as ReCheckTurns for the reset cycles.
    /// </summary>
    public void StopAllCoroutine()
    {
        StopAllCoroutines();
    }
}
