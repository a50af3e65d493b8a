using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class EngineTests
    {
        [Fact]
        public void FramesRunAGameScript()
        {
            Host.Reset();
            var rotor = new GameObject("rotor");
            rotor.transform.eulerAngles = new Vector3(10, 0, 0);
            rotor.AddComponent<Rotate>();
            Host.Run(1f);
            Assert.Equal(100f, rotor.transform.eulerAngles.y, 1f);
            Assert.Equal(10f, rotor.transform.eulerAngles.x, 1f);
        }
    }
}
