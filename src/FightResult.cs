/// <summary>
/// Outcome of a fight for one side: win, lose, or neutral.
/// </summary>
public enum FightResult
{
	Win,
	Lose,
	Neutral
}
