/*
 * Supplies a level-start tip string and a LoadingWindowData.
 */
using DorbeRo.UI.Windows;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips
{
	public interface ILoadingTipsService
	{
		string GetLevelStartLoadingTip();
		LoadingWindowData GetLoadingData();
	}
}
