// Replacement for Gamelogic.Grids: maps flat-topped hex points to world space and back.
using UnityEngine;

namespace Gamelogic.Grids
{
	public interface IMap3D<TPoint>
	{
		Vector3 this[TPoint point] { get; }
		TPoint this[Vector3 worldPoint] { get; }
	}

	// Cell dimensions (w, h): w is the corner-to-corner width, h the flat-to-flat height.
	// Before alignment the centre of (X, Y) is (X * 0.75w, Y * h + (X odd ? h / 2 : 0)).
	// A world point maps to the hex that holds it by cube rounding, so
	// map[map[p]] == p for every point.
	public class FlatHexMap
	{
		readonly Vector2 cellDimensions;
		Rect window;
		Vector2 offset;

		public FlatHexMap(Vector2 cellDimensions)
		{
			this.cellDimensions = cellDimensions;
		}

		public FlatHexMap WithWindow(Rect window)
		{
			this.window = window;
			return this;
		}

		// Shifts the map so the middle of the grid's cells lies on the middle of the window.
		public FlatHexMap AlignMiddleCenter<TCell>(IGrid<TCell, FlatHexPoint> grid)
		{
			bool any = false;
			Vector2 min = Vector2.zero;
			Vector2 max = Vector2.zero;
			foreach (var point in grid)
			{
				Vector2 c = RawCentre(point);
				if (!any)
				{
					min = c;
					max = c;
					any = true;
				}
				min = Vector2.Min(min, c);
				max = Vector2.Max(max, c);
			}
			Vector2 gridMiddle = (min + max) * 0.5f;
			Vector2 windowMiddle = new Vector2(window.x + window.width * 0.5f, window.y + window.height * 0.5f);
			offset = windowMiddle - gridMiddle;
			return this;
		}

		public Vector2 this[FlatHexPoint point]
		{
			get { return RawCentre(point) + offset; }
		}

		public FlatHexPoint this[Vector2 worldPoint]
		{
			get { return RawToPoint(worldPoint - offset); }
		}

		// The map on the XZ plane: the map's y runs along world z, world y is 0.
		public IMap3D<FlatHexPoint> To3DXZ()
		{
			return new MapXZ(this);
		}

		Vector2 RawCentre(FlatHexPoint point)
		{
			float x = point.X * 0.75f * cellDimensions.x;
			float y = point.Y * cellDimensions.y;
			if ((point.X & 1) != 0) y += cellDimensions.y * 0.5f;
			return new Vector2(x, y);
		}

		FlatHexPoint RawToPoint(Vector2 p)
		{
			// Fractional axial coordinates, then cube rounding.
			double qf = p.x / (0.75 * cellDimensions.x);
			double rf = p.y / cellDimensions.y - qf * 0.5;
			double sf = -qf - rf;
			double q = System.Math.Floor(qf + 0.5);
			double r = System.Math.Floor(rf + 0.5);
			double s = System.Math.Floor(sf + 0.5);
			double dq = System.Math.Abs(q - qf);
			double dr = System.Math.Abs(r - rf);
			double ds = System.Math.Abs(s - sf);
			if (dq > dr && dq > ds) q = -r - s;
			else if (dr > ds) r = -q - s;
			return FlatHexPoint.FromAxial((int)q, (int)r);
		}

		class MapXZ : IMap3D<FlatHexPoint>
		{
			readonly FlatHexMap map;

			public MapXZ(FlatHexMap map) { this.map = map; }

			public Vector3 this[FlatHexPoint point]
			{
				get
				{
					Vector2 v = map[point];
					return new Vector3(v.x, 0f, v.y);
				}
			}

			public FlatHexPoint this[Vector3 worldPoint]
			{
				get { return map[new Vector2(worldPoint.x, worldPoint.z)]; }
			}
		}
	}
}
