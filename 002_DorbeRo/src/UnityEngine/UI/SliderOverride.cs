namespace UnityEngine.UI
{
	/// <summary>
	/// Slider whose value can be set without raising onValueChanged.
	/// </summary>
	public class SliderOverride : Slider
	{
		public float ValueInstant
		{
			set { SetValueWithoutNotify(value); }
		}
	}
}
