/*
 * A static table of hint messages, each with a key, an id that Localize resolves in the Hint
 * category, and a popup name. List order defines a shared index space for GetPopups,
 * GetPopupIndexForKey and GetLocalizationKey, so inserting or reordering entries shifts the index
 * stored for every later entry. Two tag strings mark messages whose localized text needs data
 * inserted at display time. Unknown keys fall back to the removed entry when looking up an index,
 * but make GetMessage throw.
 */
using System.Collections.Generic;
using DorbeRo.Managers;
using ExtensionMethods;

public static class HintLocalization
{
    /// <summary>
    /// HintTrigger replaces these tags in the localized text. HintRuntimeData selects only triggers
    /// whose text contains the runtime tag.
    /// </summary>
    public const string EXTERNAL_DATA_TAG = "<external/>";
    public const string RUNTIME_DATA_TAG  = "<runtime/>";

    public class LocalizationEntry        // <-- Represents an 'entry' in this localization class, don't confuse with a 'tooltip' (or non-existant 'message')
    {
        public string messageKey { get; private set; }
        public string message { get; private set; }
        public string popupName { get; private set; }

        public LocalizationEntry(string messageKey, string message, string popupName)
        {
            // Every stored key gets this prefix, so lookups must pass the full form, e.g.
            // "boostLocked" is stored and searched as "tooltip_boostLocked".
            this.messageKey = "tooltip_" + messageKey;
            this.message = message;
            this.popupName = popupName;
        }
    }

    /// <summary>
    /// Public because HintTrigger uses its key as the default for new triggers.
    /// </summary>
    public static readonly LocalizationEntry defaultMessage = new LocalizationEntry("defaultMessage","Default","Default");
    /// <summary>
    /// Fallback entry whose index GetPopupIndexForKey returns for keys that are no longer listed.
    /// </summary>
    private static readonly LocalizationEntry removedMessage = new LocalizationEntry("removedMessage","Removed","Tooltip deleted");

    /// <summary>
    /// Index positions matter: 0 is default, 1 is removed, 2 is cmpltLvlToRcvRwrd, and so on.
    /// </summary>
    private static readonly List<LocalizationEntry> hintMessages = new List<LocalizationEntry>()
    {                                                   // <-- Parameters: key, message, popup title
        defaultMessage,
        removedMessage,
        new LocalizationEntry("cmpltLvlToRcvRwrd","WinLevel","CompleteLevelForReward"),
        new LocalizationEntry("boostLocked","BeatLevel5","Boost locked"),
        new LocalizationEntry("eraserLocked","BeatLevel7","Eraser locked"),
        new LocalizationEntry("colorMagnetLocked","BeatLevel23","CM locked"),
        new LocalizationEntry("levelAbilityLocked","BeatLevel13","LA locked"),
        new LocalizationEntry("presentLocked","WinLevelForBoost","Present locked"),
        new LocalizationEntry("ImageError","ExternalTag","Image error"),
        new LocalizationEntry("claimRwrd","ClaimPrize","Claim the Reward"),
        new LocalizationEntry("claimLvlRwrd","ClaimLevel","Claim the Reward"),
        new LocalizationEntry("failedLevel","HardLevel","FailedLevel"),
        new LocalizationEntry("commingSoon","ComingSoon","CommingSoon"),
        new LocalizationEntry("tutorial","RuntimeTag","TutorialMessage"),
        new LocalizationEntry("starChest","CollectMore","Star chest"),
        new LocalizationEntry("levelAbility","UseToChargeCompass","LevelAbility"),
        new LocalizationEntry("fullLives","FullLivesAlready","Messages"),
        new LocalizationEntry("looseCrownRush","NotGiveUp","CrownRush"),
        new LocalizationEntry("CrossFireworks","BeatLevel33","CrossFire locked"),
        new LocalizationEntry("RocketMaker","BeatLevel18","RocketMaker locked"),
        new LocalizationEntry("FBMessages","NoMessages","FBMessages"),
        new LocalizationEntry("FBMessagesTryAccept", "FullLives", "FBMessagesTryAccept"),
        new LocalizationEntry("CompassBlast","UseToChargeCompass","CompassBlast"),
        new LocalizationEntry("EmptyPostcard","PassLevels","EmptyPostcard"),
        new LocalizationEntry("SkipFinalization","DoubleTapSkip","SkipFinalization"),
        new LocalizationEntry("HillClimbReward","HintHillClimbReward", "HillClimbChest"),
        new LocalizationEntry("RewardAlreadyEarned","HintAlreadyEarned","RewardAlreadyEarned"),
        new LocalizationEntry("PassLevelNumber","HintPassLevel","PassLevelNumber"),
        new LocalizationEntry("YouAlreadyCompleteThis","HintAlreadyCompleteThis","YouAlreadyCompleteThis"),
        new LocalizationEntry("HintAllLevelsPassed","HintAllLevelsPassed","HintAllLevelsPassed"),
        new LocalizationEntry("YouHaveAskedLives","YouHaveAskedLives","YouHaveAskedLives"),
        new LocalizationEntry("YouHaveSentLives","YouHaveSentLives","YouHaveSentLives")
    };


    /// <summary>
    /// Same length and order as hintMessages, so an array position is also a valid index for
    /// GetLocalizationKey.
    /// </summary>
    public static string[] GetPopups()
    {
        string[] popups = new string[hintMessages.Count];
        for (int i = 0; i < popups.Length; i++)
        {
            popups[i] = hintMessages[i].popupName;
        }
        return popups;
    }

    /// <summary>
    /// Returns on the first exact match. With no match the loop scans every entry, noting where the
    /// removed entry sits, so "tooltip_gone" yields 1.
    /// </summary>
    public static int GetPopupIndexForKey(string targetMessageKey)
    {
        int removedMessageIndex = -1;
        for (int i = 0; i < hintMessages.Count; i++)
        {
            if (hintMessages[i].messageKey.Equals(targetMessageKey)) return i;
            if (hintMessages[i].messageKey.Equals(removedMessage.messageKey)) removedMessageIndex = i;
        }

        // Only reachable when the list has no removed entry at all.
        if (removedMessageIndex == -1)
            throw new KeyNotFoundException("Someone deleted hint for handling deleted hints. That's not funny.");

        return removedMessageIndex;
    }

    /// <summary>
    /// No bounds check; an index outside 0..Count-1 throws from the List indexer.
    /// </summary>
    public static string GetLocalizationKey(int popupIndex)
    {
        return hintMessages[popupIndex].messageKey;
    }

    /// <summary>
    /// Linear search that localizes on every call.
    /// </summary>
    public static string GetMessage(string targetMessageKey)
    {
        foreach (LocalizationEntry entry in hintMessages)
            if (entry.messageKey.Equals(targetMessageKey))
                return entry.message.Localize(LocalesCategory.Hint);

        // Unknown keys throw here, unlike GetPopupIndexForKey, which falls back.
        throw new System.ArgumentOutOfRangeException(targetMessageKey);
    }

    public static bool MessageContainsExternalDataTag(string messageKey)
    {
        // Tests the localized text, so the tag must survive translation for this to return true.
        return GetMessage(messageKey).Contains(EXTERNAL_DATA_TAG);
    }

    public static bool MessageContainsRuntimeDataTag(string messageKey)
    {
        return GetMessage(messageKey).Contains(RUNTIME_DATA_TAG);
    }
}
