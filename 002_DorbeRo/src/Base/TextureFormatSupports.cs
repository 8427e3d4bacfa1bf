using UnityEngine;

namespace Base
{
    /// <summary>
    /// Which compressed texture formats the device reads, as BundleRuntimeUtils asks to pick the
    /// bundles' texture subtarget.
    /// </summary>
    public static class TextureFormatSupports
    {
        public static bool ASTC => SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4);
        public static bool ATC => SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8);
        public static bool DXT => SystemInfo.SupportsTextureFormat(TextureFormat.DXT5);
        public static bool PVRTC => SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4);
        public static bool ETC2 => SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8);
    }
}
