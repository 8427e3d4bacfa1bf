/*
 * Holds an integer grid coordinate with Unity-serializable fields. It converts from vectors by
 * flooring, and converts to and from the generic Point used for server data. It defines equality
 * on both coordinates, Euclidean distance, and a null-tolerant Same check.
 */
using UnityEngine;
using System;

namespace Utilities
{
	[Serializable]
	public sealed class Point
	{
		[SerializeField] private int _x;
		[SerializeField] private int _y;

		public Point() { }

		public Point(int x, int y)
		{
			_x = x;
			_y = y;
		}

		public Point(Vector3 v)
		{
			// Floors both coordinates: 2.7 becomes 2 and -0.5 becomes -1. A plain cast would turn
			// -0.5 into 0.
			_x = (v.x >= 0) ? (int)v.x : (int)System.Math.Floor(v.x);
			_y = (v.y >= 0) ? (int)v.y : (int)System.Math.Floor(v.y);
		}

		public Point(Point<int> value)
		{
			_x = value.X;
			_y = value.Y;
		}

		public static float Distance(Point p1, Point p2)
		{
			// Straight-line distance; (0,0) to (3,4) gives 5.
			return Mathf.Sqrt(Mathf.Pow(p1.X - p2.X, 2) + Mathf.Pow(p1._y - p2._y, 2));
		}
	    
		public static float Distance(Point p1, Vector2 p2)
		{
			return Mathf.Sqrt(Mathf.Pow(p1.X - p2.x, 2) + Mathf.Pow(p1._y - p2.y, 2));
		}

		public int X
		{
			get { return _x; }
			set { _x = value; }
		}

		public int Y
		{
			get { return _y; }
			set { _y = value; }
		}

        /// <summary>
        /// Copies the coordinates into a new Point&lt;int&gt;; later changes to this Point do not
        /// reach it.
        /// </summary>
        public Point<int> ToServerPoint()
        {
            return new Point<int>()
            {
                X = _x,
                Y = _y
            };
        }

        #region Overrided

        public override bool Equals(object obj)
		{
			if (!(obj is Point))
				return false;

			var other = (Point)obj;
			return X.Equals(other.X) && Y.Equals(other.Y);
		}

		public override int GetHashCode()
		{
			// Equal points always hash alike; (1,2) gives 100 ^ 2 = 102.
			return X * 100 ^ Y;
		}

		public override string ToString()
		{
			return string.Format("({0},{1})", _x, _y);
		}

		#endregion
		/// <summary>
		/// Checking whether two points are located at the same tile
		/// </summary>
		public static bool Same(Point a, Point b)
		{
			// Point does not overload ==, so these are reference checks. Two nulls count as the
			// same, and exactly one null does not.
			if (a == null)
			{
				return ReferenceEquals(b, null);
			}

			if (b == null)
			{
				return false;
			}
			
			return (a.X == b.X && a.Y == b.Y);
		}
	}

	//Server point uses int or float depending on a game these int and float can not be casted one to another
	[Serializable]
	public class Point<TCoord>
		where TCoord : struct
	{
		public TCoord X;
		public TCoord Y;
	}
}
