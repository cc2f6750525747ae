/*
 * Checks the game-flow state machine by hanging logging probe actions on its states and comparing
 * the recorded enter, update and exit calls. The first test switches states from outside and shows
 * that a Start for a state never added throws while the current state stays. The second test
 * switches state from inside an action's OnEnter.
 */
using System;
using System.Collections.Generic;
using Common.FSM;
using SkyForce;
using Xunit;

namespace Game.Tests
{
    // The game-flow machine's rules (the whole flow through a level is LevelJobTests' GameFlow test).
    public class FsmTests
    {
        /// <summary>
        /// Each probe adds itself to its owning state in the constructor and appends "name.enter",
        /// "name.update" or "name.exit" to the shared log. Its onEnter lets a test run extra code
        /// right after entry is logged.
        /// </summary>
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
            // Before any Start the machine reports -1, and Update on this empty, unstarted machine
            // must not throw.
            Assert.Equal(-1, fsm.GetCurrentState());
            fsm.Update();
            // AddState is called with the enum and with its int value, so both forms are
            // exercised.
            FSMState play = fsm.AddState(GameState.InGame), pause = fsm.AddState((int)GameState.PauseGame);
            new Probe(play, "play1", log);
            new Probe(play, "play2", log);
            new Probe(pause, "pause", log);

            fsm.Start(GameState.InGame);
            fsm.Update();
            fsm.Start((int)GameState.PauseGame);
            fsm.Update();

            // A state's actions run in the order they were added, and all of the old state's exits
            // come before the new state's enter.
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
            // pre1 switches to GameOver while pre is still being entered, so pre2 never gets its
            // enter.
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
