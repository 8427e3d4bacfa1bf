/*
 * Level number and target list for the targets panel; Targets starts as an empty list.
 */
using System.Collections.Generic;

namespace DorbeRo.VO
{
    public class LevelTargetsVO : BaseDataVO
    {
        public int Level;
        public List<TargetElementDataVO> Targets = new List<TargetElementDataVO>();
    }
}
