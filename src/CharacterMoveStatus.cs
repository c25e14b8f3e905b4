/// <summary>
/// Stage of a character's move: none, getting into position, or performing it.
/// </summary>
public enum CharacterMoveStatus
{
	None,
	Positioning,
	DoingMove
}
