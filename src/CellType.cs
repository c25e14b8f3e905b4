/// <summary>
/// Terrain kinds a map cell can hold: empty, land, water, mountain, forest.
/// </summary>
public enum CellType
{
	Empty,
	Land,
	Water,
	Mountain,
	Forest
}
