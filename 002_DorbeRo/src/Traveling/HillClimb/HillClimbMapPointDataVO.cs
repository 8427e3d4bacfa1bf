/*
 * Data for a single map point: its zero-based index.
 */
using DorbeRo.VO;

namespace Traveling.HillClimb
{
    public class HillClimbMapPointDataVO : BaseDataVO
    {
        public int pointNumber;
    }
}
