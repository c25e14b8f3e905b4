/*
 * Wraps a Cell so it can be held where an ICell is expected.
 */
using UnityEngine;
using Gamelogic.Grids;

public class GridCell : ICell {
	public Cell cell;
}
