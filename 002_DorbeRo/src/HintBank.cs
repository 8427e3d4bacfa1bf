/*
 * A ScriptableObject asset that maps hint types to prefabs and keeps at most one hint on screen,
 * with a one-slot queue. ViewHintWithMessage shows the request at once when idle. Otherwise it
 * stores the request in quedHint, replacing any request already waiting there. When the shown Hint
 * raises HintDisable, the handler clears the current entry and promotes the queued one. Each bank
 * entry reuses a single spawned instance per prefab, reactivating it instead of instantiating
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class HintBank : ScriptableObject
{
    [Serializable]
    public class BankEntry
    {
        public Hint hintPrefab;
        public Hint hintSpawnedInstance;

        /// <summary>
        /// Instantiates the prefab only the first time, or after the instance was destroyed, since
        /// Unity's == reports destroyed objects as null. Later calls just reactivate the same
        /// object.
        /// </summary>
        public Hint GetWorkingInstace()
        {
            if (hintSpawnedInstance == null)
                hintSpawnedInstance = Instantiate(hintPrefab);
            else if (!hintSpawnedInstance.gameObject.activeSelf)
                hintSpawnedInstance.gameObject.SetActive(true);
            return hintSpawnedInstance;
        }
    }


    public class QueEntry
    {
        public BankEntry bankEntry;
        public HintType hintType;
        public string messageKey;
        public string messageToDisplay;
        /// <summary>
        /// Only the three-argument constructor keeps this 2.5 s default; the other two overwrite
        /// it.
        /// </summary>
        public float hintDuration = 2.5f;
        public float yOffset;
        public bool iSkip;
        public bool blockUI;

        public QueEntry(BankEntry bankEntry, string messageKey, string messageToDisplay)
        {
            this.bankEntry = bankEntry;
            this.messageKey = messageKey;
            this.messageToDisplay = messageToDisplay;
        }

        public QueEntry(BankEntry bankEntry, HintType hintType, string messageKey, string messageToDisplay, float hintDuration, float yOffset, bool iSkip, bool blockUI)
        {
            this.bankEntry = bankEntry;
            this.hintType = hintType;
            this.messageKey = messageKey;
            this.messageToDisplay = messageToDisplay;
            this.hintDuration = hintDuration;
            this.yOffset = yOffset;
            this.iSkip = iSkip;
            this.blockUI = blockUI;
        }

        public QueEntry(BankEntry bankEntry, string messageKey, string messageToDisplay, float hintDuration)
        {
            this.bankEntry = bankEntry;
            this.messageKey = messageKey;
            this.messageToDisplay = messageToDisplay;
            this.hintDuration = hintDuration;
        }
    }

    /// <summary>
    /// Searched in list order by FindBankEntryOfType, so the first entry whose prefab has the
    /// requested type wins.
    /// </summary>
    [SerializeField] private List<BankEntry> hints = new List<BankEntry>();

    /// <summary>
    /// Null means no hint is showing; quedHint holds at most one waiting request.
    /// </summary>
    private QueEntry currentHint;
    private QueEntry quedHint;

    public Hint ViewHintWithMessage(HintType hintType, string messageKey, string messageToDisplay,
                                    float hintDuration, float yOffset = 0, bool isSkip = true, bool blockUI = true)
    {
        if (currentHint == null)
            currentHint = new QueEntry(FindBankEntryOfType(hintType), hintType, messageKey, messageToDisplay, hintDuration, yOffset, isSkip, blockUI);
        else
        {
            // Uses Contains, so a key that is only a substring of the current key also counts as
            // already displayed and is dropped.
            if (TargetMessageIsAlreadyDisplayed(messageKey))
                return null;

            // Returns null both when queuing and when dropping, so callers get a Hint only for an
            // immediate show.
            quedHint = new QueEntry(FindBankEntryOfType(hintType), hintType, messageKey, messageToDisplay, hintDuration, yOffset, isSkip, blockUI);
            return null;
        }
        return SpawnCurrent();
    }

    private Hint SpawnCurrent()
    {
        var freshHint = currentHint.bankEntry.GetWorkingInstace();
        freshHint.IsSkip = currentHint.iSkip;
        freshHint.BlockUI = currentHint.blockUI;
        freshHint.ShowMessage(currentHint);
        // Subscribes on every spawn; the handler unsubscribes itself, so a reused instance does
        // not collect duplicate handlers as long as each show ends in a disable.
        freshHint.HintDisable += HintDisableHandler;
        SoundManager.Instance.PlaySfxSound("hint_sound_a");
        return freshHint;
    }

    private BankEntry FindBankEntryOfType(HintType hintType)
    {
        for (int i = 0; i < hints.Count; i++)
            if (hints[i].hintPrefab.type == hintType)
                return hints[i];

        throw new Exception("No hints of '" + hintType.ToString().ToUpper() + "' type in HintBank");
    }

    private bool TargetMessageIsAlreadyDisplayed(string targetMessageKey)
    {
        // Substring test: with current key "tooltip_boostLocked", the key "tooltip_boost" returns
        // true.
        return currentHint != null && currentHint.messageKey.Contains(targetMessageKey);
    }

    private void HintDisableHandler(Hint sender)
    {
        sender.HintDisable -= HintDisableHandler;
        if (sender == currentHint.bankEntry.hintSpawnedInstance)
        {
            // Without this, when nothing is queued the bank would stay busy, and every later
            // request would go to quedHint and never show.
            currentHint = null; // <-- It's here for a reason

            if (quedHint != null)
            {
                // Copies the queued request but looks its bank entry up again by type.
                currentHint = new QueEntry(FindBankEntryOfType(quedHint.hintType), quedHint.hintType, quedHint.messageKey, quedHint.messageToDisplay, quedHint.hintDuration, quedHint.yOffset, quedHint.iSkip, quedHint.blockUI);
                SpawnCurrent();
                quedHint = null;
            }
        }
        else
            throw new Exception("Hold right there, criminal scum. Disabled hint was not meant to exist in the first place!");
    }
}
