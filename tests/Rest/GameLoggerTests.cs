using System;
using System.IO;
using CustomDebugLogger;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Rest
{
    public class GameLoggerTests
    {
        private static string Capture(Action log)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { log(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }

        [Test]
        public void TaggedLinePassesOnlyWhileItsTagIsOnAndTheTagsAreSaved()
        {
            // Removed first, so the hidden line holds whatever tags earlier runs saved.
            global::Logger.RemoveTag(LogTags.Acts);
            Assert.AreEqual("", Capture(() => global::Logger.E(LogTags.Acts, "hidden")));

            global::Logger.AddTag(LogTags.Acts);
            StringAssert.Contains("[Acts] shown", Capture(() => global::Logger.E(LogTags.Acts, "shown")));
            // This logger saves its tags by their int values under LOGGER_TAGS.
            StringAssert.Contains(((int)LogTags.Acts).ToString(), PlayerPrefs.GetString("LOGGER_TAGS"));
            // Set back off, as the saved tags outlive the test.
            global::Logger.RemoveTag(LogTags.Acts);
        }
    }
}
