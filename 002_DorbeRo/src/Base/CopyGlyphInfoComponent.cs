/*
 * Inspector data holding one main TextMeshPro font asset plus groups of extra font assets, each
 * group wrapped so Unity can serialize it.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;

namespace Base
{
    public class CopyGlyphInfoComponent : MonoBehaviour
    {
        public List<FontAssetWrapper> _additionalAsset;
        public TMP_FontAsset _mainAsset;
    }

    [Serializable]
    public class FontAssetWrapper
    {
        public List<TMP_FontAsset> Fonts;
    }
}
