/*
 * Static logger that filters messages by tag. The static constructor installs one console output
 * and restores the allowed tag list from PlayerPrefs, where it is stored as JSON; AddTag and
 * RemoveTag edit that list and write it back straight away. D, W and E pass their severity to Log,
 * which drops any message whose tag is not in the list and otherwise sends "[Tag] message" to
 * every output. When nothing has been saved, no tag is allowed, so all logging stays silent until
 * a tag is added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using CustomDebugLogger;

public static class Logger
{
    #region Variables

    private const string LOGGER_TAGS_CONFIG_NAME = "LOGGER_TAGS";

    public const string LOG_TAG_FORMAT_STRING = "[{0}] {1}\n";


    private static readonly List<ILoggerOutput> _outputs;
    private static readonly List<LogTags> _tags;

    #endregion Variables

    #region Constructors

    static Logger()
    {
        _outputs = new List<ILoggerOutput>()
        {
            new ConsoleLoggerOutput()
        };
        _tags = new List<LogTags>();
        // Runs after both lists exist, because LoadTags fills _tags in place.
        LoadTags();
    }

    #endregion Constructors

    #region Public methods

    /// <summary>
    /// Adds the tag.
    /// </summary>
    /// <param name="tag">The tag.</param>
    public static void AddTag(LogTags tag)
    {
        // A tag already present is not added again, so one RemoveTag disallows it.
        if (!_tags.Contains(tag))
            _tags.Add(tag);
        // Saves even when the tag was already present and nothing changed.
        SaveChanges();
    }

    /// <summary>
    /// Removes the tag.
    /// </summary>
    /// <param name="tag">The tag.</param>
    public static void RemoveTag(LogTags tag)
    {
        // Removing a tag that is absent changes nothing but still rewrites the saved value.
        _tags.Remove(tag);
        SaveChanges();
    }

    /// <summary>
    /// Determines whether tag allowable.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <returns>
    /// 	<c>true</c> if tag allowable; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsTagAllowable(LogTags tag)
    {
        return _tags.Contains(tag);
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Loads the tags.
    /// </summary>
    private static void LoadTags()
    {
        var tagsString = PlayerPrefs.GetString(LOGGER_TAGS_CONFIG_NAME);
        // A missing or empty PlayerPrefs entry leaves the list empty, which means every tag is
        // filtered out.
        if (!string.IsNullOrEmpty(tagsString))
        {
            _tags.Clear();
            _tags.AddRange(JsonConvert.DeserializeObject<List<LogTags>>(tagsString));
        }
    }

    /// <summary>
    /// Saves the changes.
    /// </summary>
    private static void SaveChanges()
    {
        var str = JsonConvert.SerializeObject(_tags);
        PlayerPrefs.SetString(LOGGER_TAGS_CONFIG_NAME, str);
    }

    #endregion Private methods

    public static void D(LogTags logTag, string msg)
    {
        Log(LogTypes.Debug, logTag, msg);
    }

    public static void W(LogTags logTag, string msg)
    {
        Log(LogTypes.Warning, logTag, msg);
    }

    public static void E(LogTags logTag, string msg)
    {
        Log(LogTypes.Error, logTag, msg);
    }

    private static void Log(LogTypes type, LogTags logTag, string msg, object args = null)
    {
        // Uses the same membership test as IsTagAllowable.
        if (!IsAvailablePlaces(logTag))
        {
            return;
        }
        var sBuilder = new StringBuilder();
        // For example, tag Basic with "hi" gives "[Basic] hi\n"; every message carries that
        // trailing newline.
        sBuilder.Append(string.Format(LOG_TAG_FORMAT_STRING, logTag.ToString(), msg));
        var msgFormat = sBuilder.ToString();
        foreach (var output in _outputs)
        {
            output.LogMessage(type, msgFormat);
        }
    }

    private static bool IsAvailablePlaces(LogTags logTag)
    {
        return _tags.Contains(logTag);
    }
}
