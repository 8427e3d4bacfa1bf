/*
 * Serializable snapshot of the hill-climb lives count and the time the next life is due, with a
 * readable ToString.
 */
using System;
using System.Text;
using DorbeRo.Managers;

namespace Traveling.HillClimb
{
	[Serializable]
	public class HillClimbLivesSaveDTO : ManagerSaveDTOBase
	{
		public int LivesCount { get; set; }

		public DateTime NewLifeReceiveTime { get; set; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            
            stringBuilder.AppendLine(" - Hill Climb Lives Save - ");
            stringBuilder.AppendLine("lives count : " + LivesCount);
            // The time uses DateTime's default formatting for the current culture.
            stringBuilder.AppendLine("new life receive time : " + NewLifeReceiveTime);
            
            return stringBuilder.ToString();
        }
    }
}
