/*
 * Converts between isometric tile coordinates and world positions using one matrix and its
 * inverse, both built once. The matrix scales a unit tile to its diagonal, rotates it 45° around
 * z, then halves y. With tile size 1.8 and diagonal 2.546, tile (1,0) maps to world (1.8, 0.9) and
 * tile (0,1) maps to (-1.8, 0.9). The world-to-iso methods apply the inverse and differ only in
 * how they round.
 */
using UnityEngine;

namespace Utilities
{
	public static class IsoWorld
	{
		private static readonly Matrix4x4 _isoMatrix;
		private static readonly Matrix4x4 _isoRMatrix;
		private static readonly float tileRatio;
		private static readonly float tileAngle;
		public static readonly float tileSize;
		private static readonly float tileHeight;

		static IsoWorld()
		{
			tileRatio = 0.5f;
			tileAngle = 45f;
			tileSize = 1.8f;
			tileHeight = 1.8f;

			var scale = Matrix4x4.Scale(new Vector3(1f, tileRatio, 1f));
			var diagonal = tileSize * Mathf.Sqrt(2f);
			var rotation = Quaternion.AngleAxis(90f - tileAngle, vec3OneZ);
			_isoMatrix = scale * Matrix4x4.TRS(Vector3.zero, rotation, new Vector3(diagonal, diagonal, tileHeight));
			// The inverse is computed once here and is what the world-to-iso methods multiply by.
			_isoRMatrix = _isoMatrix.inverse;
		}

		private static Vector3 vec3OneZ
		{
			get { return new Vector3(0f, 0f, 1f); }
		}

		public static Vector2 IsoToWorld(Point point)
		{
			return MultiplyPoint2(point);
		}

		public static Vector3 IsoToWorldV3(Point point)
		{
			return MultiplyPoint3(point);
		}

		/// <summary>
		/// Takes z as 0 and expands the matrix product by hand. The Vector2 result converts to the
		/// Vector3 return value with z = 0.
		/// </summary>
		private static Vector3 MultiplyPoint2(Point v)
		{
			Vector2 result;
			result.x = _isoMatrix.m00 * v.X + _isoMatrix.m01 * v.Y + _isoMatrix.m03;
			result.y = _isoMatrix.m10 * v.X + _isoMatrix.m11 * v.Y + _isoMatrix.m13;
			// This is the perspective divide; the matrix has no projection part, so the row is
			// (0,0,0,1) and scale is 1.
			float scale = 1f / (_isoMatrix.m30 * v.X + _isoMatrix.m31 * v.Y + _isoMatrix.m33);
			result.x *= scale;
			result.y *= scale;
			return result;
		}

		private static Vector3 MultiplyPoint3(Point v)
		{
			Vector3 result;
			result.x = _isoMatrix.m00 * v.X + _isoMatrix.m01 * v.Y + _isoMatrix.m03;
			result.y = _isoMatrix.m10 * v.X + _isoMatrix.m11 * v.Y + _isoMatrix.m13;
			result.z = _isoMatrix.m20 * v.X + _isoMatrix.m21 * v.Y + _isoMatrix.m23;
			float scale = 1f / (_isoMatrix.m30 * v.X + _isoMatrix.m31 * v.Y + _isoMatrix.m33);
			result.x *= scale;
			result.y *= scale;
			result.z *= scale;
			return result;
		}

		public static Vector2 IsoToWorld(Vector2 position)
		{
			return _isoMatrix.MultiplyPoint(position);
		}

		public static Vector3 IsoToWorldV3(Vector3 position)
		{
			return _isoMatrix.MultiplyPoint(position);
		}

		public static Point WorldToIso(Vector2 pos)
		{
			// Point's Vector3 constructor floors negative coordinates, so world points left of or
			// below tile 0 land on tile -1.
			return new Point(_isoRMatrix.MultiplyPoint(pos));
		}

		public static Vector2 WorldToIsoV2(Vector2 pos)
		{
			pos = _isoRMatrix.MultiplyPoint(pos);
			// Truncates toward zero, unlike WorldToIso: an iso x of -0.5 gives 0 here but -1 in
			// WorldToIso.
			pos.x = (int)pos.x;
			pos.y = (int)pos.y;
			return pos;
		}

		public static Vector2 ExactWorldToIsoV2(Vector2 pos)
		{
			// Returns the fractional iso position without rounding.
			return _isoRMatrix.MultiplyPoint(pos);
		}
	}
}
