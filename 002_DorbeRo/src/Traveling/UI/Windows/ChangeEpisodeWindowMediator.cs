/*
 * Runs the change-episode window. Mediate sets the title and one or two buttons from
 * NextEpisodesIds, then loads the EARTH prefab under the view's earth root. Button handlers are
 * attached between ShowStart and HideEnd; they write the choice into Data and close, so the caller
 * reads the result from the same data object. UnMediate detaches and releases the earth instance.
 */
using System;
using System.Collections.Generic;
using Injection;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Managers;
using Object = UnityEngine.Object;

namespace Traveling.UI.Windows
{
  public sealed class ChangeEpisodeWindowMediator : BaseWindowMediator<ChangeEpisodeWindowView, ChangeEpisodeData>
  {
    [Inject] private IPrefabManager _prefabManager;
    [Inject] private ITBLocalizationManager _localizationManager;
    [Inject] private ISoundManager _soundManager;
    [Inject] private IAnalyticManager _analyticManager;

    /// <summary>
    /// The list count is cast to this enum; counts above two match no case in SetData, which leaves
    /// the view's texts unchanged.
    /// </summary>
    private enum EpisodesCounts
    {
      NoEpisodes = 0,
      OneEpisode = 1,
      TwoEpisodes = 2
    }

    #region Unity lifecycle

    public override void Mediate(object value)
    {
      base.Mediate(value);
      SetData();
      LoadEarth();
    }
    
    public override void UnMediate()
    {
      base.UnMediate();
      if (Target.EarthInstance != null)
      {
        // The instance is reparented under the parent canvas, out of EarthRoot, before it is
        // returned to the prefab manager, and the view's reference is cleared.
        Target.EarthInstance.transform.SetParent(Target.GetComponentInParent<Canvas>().transform, false);
        _prefabManager.Release(Target.EarthInstance);
        Target.EarthInstance = null;
      }
    }

    public override void ShowStart()
    {
      base.ShowStart();
      // Clicks reach the handlers only from show start until hide end.
      Target.OneButtonClickedEvent += OnOneButtonClickedCallback;
      Target.TwoButtonClickedEvent += OnTwoButtonClickedCallback;
    }

    public override void HideEnd()
    {
      base.HideEnd();
      Target.OneButtonClickedEvent -= OnOneButtonClickedCallback;
      Target.TwoButtonClickedEvent -= OnTwoButtonClickedCallback;
    }

    #endregion
  
    private void SetData()
    {
      List<string> NextEpisodeIds = Data.NextEpisodesIds;
      // NextEpisodesIds must be non-null here.
      switch ((EpisodesCounts) NextEpisodeIds.Count)
      {
        case EpisodesCounts.NoEpisodes:
          Target.TitleText = _localizationManager.Localize("ChangeEpisodeEmptyTitle", LocalesCategory.Default);
          Target.MessageText = string.Empty;
          Target.OneButtonEnabled = true;
          // With no episodes this button reads "GoBack"; clicking it calls ChangeEpisode(0), whose
          // bounds check on the empty list sets IsNewEpisodeSelected to false.
          Target.OneButtonText = _localizationManager.Localize("GoBack", LocalesCategory.Default);
          Target.TwoButtonEnabled = false;
          break;
        case EpisodesCounts.OneEpisode:
          Target.TitleText = _localizationManager.Localize("ChangeEpisodeDefaultTitle", LocalesCategory.Default);
          Target.MessageText = string.Empty;
          Target.OneButtonEnabled = true;
          Target.OneButtonText = _localizationManager.Localize(NextEpisodeIds[0], LocalesCategory.City);
          Target.TwoButtonEnabled = false;
          break;
        case EpisodesCounts.TwoEpisodes:
          Target.TitleText = _localizationManager.Localize("ChangeEpisodeDefaultTitle", LocalesCategory.Default);
          Target.MessageText = string.Empty;
          Target.OneButtonEnabled = true;
          Target.OneButtonText = _localizationManager.Localize(NextEpisodeIds[0], LocalesCategory.City);
          Target.TwoButtonEnabled = true;
          Target.TwoButtonText = _localizationManager.Localize(NextEpisodeIds[1], LocalesCategory.City);
          break;
      }
    }

    private void LoadEarth()
    {
      PrefabResult earth = _prefabManager.Get("EARTH");
      // Subscribing before the IsCompleted check covers both an already loaded and a later loaded
      // prefab; the callback unsubscribes itself, so it runs once.
      earth.COMPLETE += OnEarthLoadedCallback;

      if (earth.IsCompleted)
      {
        OnEarthLoadedCallback(earth);
      }
    }

    private void OnEarthLoadedCallback(PrefabResult result)
    {
      result.COMPLETE -= OnEarthLoadedCallback;

      Target.EarthInstance = result.Instantiate();
      Target.EarthInstance.transform.SetParent(Target.EarthRoot, false);
      Target.EarthInstance.SetActive(true);
    }

    private void OnOneButtonClickedCallback()
    {
      ChangeEpisode(0);
    }

    private void OnTwoButtonClickedCallback()
    {
      ChangeEpisode(1);
    }

    private void ChangeEpisode(int episodeIndex)
    {
      // Example: with one id, button one gives index 0 < 1 and selects it, while index 1 would
      // fail the check and record no selection.
      if (episodeIndex < Data.NextEpisodesIds.Count)
      {
        Data.IsNewEpisodeSelected = true;
        Data.SelectedEpisodeId = Data.NextEpisodesIds[episodeIndex];
        // The analytics event fires only when an episode is actually selected.
        _analyticManager.LocationOpen(Data.SelectedEpisodeId);
      }
      else
      {
        Data.IsNewEpisodeSelected = false;
      }
      Close();
    }

    /// <summary>
    /// Empty override: clicking the close icon does nothing, so the window can only be left through
    /// its buttons.
    /// </summary>
    public override void CloseByIconClick()
    {
    }
  }
}
