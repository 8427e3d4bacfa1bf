/*
 * Sets an episode caption. With episode meta, the head is hidden and the title term is the City
 * locale category joined with the episode id by a slash. Without meta, the head is shown with a
 * fixed gate term.
 */
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.UI.Map
{
    public class MapEpisodeCaptionMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            var captionView = (MapEpisodeCaptionView) view;
            var captionModel = (MapEpisodeCaption) model;
            
            if (captionModel.Meta != null)
            {
                captionView.SetHeadEnabled(false);
                captionView.SetTitleText($"{LocalesCategory.City}/{captionModel.Meta.Id}");
            }
            else
            {
                captionView.SetHeadEnabled(true);
                captionView.SetTitleText("MapEpisodeCaptionGate");
            }
        }
    }
}
