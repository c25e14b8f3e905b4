using System.Collections.Generic;

/// <summary>
/// The moves a character has done, oldest first.
/// </summary>
public class CharacterMoveHistory
{
	public List<Move> moves = new List<Move>();
}
