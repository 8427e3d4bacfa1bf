/*
 * Bit flags choosing what is shown in grayscale; All combines Roads (2) and Buildings (4) into 6.
 */
using System;

namespace Base.Utilities
{
	[Flags]
	public enum GrayscaleType
	{
		None		= 1,
		Roads		= 2,
		Buildings	= 4,

		All			= Roads | Buildings
	}
}
