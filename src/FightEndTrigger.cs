/// <summary>
/// How a fight may end: not at all, after clearing, or immediately.
/// </summary>
public enum FightEndTrigger
{
	None,
	EndAfterClear,
	EndImmediately
}
