/// <summary>
/// ScreenEdges is zero, so an unset location reads as ScreenEdges.
/// </summary>
public enum SpawnLocation
{
	ScreenEdges,
	OffScreen,
	PlayerAdjacent,
	SpawnerPosition
}
