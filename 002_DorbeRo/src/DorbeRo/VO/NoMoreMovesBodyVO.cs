/*
 * Data type for the no-more-moves body; it adds no fields to BaseDataVO.
 */
namespace DorbeRo.VO
{
    public class NoMoreMovesBodyVO : BaseDataVO
    {
        public NoMoreMovesBodyVO() { }
    }
}
