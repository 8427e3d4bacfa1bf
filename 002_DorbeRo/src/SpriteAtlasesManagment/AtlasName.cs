/*
 * Sprite atlas names; Default is zero, the value of an unset field.
 */
namespace SpriteAtlasesManagment
{
    public enum AtlasName
    {
        Default,
        FlagIcons,
        Halloween,
        BuddhaShrine,
        Christmas
    }  
}
