using System;
using System.Collections.Generic;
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
            if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stack);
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

        // The game-flow machine that GameController.Awake builds (FSMController.InitFSM), started at its first state
        // as GameController.Start does (level loaded from Resources by GetLevel, then GameFSM.Start(1)), and driven
        // by the game's own triggers: the start state's 3 s GoShoot coroutine, the pause button, the pause panel's
        // continue button (a 3 s real-time countdown while time is stopped), then GameOver. GameController itself
        // stays disabled: its Start also pools item/FX prefabs, spawns and sets up the ship prefab and inits the
        // whole HUD (top panel, backup panel, missions), far more than this flow needs; so no OnUpdate runs.
        [Fact]
        public void GameFlowRunsEachStateActionFromStartThroughPlayPauseResumeToGameOver()
        {
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            var gm = TestScene.GameManager(false, g =>
            {
                g.dataPlayer.timeShieldRivive = 2f;
                g.dataPlayer.MaxLevelZone = 10;
                g.dataPlayer.levelsBoss = new List<int>();
                g.dataPlayer.levelPlayerSupport = new List<int>();
                g.dataUI = ScriptableObject.CreateInstance<DataUIConfig>();
                g.listDataEnemys = ScriptableObject.CreateInstance<ListEnemyData>();
                g.listDataEnemys.enemyData = new List<EnemyData>();
                g.tranSideBottom = new GameObject("SideBottom").transform;
                g.tranSideBottom.position = new Vector3(0, -5, 0);
                g.tutorialController = g.gameObject.AddComponent<TutorialController>();
            });
            gm.profileUser.SetCurrentLevelSelect(1); // the level the lobby chose

            var soundGo = new GameObject("SoundManager");
            soundGo.SetActive(false);
            var sound = soundGo.AddComponent<SoundManager>();
            sound.enabled = false;
            sound.bgMusic = soundGo.AddComponent<AudioSource>();
            sound.fxSound = soundGo.AddComponent<AudioSource>();
            sound.musicList = new[] { Resources.Load<AudioClip>("win") };
            sound.audioList = new[] { Resources.Load<AudioClip>("button-click 1") };
            soundGo.SetActive(true);

            // The level map prefab in the host's Resources: a level with no waves and no islands.
            var levelGo = new GameObject("Level_1");
            var level = levelGo.AddComponent<LevelController>();
            level.listPath = new List<PathData>();
            level.listIsLand = new List<IslandData>();
            FrameLoop.MakePrefab(levelGo, "LevelMap/Level_1");
            // The zone's start cloud and in-game cloud layer (no clouds in it), as IngameData lists them.
            var cloudStart = FrameLoop.MakePrefab(new GameObject("CloudStart"));
            var cloudIngame = new GameObject("CloudIngame").AddComponent<CloundController>();
            cloudIngame.listClound = new List<Transform>();
            FrameLoop.MakePrefab(cloudIngame.gameObject);

            var gcGo = new GameObject("GameController");
            gcGo.SetActive(false);
            var gc = gcGo.AddComponent<GameController>();
            gc.enabled = false; // see above
            gc.data = ScriptableObject.CreateInstance<IngameData>();
            TestScene.Set(gc.data, "listCloudStartGame", new List<GameObject> { cloudStart });
            TestScene.Set(gc.data, "listCloudIngame", new List<CloundController> { cloudIngame });
            gc.poolController = Child<PoolController>(gc, "Pool");
            var map = gc.mapController = Child<MapController>(gc, "Map");
            map.listLevelCloud = new List<int>();
            map.objCloud = new GameObject("Cloud");
            map.moveBgStart = Child<MoveBgStartGame>(map, "BgStart");
            map.moveBgStart.gameObject.SetActive(false);
            TestScene.Set(map, "transListIsland", Child<Transform>(map, "ListIsland"));
            var storm = Child<SpawnStorm>(map, "Storm");
            storm.dataStorm = ScriptableObject.CreateInstance<DataStorm>();
            storm.dataStorm.dataStorm = new Dictionary<int, List<DataElementStorm>>();
            TestScene.Set(map, "spawnStorm", storm);
            gc.playerInput = Child<PlayerInput>(gc, "Input");
            gc.uiController = Child<UIController>(gc, "UI");
            var top = gc.uiController.topUIPanel = Child<TopUIPanel>(gc.uiController, "TopUI");
            TestScene.Set(top, "btnPause", Child<Button>(top, "Pause"));
            TestScene.Set(top, "imgBG", Child<Image>(top, "BG"));
            TestScene.Set(top, "txtCountDown", Child<Text>(top, "CountDown"));
            TestScene.Set(top, "transSkill", Child<RectTransform>(top, "Skill"));
            TestScene.Set(top, "transSkillModeBoss", Child<RectTransform>(top, "SkillModeBoss"));
            top.btnBomb = Child<Button>(top, "Bomb");
            top.btnShield = Child<Button>(top, "Shield");
            top.btnSkillSatellite = Child<Button>(top, "Satellite");
            var topInfo = gc.uiController.uiTopInfo = Panel<UITop>(gc.uiController, "TopInfo");
            foreach (var t in new[] { "txtEnergy", "txtCoin", "txtDiamond" })
                TestScene.Set(topInfo, t, Child<Text>(topInfo, t));
            var pause = gc.uiController.pauseGamePanel = Panel<PausegamePanel>(gc.uiController, "Pause");
            var btnContinue = Child<Button>(pause, "btnContinue");
            TestScene.Set(pause, "btnContinue", btnContinue);
            foreach (var b in new[] { "btnClosePopup", "btnHome", "btnLevelMap", "btnSelectControlTouch", "btnSelectControlSwipe", "btnCtrLeft", "btnCtrRight", "btnBuyBomb", "btnBuyShield" })
                TestScene.Set(pause, b, Child<Button>(pause, b));
            foreach (var o in new[] { "objSelectControlSwipe", "objSelectControlTouch", "objSelectCtrL", "objSelectCtrR", "objBuyMaxBomb", "objBuyMaxShield" })
                TestScene.Set(pause, o, new GameObject(o));
            foreach (var t in new[] { "txtNumberBomb", "txtNumberOverdriveBomb", "txtPriceBomb", "txtPriceBombDisable", "txtNumberShield", "txtNumberOverdriveShield", "txtPriceShield", "txtPriceShieldDisable" })
                TestScene.Set(pause, t, Child<Text>(pause, t));
            pause.gameObject.SetActive(true);
            gc.uiController.uiTopInfo.gameObject.SetActive(true);

            var ship = new GameObject("Ship").AddComponent<ShipController>();
            ship.shipData = ship.gameObject.AddComponent<ShipData>();
            TestScene.Set(ship.shipData, "shieldRivive", new GameObject("ShieldRivive"));
            var animGo = new GameObject("Skin");
            animGo.SetActive(false);
            animGo.transform.SetParent(ship.transform);
            var anim = ship.shipData.animationShipController = animGo.AddComponent<AnimationShipController>();
            var skeleton = animGo.AddComponent<Spine.Unity.SkeletonAnimation>();
            TestScene.Set(anim, "skeletonAnimation", skeleton);
            anim.ANI_START1 = "start1";
            anim.ANI_ATTACK = "attack";
            animGo.SetActive(true);
            gcGo.SetActive(true);
            gc.shipController = ship;

            FSM fsm = gc.fsmController.GameFSM;
            gc.GetLevel();
            Assert.Same(level, gc.levelController);
            fsm.Start((int)GameState.PrepareStartGame);
            Assert.Equal((int)GameState.PrepareStartGame, fsm.GetCurrentState());
            Assert.True(map.moveBgStart.gameObject.activeSelf);
            Assert.Equal(new Vector3(2f, 2f, 1f), ship.transform.localScale);
            Assert.False(top.btnBomb.interactable);
            Assert.False(map.isStopBG);
            Assert.Equal(1, map.moveBgStart.transform.childCount); // the zone's start cloud
            Assert.Equal(1, map.objCloud.transform.childCount); // its in-game cloud layer

            for (int i = 0; i < 60 * 3 - 5; i++) FrameLoop.Step(1 / 60f);
            Assert.Equal((int)GameState.PrepareStartGame, fsm.GetCurrentState());
            Assert.Equal(Vector3.one, ship.transform.localScale); // SetAniPrepareShoot scaled it back from 1.1 s
            Assert.Equal("attack", skeleton.state.GetCurrent(0).Animation.Name); // start1, then the attack loop
            for (int i = 0; i < 10; i++) FrameLoop.Step(1 / 60f);
            Assert.Equal((int)GameState.InGame, fsm.GetCurrentState()); // GoShoot, after 3 s
            Assert.False(map.moveBgStart.gameObject.activeSelf);
            Assert.True(gc.isActionIngame);
            Assert.False(map.isStopBG);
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
            Assert.True(PlayerDataManager.Instance.GetConditionUnlockShip(1)); // level 1's reward
            Assert.True(errors.Count == 0, string.Join("\n", errors));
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
