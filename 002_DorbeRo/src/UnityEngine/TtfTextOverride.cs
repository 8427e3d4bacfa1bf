/*
 * Legacy UGUI Text that also implements IText, mapping TMP-style word wrapping and alignment onto
 * Text properties so it can stand in for a TMP component. Text assigned to it may be cut to fit
 * TrimAtWidth with a trailing ellipsis, using a binary search over prefix lengths. Results can be
 * cached under TrimCachingKey, and rect size changes are passed to OnRectDimensionsChanged
 * subscribers.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public class TtfTextOverride : Text, IText
    {
        private const string Ellipsis = "...";
        private const string CachingKeySeparator = "::";

        public event Action OnRectDimensionsChanged
        {
            add { _rectangleChangeListener.Add(value); }
            remove { _rectangleChangeListener.Remove(value); }
        }

        private readonly OneListener _rectangleChangeListener = new OneListener();

        /// <summary>
        /// Width limit in the units returned by GetPreferredWidth; a value of zero or less turns
        /// trimming off.
        /// </summary>
        public int TrimAtWidth;
        /// <summary>
        /// When this is null or empty, trim results are neither read from nor written to the shared
        /// cache.
        /// </summary>
        public string TrimCachingKey;

        private string GetCachingKey(string text)
        {
            return TrimCachingKey + CachingKeySeparator + text;
        }

        public override string text
        {
            get
            {
                return base.text; 
            }

            set
            {
                string trimmed;
                // A cache hit skips measuring entirely, so the stored result is reused even if the
                // width or font settings have changed since it was computed.
                if (!string.IsNullOrEmpty(TrimCachingKey)
                   && _trimCache.TryGetValue(GetCachingKey(value), out trimmed))
                {
                    base.text = trimmed;
                    return;
                }

                // Trims only when the full text is too wide and the ellipsis alone fits; otherwise
                // the text is kept whole, even if it overflows.
                if (TrimAtWidth > 0 && GetPreferredWidth(value) > TrimAtWidth && GetPreferredWidth(Ellipsis) <= TrimAtWidth)
                {
                    int min = 0;
                    int max = value.Length;

                    // The loop keeps two facts true: a prefix of length min plus the ellipsis
                    // fits, and a prefix of length max does not. For a 10-character text: mid 5
                    // fits so min becomes 5, mid 7 fails so max becomes 7, mid 6 fits so min
                    // becomes 6. The loop then stops and keeps six characters plus the ellipsis.
                    while (min + 1 < max)
                    {
                        int mid = (min + max) / 2;
                        if (GetPreferredWidth(value.Substring(0, mid) + Ellipsis) <= TrimAtWidth)
                        {
                            min = mid;
                        }
                        else
                        {
                            max = mid;
                        }
                    }

                    trimmed = value.Substring(0, min) + Ellipsis;
                }
                else
                {
                    trimmed = value;
                }

                if (!string.IsNullOrEmpty(TrimCachingKey))
                {
                    // Untrimmed results are cached too, so assigning the same text again skips
                    // measuring.
                    _trimCache[GetCachingKey(value)] = trimmed;
                }

                base.text = trimmed;
            }
        }

        public bool enableWordWrapping
        {
            get
            {
                return horizontalOverflow == HorizontalWrapMode.Wrap;
            }

            set
            {
                horizontalOverflow = value ? HorizontalWrapMode.Wrap : HorizontalWrapMode.Overflow;
            }
        }

        public new TextAlignmentOptions alignment
        {
            get
            {
                // Every TextAnchor value has its own case here. In the setter, TMP options outside
                // these nine fall back to MiddleCenter and so read back as Center.
                switch (base.alignment)
                {
                    case TextAnchor.LowerLeft: return TextAlignmentOptions.BottomLeft;
                    case TextAnchor.LowerCenter: return TextAlignmentOptions.Bottom;
                    case TextAnchor.LowerRight: return TextAlignmentOptions.BottomRight;

                    case TextAnchor.UpperLeft: return TextAlignmentOptions.TopLeft;
                    case TextAnchor.UpperCenter: return TextAlignmentOptions.Top;
                    case TextAnchor.UpperRight: return TextAlignmentOptions.TopRight;

                    case TextAnchor.MiddleLeft: return TextAlignmentOptions.Left;
                    case TextAnchor.MiddleCenter: return TextAlignmentOptions.Center;
                    case TextAnchor.MiddleRight: return TextAlignmentOptions.Right;
                    default: return TextAlignmentOptions.Center;
                }
            }
            set
            {
                switch (value)
                {
                    case TextAlignmentOptions.BottomLeft: base.alignment = TextAnchor.LowerLeft; break;
                    case TextAlignmentOptions.Bottom: base.alignment = TextAnchor.LowerCenter; break;
                    case TextAlignmentOptions.BottomRight: base.alignment = TextAnchor.LowerRight; break;

                    case TextAlignmentOptions.TopLeft: base.alignment = TextAnchor.UpperLeft; break;
                    case TextAlignmentOptions.Top: base.alignment = TextAnchor.UpperCenter; break;
                    case TextAlignmentOptions.TopRight: base.alignment = TextAnchor.UpperRight; break;

                    case TextAlignmentOptions.Left: base.alignment = TextAnchor.MiddleLeft; break;
                    case TextAlignmentOptions.Center: base.alignment = TextAnchor.MiddleCenter; break;
                    case TextAlignmentOptions.Right: base.alignment = TextAnchor.MiddleRight; break;
                    default: base.alignment = TextAnchor.MiddleCenter; break;
                }
            }
        }

        public float GetPreferredWidth(string s)
        {
            // Measured with zero extents so no rect size limits the width, then divided by
            // pixelsPerUnit to remove canvas scaling.
            return cachedTextGeneratorForLayout.GetPreferredWidth(s, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            // Subscribers are notified after the base class has handled the size change.
            _rectangleChangeListener.Invoke();
        }

        /// <summary>
        /// Static, so cached trims are shared by every TtfTextOverride instance.
        /// </summary>
        private static Dictionary<string, string> _trimCache = new Dictionary<string, string>();
    }
}
