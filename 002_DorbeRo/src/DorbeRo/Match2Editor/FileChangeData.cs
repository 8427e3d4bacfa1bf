/*
 * A serializable pair of version number and date, formatted for display by ToString.
 */
using System;
using UnityEngine;

namespace DorbeRo.Match2Editor
{
  [Serializable]
  public class FileChangeData
  {
    public int Version;
    public DateTime Date;

    public FileChangeData(int version, DateTime date)
    {
      this.Version = version;
      this.Date = date;
    }

    public override string ToString()
    {
      return "Version: " + Version + " Date: " + Date;
    }

  }
}
