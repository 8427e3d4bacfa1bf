using System;
using System.IO;
using CustomDebugLogger;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Logger
{
    public class DebugLoggerTests
    {
        private static string Capture(Action log)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            // Console.Out is set back even if the log throws; otherwise every later line of the
            // run would land in this writer.
            try { log(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }

        [Test]
        public void ColoredTaggedLineReachesTheConsoleAndARemovedTagPrintsNothing()
        {
            DebugLogger.IsLoggerEnabled = true;
            DebugLogger.IsColorEnabled = true;

            // Line endings are evened to a single \n, so the check holds where the console writes
            // \r\n.
            Assert.AreEqual("[Warning] [Server] <color=#FF0000>hi</color>\n", Capture(() => DebugLogger.W("hi", LogColor.Red, LogTags.Server)).Replace("\r", "").TrimEnd('\n') + "\n");
            // Only the prefix is checked, so the default tag and level hold whatever colour an
            // error gets.
            StringAssert.StartsWith("[Error] [Default] <color=", Capture(() => "boom".LogError()));

            DebugLogger.RemoveTag(LogTags.Camera);
            Assert.AreEqual("", Capture(() => DebugLogger.D("hidden", tag: LogTags.Camera)));
            StringAssert.DoesNotContain("12", PlayerPrefs.GetString("LoggerTags"), "the removed tag is saved as off");
        }

        /// <summary>The logger's switches and the tag, statics, back as a new process has them.</summary>
        [TearDown]
        public void LoggerAsBefore()
        {
            DebugLogger.IsLoggerEnabled = DebugLogger.IsColorEnabled = false;
            // The tag is added back as the tag list is static and its removal was saved to
            // PlayerPrefs.
            DebugLogger.AddTag(LogTags.Camera);
        }
    }
}
