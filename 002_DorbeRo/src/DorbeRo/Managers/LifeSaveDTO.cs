/*
 * A serializable snapshot of the lives state that LivesManager builds in GetSaveDTO and reads back
 * in ApplySaveDTO: the current count, when the next life arrives, and when unlimited lives end.
 */
using System;
using System.Text;

namespace DorbeRo.Managers
{
    [Serializable]
    public class LifeSaveDTO : ManagerSaveDTOBase
    {
        public int LivesCount { get; set; }
        public DateTime NewLifeReceiveTime { get; set; }
        public DateTime UnlimLivesEndTime { get; set; }

        /// <summary>
        /// Produces a multi-line text dump with a header and one field per line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" - Life Save - ");
            sb.AppendLine("lives count : " + LivesCount);
            sb.AppendLine("new life receive time : " + NewLifeReceiveTime);
            sb.AppendLine("unlim lives end time : " + UnlimLivesEndTime);
            return sb.ToString();
        }
    }
}
