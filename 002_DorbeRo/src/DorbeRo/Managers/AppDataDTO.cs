/*
 * Serializable app data record that holds a single integer bundle version.
 */
using System;

namespace DorbeRo.Managers
{
	[Serializable]
	public class AppDataDTO
	{
		public int BundleVersion;
	}
}
