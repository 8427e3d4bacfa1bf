/*
 * Two serializable enums, an editor window choice and a target platform, both implicitly numbered
 * from zero.
 */
using System;

namespace DTDEditor
{
    [Serializable]
    public enum DTDEditorWindow
    {
        Choise,
        Analytics,
        Notifications,
    }

    [Serializable]
    public enum DTDPlatform
    {
        Android,
        iOS,
        MacOS,
        Windows,
        WebGL,
        WinStore,
    }
}
