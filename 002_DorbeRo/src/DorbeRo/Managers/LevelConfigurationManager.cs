/*
 * Holds whether each of the three boosters is selected, all starting as not selected. Assigning
 * SelectedBooster swaps in a whole new dictionary rather than merging into the existing one.
 */
using System.Collections.Generic;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    public class LevelConfigurationManager : ILevelConfigurationManager
    {
       
        private Dictionary<GeneralItemId, bool> _selectedBoosters = new Dictionary<GeneralItemId, bool>
        {
            {GeneralItemId.BombBooster, false},
            {GeneralItemId.ColorBombBooster, false},
            {GeneralItemId.LineBooster, false}
        }; 
        
        public Dictionary<GeneralItemId, bool> SelectedBooster
        {
            get { return _selectedBoosters; }
            set { _selectedBoosters = value; }
        }
    }
}
