using System;

/// <summary>
/// A bonus counted during a streak. The id is a state name: Player events count hits landed while
/// the player is in it, Enemy events hits on victims in it, Bonus events kills of victims in it
/// (any kill when empty). Text is a format pattern for the count, shown from minimum on.
/// </summary>
[Serializable]
public class DataComboEvent
{
	public string id;
	public ComboEventType type;
	public int minimum = 1;
	public string text = "{0}";
}
