/*
 * Text abstraction with TextMeshPro alignment, word wrapping and preferred-width measurement, plus
 * a switcher type with Default, ForceTtf and ForceTmp options.
 */
using TMPro;

namespace UnityEngine
{
    public enum TextSwitcherType
    {
        Default,
        ForceTtf,
        ForceTmp
    }

    public interface IText
    {
        string text { get; set; }
        bool enableWordWrapping { get; set; }
        TextAlignmentOptions alignment { get; set; }

        float GetPreferredWidth(string s);
    }
}
