// Stand-in for the MainNative plugin (native OS dialogs): a dialog is logged with its buttons and waits; no native dialog shows here, so nothing answers it.
using System;
using UnityEngine;

namespace MainNative
{
    public static class MainNativeController
    {
        public static void ShowDialog(string title, string message, string firstButton, string secondButton, Action<int> callback)
        {
            Debug.Log($"MainNative: dialog \"{title}\": {message} [{firstButton}] [{secondButton}] (no native dialog here)");
        }
    }
}
