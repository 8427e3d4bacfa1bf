/*
 * Serializable wheel save record holding spin counts, next spin times and a paid-spin config
 * index.
 */
namespace DorbeRo.Managers
{
	using System;
	using Newtonsoft.Json;

	[Serializable]
	public class WheelOfFortuneSaveDTO
	{
		public WheelOfFortuneSaveDTO()
		{
		}

		/// <summary>
		/// The short JSON keys are what saved data contains, so renaming one stops existing saves
		/// from loading that value.
		/// </summary>
		[JsonProperty("fsc")]
		public int FreeSpinsCount { get; set; }

		[JsonProperty("psc")]
		public int PaidSpinsCount { get; set; }

		[JsonProperty("nfst")]
		public int NextFreeSpinTime { get; set; }

		[JsonProperty("npst")]
		public int NextPaidSpinTime { get; set; }

		[JsonProperty("psci")]
		public int PaidSpinConfigIndex { get; set; }
	}
}
