using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The ship's Spine animation goes on to its next clip when a one-shot clip reports Complete.
    [Collection("Engine")]
    public class SpineTests
    {
        public SpineTests() { FrameLoop.Reset(); }

        // The ship skin object as its prefab holds it: a SkeletonAnimation and the AnimationShipController wired to it.
        static AnimationShipController MakeShipAnimation(out SkeletonAnimation skeleton)
        {
            var go = new GameObject("Ship skin");
            go.SetActive(false);
            skeleton = go.AddComponent<SkeletonAnimation>();
            var anim = go.AddComponent<AnimationShipController>();
            typeof(AnimationShipController).GetField("skeletonAnimation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(anim, skeleton);
            anim.ANI_START1 = "start1";
            anim.ANI_ATTACK = "attack";
            anim.ANI_SKEW_LEFT = "skew_left";
            anim.ANI_SKEW_LEFT1 = "skew_left_hold";
            anim.ANI_SKEW_LEFT2 = "skew_left_back";
            anim.ANI_SKEW_RIGHT = "skew_right";
            anim.ANI_POW_ON = "pow_on";
            anim.ANI_POW_IDLE = "pow_idle";
            anim.ANI_TRAIL = "trail";
            go.SetActive(true);
            return anim;
        }

        static string Clip(SkeletonAnimation skeleton, int track) => skeleton.state.GetCurrent(track).Animation.Name;

        [Fact]
        public void ShipGoesFromItsStartClipToTheAttackLoopWhenTheClipCompletes()
        {
            var anim = MakeShipAnimation(out var skeleton);

            anim.EndStart(); // ShipController calls it when the ship has flown in
            Assert.Equal("start1", Clip(skeleton, 0));
            FrameLoop.Step(1 / 60f);
            Assert.Equal("attack", Clip(skeleton, 0));
            for (int i = 0; i < 10; i++) FrameLoop.Step(1 / 60f);
            Assert.Equal("attack", Clip(skeleton, 0));
            Assert.Equal("trail", Clip(skeleton, 2));
        }

        [Fact]
        public void BankingWaitsForEachClipToCompleteAndPowerUpRunsOnItsOwnTrack()
        {
            var anim = MakeShipAnimation(out var skeleton);

            anim.SkewLeft();
            anim.Attack(); // during the bank-in clip: ignored
            Assert.Equal("skew_left", Clip(skeleton, 0));
            FrameLoop.Step(1 / 60f);
            Assert.Equal("skew_left_hold", Clip(skeleton, 0));
            anim.SkewRight(); // no second bank while banked
            Assert.Equal("skew_left_hold", Clip(skeleton, 0));

            anim.Attack();
            Assert.Equal("skew_left_back", Clip(skeleton, 0));
            anim.PowOn();
            FrameLoop.Step(1 / 60f);
            Assert.Equal("attack", Clip(skeleton, 0));
            Assert.Equal("pow_idle", Clip(skeleton, 1));

            anim.SkewRight(); // back in the attack loop a bank may start again
            Assert.Equal("skew_right", Clip(skeleton, 0));
        }
    }
}
