/*
 * Serializable snapshot of the game manager's persisted values, with a ToString that renders them
 * as a multi-line text block.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DorbeRo.Managers
{
	[Serializable]
	public class GameSaveDTO : ManagerSaveDTOBase
	{
	    public int NoMoreLivesShowForLevelSequence { get; set; }

	    public List<Locations> EventsAvailabilities { get;set;}
        
		public bool IsFirstRewardDispatched { get; set; }

        /// <summary>
        /// Each location gets its own line between the header and the flag line. A null
        /// EventsAvailabilities makes the foreach throw.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            
            stringBuilder.AppendLine(" - Game Save - ");
            stringBuilder.AppendLine("no more lives show for level sequence : " + NoMoreLivesShowForLevelSequence);
            stringBuilder.AppendLine();

            stringBuilder.AppendLine(" events availabilities ");
            foreach (Locations eventsAvailability in EventsAvailabilities)
            {
                stringBuilder.AppendLine(eventsAvailability.ToString());
            }
            stringBuilder.AppendLine();

            stringBuilder.AppendLine("is first reward dispatched : " + IsFirstRewardDispatched);

            return stringBuilder.ToString();
        }
    }
}
