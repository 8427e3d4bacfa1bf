/*
 * Returns AsyncSprite icons: a plain and an outlined icon for each GeneralItemId, and a cactus
 * icon chosen from a MapPointProgress.
 */
using UnityEngine;
using DorbeRo.Enums;
using Traveling.Managers.Map;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon
{
	public interface IIconService
	{
		AsyncSprite GetGeneralItemIconOutline(GeneralItemId item);
		AsyncSprite GetGeneralItemIcon(GeneralItemId item);
		AsyncSprite GetCactusItemIcon(MapPointProgress level);
	}
}
