/// <summary>
/// The moves a character has done.
/// </summary>
public class CharacterMoveHistory
{
}
