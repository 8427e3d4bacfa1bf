/*
 * Sends the string in data to HintTrigger components above and/or below this object whose message
 * contains the runtime tag. This happens once, on the first Update. A non-negative integer in data
 * is raised by one before sending; any other string goes through unchanged.
 */
using UnityEngine;

public class HintRuntimeData : MonoBehaviour
{
    public enum SendDirection
    {
        Upwards,
        Downwards,
        UpwardsAndDownwards
    }

    public int selectedComponentIndex;
    public int selectedFieldIndex;
    public SendDirection direction;
    public string data;

    private bool _init;

    private void Update()
    {
        // patched as there is no way to pass this data from editor to code
        // since its derived from asset-based selector window
        if (!_init)
        {
            // GetComponentsInParent and GetComponentsInChildren both include this object, so with
            // UpwardsAndDownwards a trigger on this object receives the same value twice.
            if (direction == SendDirection.Upwards || direction == SendDirection.UpwardsAndDownwards)
                SetTriggersData(GetTriggersUpwards());

            if (direction == SendDirection.Downwards || direction == SendDirection.UpwardsAndDownwards)
                SetTriggersData(GetTriggersDownwards());

            // Set after both passes, so the push happens only once per component lifetime.
            _init = true;
        }
    }

    private void SetTriggersData(HintTrigger[] targetTriggers)
    {
        for (int i = 0; i < targetTriggers.Length; i++)
        {
            int level = -1;
            string value = data;
            // Negative numbers and non-numbers pass through as written, e.g. "-1" stays "-1" and
            // "abc" stays "abc".
            if (int.TryParse(data, out level) && level >= 0)
            {
                level = level + 1;
                // Leaves data itself untouched, so every trigger, and each second pass, gets the
                // same value: with two triggers "4" gives "5" for both.
                value = level.ToString();
            }
            targetTriggers[i].SetData(value);
        }
    }

    private HintTrigger[] GetTriggersUpwards()
    {
        return GetRuntimeTriggers(GetComponentsInParent<HintTrigger>());
    }

    private HintTrigger[] GetTriggersDownwards()
    {
        return GetRuntimeTriggers(GetComponentsInChildren<HintTrigger>());
    }

    /// <summary>
    /// Counts matches, then fills an array of exactly that size in the original order. Each test
    /// calls GetMessage, which throws for a trigger with an unknown key.
    /// </summary>
    private HintTrigger[] GetRuntimeTriggers(HintTrigger[] unsortedTriggers)
    {
        int amountOfRuntimeMessages = 0;
        for (int i = 0; i < unsortedTriggers.Length; i++)
            if (HintLocalization.MessageContainsRuntimeDataTag(unsortedTriggers[i].messageKey)) amountOfRuntimeMessages++;

        HintTrigger[] sortedTriggers = new HintTrigger[amountOfRuntimeMessages];
        int sortedIndex = 0;
        for (int i = 0; i < unsortedTriggers.Length; i++)
            if (HintLocalization.MessageContainsRuntimeDataTag(unsortedTriggers[i].messageKey)) sortedTriggers[sortedIndex++] = unsortedTriggers[i];

        return sortedTriggers;
    }
}
