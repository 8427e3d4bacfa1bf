/*
 * One filter option of an A/B test: a filter type, Level by default, and a start and end value
 * range.
 */
using Newtonsoft.Json;
using UnityEngine;
using serverEditor.model.Enums;

namespace serverEditor.model.VO
{
	public class FilterVO
	{
		[JsonProperty("tp")]
		public EFilter Type = EFilter.Level;

		[JsonProperty("value")] 
		public ConditionRangeVO Options = new ConditionRangeVO();
	}
}
