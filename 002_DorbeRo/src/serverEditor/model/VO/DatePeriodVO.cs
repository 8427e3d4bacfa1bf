/*
 * A start and end integer pair for a test's date period, under the keys start and end.
 */
using Newtonsoft.Json;

namespace serverEditor.model.VO
{
	public class DatePeriodVO
	{
		[JsonProperty("start")]
		public int Start;
		
		[JsonProperty("end")]
		public int End;
	}
}
