/*
 * Carries the candidate next-episode ids into the window; after the window closes, it holds
 * whether one was chosen and which id.
 */
using System.Collections.Generic;
using Base.Managers;

namespace Traveling.UI.Windows
{
  public class ChangeEpisodeData : WindowData
  {
    public List<string> NextEpisodesIds
    {
      get;
      set;
    }

    public bool IsNewEpisodeSelected
    {
      get;
      set;
    }

    public string SelectedEpisodeId
    {
      get;
      set;
    }

    public ChangeEpisodeData()
    {

    }
  }
}
