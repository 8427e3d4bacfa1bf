/*
 * Grid variant of DynamicScroll that supports only fixed-column grid layouts.
 */
namespace UnityEngine.UI
{
	using Base;
	using TMPro;

	[DisallowMultipleComponent]
	public class DynamicGridScroll : DynamicScroll
	{
		public float ContentOffsetMaxY
		{
			get
			{
				if (m_GridLayout == null)
					return content.offsetMax.y;

				// Example: itemTypeStart 10 and 3 columns give 3 full rows; 100-pixel cells with
				// 10 spacing add 330.
				int rows = itemTypeStart / m_GridLayout.constraintCount;
				float visibleHeight = (rows * m_GridLayout.cellSize.y) + (rows > 0 ? (m_GridLayout.spacing.y * rows) : 0f);

				return visibleHeight + content.offsetMax.y;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			var layout = content.GetComponent<GridLayoutGroup>();
			// Rows are found by dividing by constraintCount, which assumes a fixed column count.
			if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
			{
				MVC.Log.Error(Base.Channel.UI, "[DynamicGridScroll] unsupported GridLayoutGroup constraint");
			}
		}
	}
}
