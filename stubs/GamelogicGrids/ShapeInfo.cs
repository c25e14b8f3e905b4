// Replacement for Gamelogic.Grids: shape description types (named by the game's AOT compiler hint only).
using System;

namespace Gamelogic.Grids
{
	public struct IntRect
	{
		public int x;
		public int y;
		public int width;
		public int height;

		public IntRect(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	// A storage rectangle plus a test for which points of it belong to the shape.
	public class ShapeStorageInfo<TPoint>
	{
		public readonly IntRect storageRect;
		public readonly Func<TPoint, bool> contains;

		public ShapeStorageInfo(IntRect storageRect, Func<TPoint, bool> contains)
		{
			this.storageRect = storageRect;
			this.contains = contains;
		}
	}

	public class FlatHexShapeInfo<TCell>
	{
		readonly ShapeStorageInfo<FlatHexPoint> info;

		public FlatHexShapeInfo(ShapeStorageInfo<FlatHexPoint> info)
		{
			this.info = info;
		}

		// The same shape moved by offset (in column/row steps).
		public FlatHexShapeInfo<TCell> Translate(FlatHexPoint offset)
		{
			var r = info.storageRect;
			var moved = new IntRect(r.x + offset.X, r.y + offset.Y, r.width, r.height);
			var source = info.contains;
			return new FlatHexShapeInfo<TCell>(new ShapeStorageInfo<FlatHexPoint>(moved,
				p => source(new FlatHexPoint(p.X - offset.X, p.Y - offset.Y))));
		}
	}
}
