/*
 * Maps an element type to a TypeStar category with a static switch. Regular and SuperCell map to
 * RegularElement, both line types to Rocket, Bomb to Bomb, ColorBomb to ColorCompas, and the three
 * drop-style types to DropElement. Every other type falls back to Bomb.
 */
using Match2.Data;

namespace Match2.Services
{
    public class TypeStarHelper
    {

        public TypeStarHelper()
        {
            
        }

        public static TypeStar GetStarPoints(ElementTypes type)
        {
            switch (type)
            {
                case ElementTypes.Regular:
                case ElementTypes.SuperCell:
                    return TypeStar.RegularElement;
                case ElementTypes.LineVert:
                case ElementTypes.LineHor:
                    return TypeStar.Rocket;
                case ElementTypes.Bomb:
                    return TypeStar.Bomb;
                case ElementTypes.ColorBomb:
                    return TypeStar.ColorCompas;
                case ElementTypes.DropElement:
                case ElementTypes.BigDropElement:
                case ElementTypes.Ufo:
                    return TypeStar.DropElement;
                default:
                    return TypeStar.Bomb;
            }
        }
    }
}
