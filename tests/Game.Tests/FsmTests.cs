using System;
using System.Collections.Generic;
using System.Reflection;
using AlroRex.Sdk.Services.Payment;
using Common.FSM;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class FsmTests : IDisposable
    {
        readonly List<string> errors = new List<string>();

        public FsmTests()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t5-fsm-" + Guid.NewGuid().ToString("N"));
            Application.logMessageReceived += OnLog;
        }

        public void Dispose() { Application.logMessageReceived -= OnLog; }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(message);
        }

        // Private [SerializeField] fields, set as the engine's deserializer does.
        static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static T Child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        // A panel (UICanvas) as the scene holds it: hidden canvas, canvas group.
        static T Panel<T>(Component parent, string name) where T : UICanvas
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent.transform);
            go.AddComponent<Canvas>().enabled = false;
            go.AddComponent<CanvasGroup>();
            return go.AddComponent<T>();
        }

        // The game-flow machine that GameController.Awake builds (FSMController.InitFSM), driven by the game's own
        // triggers: play, the pause button, the pause panel's continue button (a 3 s real-time countdown while time
        // is stopped), then GameOver. The PrepareStartGame state is left out: its OnEnter builds the level map, a
        // Resources prefab that a headless run has none of (GameController.Start loads it, so that is not run).
        [Fact]
        public void GameFlowRunsEachStateActionFromPlayThroughPauseResumeToGameOver()
        {
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            var gmGo = new GameObject("GameManager");
            gmGo.SetActive(false);
            var gm = gmGo.AddComponent<GameManager>();
            gm.enabled = false; // only Awake: its Start signs in and loads the lobby's data
            gm.dataShopPack = ScriptableObject.CreateInstance<DataShopPackConfig>();
            gm.dataShopPack.listDataShopPack = new List<ElementShopPackConfig>();
            gm.dataPlayer = ScriptableObject.CreateInstance<DataPlayerConfig>();
            gm.dataPlayer.timeShieldRivive = 2f;
            gm.dataUI = ScriptableObject.CreateInstance<DataUIConfig>();
            gm.dataVip = ScriptableObject.CreateInstance<DataVip>();
            gm.dataVip.listConfigMaxEnergey = new List<float> { 0 };
            gm.dataLevelPlayer = ScriptableObject.CreateInstance<ListPlayerData>();
            gm.dataLevelPlayer.listPlayerData = new List<PlayerData>();
            gm.listAEData = ScriptableObject.CreateInstance<ListAEData>();
            gm.listAEData.aeData = new List<AEData>();
            gm.satelliteData = ScriptableObject.CreateInstance<ListSatelliteData>();
            gm.satelliteData.listDataSatellite = new List<DataSatellite>();
            gm.listSEData = ScriptableObject.CreateInstance<ListSEData>();
            gm.listSEData.listSEData = new List<SEData>();
            Set(gm, "paymentManager", gmGo.AddComponent<PaymentManager>());
            gmGo.SetActive(true);

            var soundGo = new GameObject("SoundManager");
            soundGo.SetActive(false);
            var sound = soundGo.AddComponent<SoundManager>();
            sound.enabled = false;
            sound.bgMusic = soundGo.AddComponent<AudioSource>();
            sound.fxSound = soundGo.AddComponent<AudioSource>();
            sound.musicList = new[] { Resources.Load<AudioClip>("win") };
            sound.audioList = new[] { Resources.Load<AudioClip>("button-click 1") };
            soundGo.SetActive(true);

            var gcGo = new GameObject("GameController");
            gcGo.SetActive(false);
            var gc = gcGo.AddComponent<GameController>();
            // Its Start loads the level map prefab (Resources), which a headless run has none of.
            gc.enabled = false;
            gc.data = ScriptableObject.CreateInstance<IngameData>();
            gc.mapController = Child<MapController>(gc, "Map");
            gc.playerInput = Child<PlayerInput>(gc, "Input");
            gc.uiController = Child<UIController>(gc, "UI");
            var top = gc.uiController.topUIPanel = Child<TopUIPanel>(gc.uiController, "TopUI");
            Set(top, "btnPause", Child<Button>(top, "Pause"));
            Set(top, "imgBG", Child<Image>(top, "BG"));
            Set(top, "txtCountDown", Child<Text>(top, "CountDown"));
            Set(top, "transSkill", Child<RectTransform>(top, "Skill"));
            Set(top, "transSkillModeBoss", Child<RectTransform>(top, "SkillModeBoss"));
            top.btnBomb = Child<Button>(top, "Bomb");
            top.btnShield = Child<Button>(top, "Shield");
            top.btnSkillSatellite = Child<Button>(top, "Satellite");
            var topInfo = gc.uiController.uiTopInfo = Panel<UITop>(gc.uiController, "TopInfo");
            foreach (var t in new[] { "txtEnergy", "txtCoin", "txtDiamond" })
                Set(topInfo, t, Child<Text>(topInfo, t));
            var pause = gc.uiController.pauseGamePanel = Panel<PausegamePanel>(gc.uiController, "Pause");
            var btnContinue = Child<Button>(pause, "btnContinue");
            Set(pause, "btnContinue", btnContinue);
            foreach (var b in new[] { "btnClosePopup", "btnHome", "btnLevelMap", "btnSelectControlTouch", "btnSelectControlSwipe", "btnCtrLeft", "btnCtrRight", "btnBuyBomb", "btnBuyShield" })
                Set(pause, b, Child<Button>(pause, b));
            foreach (var o in new[] { "objSelectControlSwipe", "objSelectControlTouch", "objSelectCtrL", "objSelectCtrR", "objBuyMaxBomb", "objBuyMaxShield" })
                Set(pause, o, new GameObject(o));
            foreach (var t in new[] { "txtNumberBomb", "txtNumberOverdriveBomb", "txtPriceBomb", "txtPriceBombDisable", "txtNumberShield", "txtNumberOverdriveShield", "txtPriceShield", "txtPriceShieldDisable" })
                Set(pause, t, Child<Text>(pause, t));
            pause.gameObject.SetActive(true);
            gc.uiController.uiTopInfo.gameObject.SetActive(true);

            var ship = new GameObject("Ship").AddComponent<ShipController>();
            ship.shipData = ship.gameObject.AddComponent<ShipData>();
            Set(ship.shipData, "shieldRivive", new GameObject("ShieldRivive"));
            var animGo = new GameObject("Skin");
            animGo.SetActive(false);
            animGo.transform.SetParent(ship.transform);
            var anim = ship.shipData.animationShipController = animGo.AddComponent<AnimationShipController>();
            Set(anim, "skeletonAnimation", animGo.AddComponent<Spine.Unity.SkeletonAnimation>());
            animGo.SetActive(true);
            gcGo.SetActive(true);
            gc.shipController = ship;

            FSM fsm = gc.fsmController.GameFSM;
            FrameLoop.Step(1 / 60f);

            gc.fsmController.ChangeState(GameState.InGame);
            Assert.Equal((int)GameState.InGame, fsm.GetCurrentState());
            Assert.True(gc.isActionIngame);
            Assert.False(gc.mapController.isStopBG);
            Assert.True(top.btnBomb.interactable);

            top.OnClickPauseGame();
            Assert.Equal((int)GameState.PauseGame, fsm.GetCurrentState());
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.isShow);
            Assert.False(gc.isActionIngame);
            Assert.False(top.btnBomb.interactable);

            btnContinue.onClick.Invoke();
            Assert.Equal((int)GameState.PrepareResumGame, fsm.GetCurrentState());
            Assert.False(pause.isShow);
            for (int i = 0; i < 60 * 3 + 5; i++) FrameLoop.Step(1 / 60f);
            Assert.Equal((int)GameState.InGame, fsm.GetCurrentState());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(gc.isActionIngame);

            gc.isVictory = true;
            gc.GameOver();
            Assert.Equal((int)GameState.GameOver, fsm.GetCurrentState());
            Assert.True(gm.isNoBack);
            Assert.Empty(errors);
        }

        sealed class Probe : FSMAction
        {
            readonly string name;
            readonly List<string> log;
            public Action onEnter;
            public Probe(FSMState owner, string name, List<string> log) : base(owner) { this.name = name; this.log = log; owner.AddAction(this); }
            public override void OnEnter() { log.Add(name + ".enter"); onEnter?.Invoke(); }
            public override void OnUpdate() { log.Add(name + ".update"); }
            public override void OnExit() { log.Add(name + ".exit"); }
        }

        [Fact]
        public void SwitchingExitsTheOldStateFirstAndUpdateRunsOnlyTheCurrentStatesActions()
        {
            var log = new List<string>();
            var fsm = new FSM("test");
            Assert.Equal(-1, fsm.GetCurrentState());
            fsm.Update();
            FSMState play = fsm.AddState(GameState.InGame), pause = fsm.AddState((int)GameState.PauseGame);
            new Probe(play, "play1", log);
            new Probe(play, "play2", log);
            new Probe(pause, "pause", log);

            fsm.Start(GameState.InGame);
            fsm.Update();
            fsm.Start((int)GameState.PauseGame);
            fsm.Update();

            Assert.Equal(new[] { "play1.enter", "play2.enter", "play1.update", "play2.update", "play1.exit", "play2.exit", "pause.enter", "pause.update" }, log);
            Assert.Equal((int)GameState.PauseGame, fsm.GetCurrentState());
            Assert.Throws<InvalidOperationException>(() => fsm.Start(GameState.GameOver));
            Assert.Equal((int)GameState.PauseGame, fsm.GetCurrentState());
        }

        // As PreGameOverAction does on a win: its OnEnter calls GameOver, which switches the machine again.
        [Fact]
        public void AnActionSwitchingStateInOnEnterLeavesTheMachineInTheNewStateAndStopsTheOldStatesRestOfActions()
        {
            var log = new List<string>();
            var fsm = new FSM("test");
            FSMState pre = fsm.AddState(GameState.PreGameOver), over = fsm.AddState(GameState.GameOver);
            new Probe(pre, "pre1", log).onEnter = () => fsm.Start(GameState.GameOver);
            new Probe(pre, "pre2", log);
            new Probe(over, "over", log);

            fsm.Start(GameState.PreGameOver);
            fsm.Update();

            Assert.Equal((int)GameState.GameOver, fsm.GetCurrentState());
            Assert.DoesNotContain("pre2.enter", log);
            Assert.True(log.IndexOf("pre1.exit") < log.IndexOf("over.enter"));
            Assert.Equal("over.update", log[log.Count - 1]);
            Assert.DoesNotContain("pre1.update", log);
        }
    }
}
