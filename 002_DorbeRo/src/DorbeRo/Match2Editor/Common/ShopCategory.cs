/*
 * Shop categories with explicit int values, so reordering declarations keeps their numbers.
 */
namespace DorbeRo.Match2Editor.Common
{
    public enum ShopCategory : int
    {
        General = 0,
        Wardrobe = 1,
        BakeryCustomization = 2
    }
}
