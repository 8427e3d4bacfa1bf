/*
 * Sets up which channels the shared MVC log writes to, either from fixed presets or from a text
 * file that holds one Channel name per line. The two Init methods set the log header and rebuild
 * the channel list in code. LoadConfiguration replaces that list with the names read from the
 * file. SaveConfigurationLog writes the current list back to the same file in the same format.
 */
using System;
using System.IO;
using Match2.Services;
using Match2.Utilities;
using UnityEngine;

namespace Match2
{
    public static class Match2LoggerExtension
    {
        /// <summary>
        /// This is appended to Application.dataPath, so the file sits in a Library folder beside
        /// the data folder, not inside it.
        /// </summary>
        private const string _pathLog = "/../Library/MatchLog.txt";

        public static void Match2Init()
        {
            global::MVC.Log.Header = "Match2";
            // This leaves the channel list empty.
            global::MVC.Log.Channels.Clear();
        }

        public static void RenovationInit()
        {
            global::MVC.Log.Header = "Renovation";
            global::MVC.Log.Channels.Clear();
            global::MVC.Log.Channels.Add(Channel.Exceptions);

            foreach (Channel mvcChannel in EnumUtils.GetValues<Channel>())
            {
                global::MVC.Log.Channels.Add(mvcChannel);
            }


            foreach (Channel mvcChannel in EnumUtils.GetValues<Channel>())
            {
                global::MVC.Log.Channels.Add(mvcChannel);
            }
        }

        /// <summary>
        /// The result is true only when the file exists and every line parses. A file that exists
        /// but is empty also gives true and leaves the current channels unchanged.
        /// </summary>
        public static bool LoadConfiguration()
        {
            string fileName = Application.dataPath + _pathLog;

            if (File.Exists(fileName))
            {
                try
                {
                    var lines = File.ReadAllLines(fileName);

                    if (lines.Length > 0)
                    {
                        // The list is cleared before any line is parsed. If a later line is not a
                        // Channel name, the list is left holding only the lines parsed before it.
                        global::MVC.Log.Channels.Clear();
                    }

                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Enum.Parse needs an exact Channel name. An unknown name or a blank line
                        // throws, which ends up in the catch below.
                        var channel = (Channel) Enum.Parse(typeof(Channel), lines[i]);

                        if (!global::MVC.Log.Channels.Contains(channel))
                        {
                            global::MVC.Log.Channels.Add(channel);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                    return false;
                }

                return true;
            }

            return false;
        }

        private static void SaveConfigurationLog()
        {
            string fileName = Application.dataPath + _pathLog;


            var allLines = new string[global::MVC.Log.Channels.Count];

            for (int i = 0; i < global::MVC.Log.Channels.Count; i++)
            {
                // Each channel is written by its enum name, which is the form that
                // LoadConfiguration parses back.
                allLines[i] = global::MVC.Log.Channels[i].ToString();
            }

            File.WriteAllLines(fileName, allLines);
        }
    }
}
