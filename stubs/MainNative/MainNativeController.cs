// Stand-in for the MainNative plugin (native OS dialogs): a dialog is logged and shown as a root object with its title, message and two buttons; clicking a button (the player's click) answers with its index, 0 for the first and 1 for the second.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MainNative
{
    public static class MainNativeController
    {
        public static void ShowDialog(string title, string message, string firstButton, string secondButton, Action<int> callback)
        {
            Debug.Log($"MainNative: dialog \"{title}\": {message} [{firstButton}] [{secondButton}]");
            var dialog = new GameObject("NativeDialog");
            AddText(dialog, "Title", title);
            AddText(dialog, "Message", message);
            AddButton(dialog, firstButton, 0, callback);
            AddButton(dialog, secondButton, 1, callback);
        }

        private static GameObject AddText(GameObject dialog, string name, string text)
        {
            var child = new GameObject(name);
            child.transform.SetParent(dialog.transform, false);
            child.AddComponent<Text>().text = text;
            return child;
        }

        private static void AddButton(GameObject dialog, string text, int index, Action<int> callback)
        {
            var button = AddText(dialog, text, text).AddComponent<Button>();
            button.onClick.AddListener(() =>
            {
                UnityEngine.Object.Destroy(dialog);
                callback?.Invoke(index);
            });
        }
    }
}
