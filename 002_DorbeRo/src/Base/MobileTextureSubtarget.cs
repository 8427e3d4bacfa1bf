/*
 * Mobile texture compression targets: Generic plus the DXT, PVRTC, ATC, ETC2 and ASTC formats.
 */
namespace Base
{
    public enum MobileTextureSubtarget
    {
        Generic,
        DXT,
        PVRTC,
        ATC,
        ETC2,
        ASTC
    }
}
