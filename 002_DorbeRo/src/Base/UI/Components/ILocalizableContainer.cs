/*
 * Exposes a container's ALocalizedField entries as a List that callers can read or change.
 */
using System.Collections.Generic;

namespace Base.UI.Components
{
	public interface ILocalizableContainer
	{
		List<ALocalizedField> LocalizedFields { get; }
	}
}
