/*
 * Queue entry pairing a readonly tooltip id with replaceable tooltip data.
 */
namespace Base.Managers
{
	public class TooltipIdData
	{
		public readonly TooltipId Id;

		public TooltipData data;

		public TooltipIdData()
		{
		}

		public TooltipIdData(TooltipId id, TooltipData data)
		{
			Id = id;
			this.data = data;
		}
	}
}
