using Context;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.Processors;
using MVC.Unity;
using NUnit.Framework;
using Traveling.Enumerators.ModelStore;
using UnityEngine;

namespace Tests.Managers
{
    public class SaveTests
    {
        private static UnityStartBehaviour Start()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            // As the game's manager extension installs them: the save manager before the processor.
            start.Context.Install(new Link<SaveManager, ISaveManager>(), new Link<ManageableTaskScheduler, IManageableTaskScheduler>(),
                new Link<ABTestManager, IABTestManager>(), new SerializableProcessorManager());
            return start;
        }

        private static void Stop(UnityStartBehaviour start)
        {
            Object.Destroy(start.gameObject);
            start.Context.Dispose();
        }

        [Test]
        public void ManagersAreSavedOnQuitAndLoadedBackOnTheNextStart()
        {
            var first = Start();
            first.Context.Get<IABTestManager>().ActiveABTest = new ActiveABTestDTO { Id = 7, Group = "B" };
            first.GetComponent<UnityApplicationBehaviour>().FireApplicationQuit();
            Stop(first);

            var second = Start();
            Assert.IsNull(second.Context.Get<IABTestManager>().ActiveABTest);
            second.Context.Get<IManageableTaskScheduler>().QueueTask(new LoadModelsTask(second.Context.Injector));
            FrameLoop.Run(5);

            var loaded = second.Context.Get<IABTestManager>().ActiveABTest;
            Assert.AreEqual(7, loaded.Id);
            Assert.AreEqual("B", loaded.Group);
            Stop(second);
        }
    }
}
