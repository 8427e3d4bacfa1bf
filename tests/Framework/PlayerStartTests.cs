using Base.UI;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Framework
{
    public class PlayerStartTests
    {
        [Test]
        public void ThePlayersStartSceneInitializesTheGameContext()
        {
            var root = Player.Program.MakeStartScene();
            var start = root.GetComponent<BaseStartBehaviour>();
            var fired = false;
            start.INITIALIZED += () => fired = true;

            FrameLoop.Run(60);

            Assert.IsTrue(fired);
            Assert.IsTrue(start.Context.Initialized);
            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Step();
        }
    }
}
