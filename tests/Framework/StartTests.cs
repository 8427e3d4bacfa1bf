using MVC;
using MVC.Unity;
using NUnit.Framework;
using Tasks;
using UnityEngine;

namespace Tests.Framework
{
    public class StartTests
    {
        [Test]
        public void StartBehaviourInitializesItsContextAndTicksIt()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();

            FrameLoop.Run(10);

            Assert.IsTrue(start.Context.Initialized);
            var ran = false;
            start.Context.Get<ITaskScheduler>().Execute(() => ran = true);
            FrameLoop.Run(2);
            Assert.IsTrue(ran);

            Object.Destroy(root);
            start.Context.Dispose();
        }
    }
}
