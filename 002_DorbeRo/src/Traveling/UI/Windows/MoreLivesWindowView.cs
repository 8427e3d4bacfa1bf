using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Windows
{
	/// <summary>
	/// View for the more-lives window: the hill climb lives window's view, with the lives count in a
	/// text of its own rather than on a loaded lives icon.
	/// </summary>
	public class MoreLivesWindowView : HillClimb.MoreHillClimbLivesView
	{
		[SerializeField] private TextOverride livesCount;

		public new string LivesCount {
			set => livesCount.text = value;
		}
	}
}
