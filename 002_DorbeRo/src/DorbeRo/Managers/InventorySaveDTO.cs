/*
 * Carries the inventory part of a save as a serializable DTO: the stored coin total, a separate
 * visible coin count, the owned boosters and the ids of boosters marked open, plus a text dump for
 * inspection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    
    [Serializable]
    public class InventorySaveDTO : ManagerSaveDTOBase
    {
        public int Coins { get; set; }
        public int VisibleCoins { get; set; }

        public List<BoosterDTO> Boosters { get; set; }
        
        public List<GeneralItemId> OpenBoosters { get; set; }

        /// <summary>
        /// Builds a multi-line dump: a header, both coin counts, then one line per booster and one
        /// per open-booster id, each taken from that item's own ToString.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine(" - Inventory Save - ");
            builder.AppendLine("coins         : " + Coins);
            builder.AppendLine("visible coins : " + VisibleCoins);

            builder.AppendLine(" boosters ");
            foreach (var btr in Boosters)
            {
                builder.AppendLine(btr.ToString());
            }
            
            builder.AppendLine(" open boosters ");
            foreach (var btr in OpenBoosters)
            {
                builder.AppendLine(btr.ToString());
            }
            
            return builder.ToString();
        }
    }
}
