/*
 * A reference-type set of eight flags, one per neighbour direction, held as a component value and
 * changed in place.
 */
namespace Match2.System
{
    public class ClayNeighborsModel
    {
        public bool Left;
        public bool Right;
        public bool Top;
        public bool Botton;
        public bool LeftTopCorner;
        public bool RightTopCorner;
        public bool LeftBottomCorner;
        public bool RightBottomCorner;

        public ClayNeighborsModel()
        {
        }
    }
}
