namespace DorbeRo.VO
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	/// <summary>
	/// Holds the list read from the "tutorial" key in the JSON.
	/// </summary>
	public class TutorialJson
	{
		[JsonProperty("tutorial")]
		public List<MetaTutorialProgressItem> List;
	}
}
