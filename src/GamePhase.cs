/// <summary>
/// Game flow stages, from a new game through turns to fighting and fight completion.
/// </summary>
public enum GamePhase
{
	NewGame,
	NewTurn,
	MidTurn,
	Fighting,
	FightComplete
}
