/*
 * Saves one flag through ManagerSaveDTOBase saying whether progress is in conflict, and prints it
 * as two lines for logs.
 */
using System;
using System.Text;

namespace DorbeRo.DTO.Conflict
{
  [Serializable]
  public class ConflictSaveDTO : DorbeRo.Managers.ManagerSaveDTOBase
  {
    public bool IsProgressConflicted { get; set; }


    public override string ToString()
    {
      var sb = new StringBuilder();

      sb.AppendLine(" - Conflict Save - ");
      sb.AppendLine("is progress conflicted : " + IsProgressConflicted);
      
      return sb.ToString();
    }
  }
}
