/// <summary>
/// Facing rules for a character: fixed left or right, or relative to last opponent, hitbox or wall.
/// </summary>
public enum CharacterFacing
{
	Default,
	Left,
	Right,
	LastOpponent,
	LastHitbox,
	LastOpponentAway,
	LastWall,
	LastWallAway
}
