/*
 * Describes one board slot to be filled: a fixed column and row, a position, and an Element that
 * starts as null until the random fill sets it.
 */
using Match2.Data;
using UnityEngine;

namespace Match2.Services
{
	public class RandomElementInfo
	{
		public readonly int Colum;
		public readonly int Row;
		public Vector2 Position;
		public Element _element;

		public RandomElementInfo(int colum, int row, Vector2 position)
		{
			Colum = colum;
			Row = row;
			Position = position;
			_element = null;
		}

		public Element Element
		{
			get { return _element; }
			set { _element = value; }
		}
	}
}
