/*
 * Declares a fade contract: Fade takes UI link keys, optional click blocking and an optional
 * callback, and UnFade takes a force flag; both default customValue to -1.
 */
using Base.Managers;
using System;
using System.Collections.Generic;

namespace Dorbero.Managers.Fade
{
	public interface IFadeManager
	{
		void Fade(List<UILinkKey> keys, bool blockClick = true, Action callback = null, float customValue = -1);
		void UnFade(bool force = true, float customValue = -1);
	}
}
