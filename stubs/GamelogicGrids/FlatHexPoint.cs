// Replacement for Gamelogic.Grids: a point of the flat-topped hex grid, in offset coordinates.
using System;

namespace Gamelogic.Grids
{
	// X is the column, Y the row. Odd columns sit half a row higher than even ones
	// (see FlatHexMap). Internally the point converts to axial/cube coordinates:
	// q = X, r = Y - floor(X / 2), s = -q - r.
	public struct FlatHexPoint : IEquatable<FlatHexPoint>
	{
		public static readonly FlatHexPoint Zero = new FlatHexPoint(0, 0);

		// The six neighbour steps in axial (q, r), counter-clockwise from lower right.
		static readonly int[] stepQ = { 1, 1, 0, -1, -1, 0 };
		static readonly int[] stepR = { 0, -1, -1, 0, 1, 1 };

		readonly int x;
		readonly int y;

		public FlatHexPoint(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public int X { get { return x; } }
		public int Y { get { return y; } }

		internal int Q { get { return x; } }
		internal int R { get { return y - FloorHalf(x); } }

		internal static FlatHexPoint FromAxial(int q, int r)
		{
			return new FlatHexPoint(q, r + FloorHalf(q));
		}

		static int FloorHalf(int v)
		{
			return v >= 0 ? v / 2 : -((1 - v) / 2);
		}

		// Number of hex steps between the two points.
		public int DistanceFrom(FlatHexPoint other)
		{
			int dq = Q - other.Q;
			int dr = R - other.R;
			int ds = -dq - dr;
			return Math.Max(Math.Abs(dq), Math.Max(Math.Abs(dr), Math.Abs(ds)));
		}

		// The six adjacent points, in a fixed order (they may lie outside any grid).
		internal FlatHexPoint[] Neighbours()
		{
			var result = new FlatHexPoint[6];
			int q = Q;
			int r = R;
			for (int i = 0; i < 6; i++) result[i] = FromAxial(q + stepQ[i], r + stepR[i]);
			return result;
		}

		public bool Equals(FlatHexPoint other) { return x == other.x && y == other.y; }
		public override bool Equals(object obj) { return obj is FlatHexPoint && Equals((FlatHexPoint)obj); }
		public override int GetHashCode() { return unchecked(x * 397 ^ y); }
		public static bool operator ==(FlatHexPoint a, FlatHexPoint b) { return a.Equals(b); }
		public static bool operator !=(FlatHexPoint a, FlatHexPoint b) { return !a.Equals(b); }
	}
}
