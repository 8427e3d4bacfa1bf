// Stand-in for TMPro.TMP_Asset and TMP_FontAsset (TextMesh Pro): a font's material, its character set (a blank font holds printable ASCII; a dynamic one adds what it is asked for) and its fallback fonts.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
        public int hashCode;
        public Material material;
        public int materialHashCode;
    }

    public class TMP_FontAsset : TMP_Asset
    {
        private readonly HashSet<uint> m_Characters = new HashSet<uint>();

        public TMP_FontAsset()
        {
            for (uint c = 32; c < 127; c++) m_Characters.Add(c);
        }

        public AtlasPopulationMode atlasPopulationMode { get; set; } = AtlasPopulationMode.Static;
        public List<TMP_FontAsset> fallbackFontAssetTable { get; set; } = new List<TMP_FontAsset>();
        public List<TMP_FontAsset> fallbackFontAssets { get => fallbackFontAssetTable; set => fallbackFontAssetTable = value; }
        public bool isMultiAtlasTexturesEnabled { get; set; }

        public bool HasCharacter(int character) => m_Characters.Contains((uint)character);

        /// <summary>Whether the font (or, when asked, one of its fallbacks) has the character; a dynamic font may add it.</summary>
        public bool HasCharacter(char character, bool searchFallbacks = false, bool tryAddCharacter = false)
        {
            if (m_Characters.Contains(character)) return true;
            if (tryAddCharacter && atlasPopulationMode == AtlasPopulationMode.Dynamic) { m_Characters.Add(character); return true; }
            if (!searchFallbacks) return false;
            var visited = new HashSet<TMP_FontAsset> { this };
            return HasInFallbacks(character, tryAddCharacter, visited);
        }

        private bool HasInFallbacks(char character, bool tryAddCharacter, HashSet<TMP_FontAsset> visited)
        {
            if (fallbackFontAssetTable == null) return false;
            foreach (var f in fallbackFontAssetTable)
            {
                if (f == null || !visited.Add(f)) continue;
                if (f.HasCharacter(character, false, tryAddCharacter) || f.HasInFallbacks(character, tryAddCharacter, visited)) return true;
            }
            return false;
        }

        public bool HasCharacters(string text)
        {
            foreach (var c in text ?? "") if (!HasCharacter(c)) return false;
            return true;
        }

        public bool TryAddCharacters(string characters)
        {
            foreach (var c in characters ?? "") m_Characters.Add(c);
            return true;
        }

        public void ClearFontAssetData(bool setAtlasSizeToZero = false) => m_Characters.Clear();
    }
}
