using System;
using System.Collections.Generic;

/// <summary>
/// Every tile prefab; cells pick the one they display from these by their rules.
/// </summary>
[Serializable]
public class TileDatabase
{
	public List<Tile> all = new List<Tile>();
}
