using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class SingletonTests
    {
        public SingletonTests() { FrameLoop.Reset(); }

        [Fact]
        public void InstanceFindsTheSceneCopyAndASecondCopyDestroysItself()
        {
            var first = new GameObject("SoundManager").AddComponent<SoundManager>();
            Assert.Same(first, Singleton<SoundManager>.Instance);
            var second = new GameObject("SoundManager 2").AddComponent<SoundManager>();
            // The second copy's self-destroy shows only after a frame has run.
            FrameLoop.Step(1 / 60f);
            Assert.True(second == null);
            Assert.Same(first, Singleton<SoundManager>.Instance);
        }
    }
}
