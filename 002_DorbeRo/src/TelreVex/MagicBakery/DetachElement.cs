/*
 * Pairs an element behaviour with the board position it belongs to.
 */
using DorbeRo.Match2;

namespace TelreVex.MagicBakery
{
	public class DetachElement
	{
		public ElementBehaviour element;
		public Matrix matrix;

		public DetachElement(ElementBehaviour elem, Matrix m)
		{
			element = elem;
			matrix  = m;
		}
	}
}
