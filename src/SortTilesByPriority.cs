using System.Collections.Generic;

/// <summary>
/// Orders tiles highest priority first, so the first option is the one a cell displays.
/// </summary>
public class SortTilesByPriority : IComparer<Tile>
{
	public int Compare(Tile a, Tile b)
	{
		return b.priority.CompareTo(a.priority);
	}
}
