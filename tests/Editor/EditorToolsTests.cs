using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using TelreVex.Wonderland;
using TMPro;
using UnityEngine;

namespace Tests.Editor
{
    public class EditorToolsTests
    {
        /// <summary>
        /// Finds only fields the runtime type itself declares or inherits publicly; a private field
        /// of a base class gives null and the cast or GetValue throws.
        /// </summary>
        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        [Test]
        public void BankEditorSavesItsProductsAndLoadsThemBack()
        {
            var editor = new GameObject("BankEditor").AddComponent<BankEditor>();
            FrameLoop.Run(1);
            editor.OnClickAddPack();
            var views = Get<List<BankProductEditorView>>(editor, "_productBundleViewList");
            var view = views[0];
            var title = Get<TMP_InputField>(view, "_inputTitle");
            // The padding checks that end-edit trims the title: " Coins pack " is loaded back as
            // "Coins pack".
            title.text = " Coins pack ";
            view.OnInputFieldEndEdit(title);
            view.OnClickAddCoins();
            var stuffView = Object.FindObjectOfType<BankProductStuffEditorView>();
            Get<TMP_InputField>(stuffView, "_inputQuantity").text = "500";
            stuffView.OnInputFieldEndEdit();
            editor.OnClickSave();

            // The bundle added after the save stays when loading, so the list ends with 3 views:
            // the pack, the bundle and the loaded pack last.
            editor.OnClickAddBundle();
            editor.OnClickLoad();
            FrameLoop.Run(1);

            var loaded = views[views.Count - 1].BankProductItem;
            Assert.AreEqual(3, views.Count);
            Assert.AreEqual(BankProductItem.EType.Pack, loaded.Type);
            Assert.AreEqual("Coins pack", loaded.Title);
            Assert.AreEqual(500, loaded.StuffList[0].Quantity);
            // One save gives the version text "v 1".
            Assert.AreEqual("v 1", Get<TextMeshProUGUI>(editor, "_textVersion").text);
            Object.Destroy(editor.gameObject);
        }
    }
}
