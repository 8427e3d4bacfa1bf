using System.Linq;
using Base.UI;
using DorbeRo.Managers;
using MVC.Unity;
using UnityEngine;

namespace Tests
{
    /// <summary>A start of the game as the player makes it, and its quit, for tests that start it more than once.</summary>
    public static class GameStarts
    {
        /// <summary>A new user's start (no saves), the binary configs handed in as objects that configure may change first.</summary>
        public static BaseStartBehaviour StartAsNewUser(System.Action<BinaryConfigs> configure = null)
        {
            if (System.IO.Directory.Exists(DorbeRo.Constants.CommonConstants.ModelsStoreFolder))
                System.IO.Directory.Delete(DorbeRo.Constants.CommonConstants.ModelsStoreFolder, true);
            PlayerPrefs.DeleteAll();
            return StartWithSaves(configure);
        }

        /// <summary>A start of a player back (the saves of an earlier start's quit kept), the binary configs handed in as objects.</summary>
        public static BaseStartBehaviour StartWithSaves(System.Action<BinaryConfigs> configure = null)
        {
            // As in a new process: the privacy checker's static accept event holds no handler of an earlier start's.
            typeof(DorbeRo.Traveling.Initialize.PrivacyPolicyChecker).GetField("OnAccept", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, (System.Action)(() => { }));
            // As in a new process: no store is set up yet for the purchasing manager (it keeps the store's controller statically).
            foreach (var store in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(DorbeRo.Managers.Purchasing.PurchasingManager).GetField(store, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            return Player.Program.MakeStartScene(root => { var configs = root.AddComponent<BinaryConfigs>(); configure?.Invoke(configs); }).GetComponent<BaseStartBehaviour>();
        }

        /// <summary>A new user's start, its privacy dialog accepted, run into the main state (the map).</summary>
        public static BaseStartBehaviour StartIntoMain(System.Action<BinaryConfigs> configure = null)
        {
            var start = StartAsNewUser(configure);
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            var flow = start.Context.Get<IInitializationStateFlowManager>();
            NUnit.Framework.Assert.IsTrue(RunUntil(() => flow.State >= InitializationFlowStates.ChangeStateToMain));
            return start;
        }

        /// <summary>Frames until done, for at most ten seconds of the clock (the game's server calls and its waits run on it).</summary>
        public static bool RunUntil(System.Func<bool> done)
        {
            var deadline = System.DateTime.UtcNow.AddSeconds(10);
            while (!done() && System.DateTime.UtcNow < deadline) FrameLoop.Step();
            return done();
        }

        /// <summary>The start quits (none when a start broke off before its start object was made), then, even when its quit throws, every
        /// root object goes, as at the process's end: the start's and those the game made (the board's, the map's, its pools).</summary>
        public static void Stop(BaseStartBehaviour start)
        {
            try
            {
                start?.GetComponent<UnityApplicationBehaviour>().FireApplicationQuit();
                start?.Context.Dispose();
            }
            finally
            {
                foreach (var transform in Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null)) Object.Destroy(transform.gameObject);
                FrameLoop.Step();
            }
        }

        /// <summary>As a new install: what a quit leaves for the next start (the saved models, the privacy policy's consent) gone, and the
        /// localization's language, a static that outlives a start here, back to the table's first. A test that quits or changes the language
        /// leaves none of it behind.</summary>
        public static void ForgetSaves()
        {
            foreach (var file in new[] { DorbeRo.Constants.CommonConstants.ModelsStorePath, DorbeRo.Constants.CommonConstants.ModelsStoreFolder + "pp" })
                if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
            I2.Loc.LocalizationManager.CurrentLanguage = I2.Loc.LocalizationManager.GetAllLanguages()[0];
        }
    }
}
