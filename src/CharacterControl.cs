/// <summary>
/// Says whether a character is driven by AI or by the player.
/// </summary>
public enum CharacterControl
{
	AI,
	Player
}
