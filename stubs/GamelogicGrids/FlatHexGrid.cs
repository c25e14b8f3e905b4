// Replacement for Gamelogic.Grids: grid interfaces and the rectangular flat-topped hex grid.
using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids
{
	// Marker interface for cell types.
	public interface ICell { }

	public interface IGrid<TCell, TPoint> : IEnumerable<TPoint>
	{
		TCell this[TPoint point] { get; set; }
		bool Contains(TPoint point);
		// Adjacent points that are inside the grid.
		IEnumerable<TPoint> GetNeighbors(TPoint point);
	}

	// width x height cells, points (0..width-1, 0..height-1).
	// Enumerates row by row: Y ascending, and X ascending within a row.
	public class FlatHexGrid<TCell> : IGrid<TCell, FlatHexPoint>
	{
		readonly int width;
		readonly int height;
		readonly TCell[] cells;

		public FlatHexGrid(int width, int height)
		{
			this.width = width;
			this.height = height;
			cells = new TCell[width * height];
		}

		public static FlatHexGrid<TCell> Rectangle(int width, int height)
		{
			return new FlatHexGrid<TCell>(width, height);
		}

		public bool Contains(FlatHexPoint point)
		{
			return point.X >= 0 && point.X < width && point.Y >= 0 && point.Y < height;
		}

		// Outside the grid: get gives default (null), set is ignored.
		public TCell this[FlatHexPoint point]
		{
			get { return Contains(point) ? cells[point.Y * width + point.X] : default(TCell); }
			set { if (Contains(point)) cells[point.Y * width + point.X] = value; }
		}

		public IEnumerable<FlatHexPoint> GetNeighbors(FlatHexPoint point)
		{
			foreach (var n in point.Neighbours())
			{
				if (Contains(n)) yield return n;
			}
		}

		// A grid of the same shape holding another cell type (all cells default).
		public FlatHexGrid<TNew> CloneStructure<TNew>()
		{
			return new FlatHexGrid<TNew>(width, height);
		}

		public IEnumerator<FlatHexPoint> GetEnumerator()
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++) yield return new FlatHexPoint(x, y);
			}
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
