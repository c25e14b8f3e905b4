/// <summary>
/// Source of a combo event: player, enemy, or bonus.
/// </summary>
public enum ComboEventType
{
	Player,
	Enemy,
	Bonus
}
