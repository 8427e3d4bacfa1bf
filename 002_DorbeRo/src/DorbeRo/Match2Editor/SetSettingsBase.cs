using System.Collections.Generic;
using UnityEngine;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Something the editor's selected item can be put on (a field cell, a drop column); it keeps
    /// the items placed on it.
    /// </summary>
    public abstract class SetSettingsBase : MonoBehaviour
    {
        public List<PreferencesTakeItemBase> preferences = new List<PreferencesTakeItemBase>();

        public abstract void AddSettings(PreferencesTakeItemBase selectItem, bool setColor);
    }
}
